using System;

namespace NendUnityPlugin.AD.Native
{
	/// <summary>
	/// NendNativeのClientを定義するIF
	/// </summary>
	public interface INativeAdClient
	{
		/// <summary>
		/// 広告ロード処理を行います。
		/// </summary>
		/// <param name="callback"> 広告のロード成功/失敗通知を受け取るデリゲート</param>
		void LoadNativeAd(Action<INativeAd, int, string> callback);

		/// <summary>
		/// 自動リロードを有効にします。
		/// </summary>
		/// <param name="interval"> 次の広告取得までの間隔(秒)</param>
		/// <param name="callback"> 広告のロード成功/失敗通知を受け取るデリゲート</param>
		void EnableAutoReload(double interval, Action<INativeAd, int, string> callback);

		/// <summary>
		/// 自動リロードを無効にします。
		/// </summary>
		void DisableAutoReload();
	}
}
