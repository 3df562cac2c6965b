namespace NendUnityPlugin.Platform
{
	/// <summary>
	/// NendAdBannerのPlatform制御窓口
	/// </summary>
	internal interface NendAdBannerInterface
	{
		/// <summary>
		/// パラメータに従い、Bannerを生成する。
		/// </summary>
		/// <param name="paramString"></param>
        void TryCreateBanner(string paramString);

		/// <summary>
		/// Bannerを表示する。
		/// </summary>
		/// <param name="gameObject">GameObjectのName</param>
		void ShowBanner(string gameObject);

		/// <summary>
		/// Bannerを非表示にする。
		/// </summary>
		/// <param name="gameObject">GameObjectのName</param>
		void HideBanner(string gameObject);

		/// <summary>
		/// Bannerの表示を再開させる。
		/// </summary>
		/// <param name="gameObject"></param>
		void ResumeBanner(string gameObject);

		/// <summary>
		/// Bannerの表示を一時停止させる。
		/// </summary>
		/// <param name="gameObject"></param>
		void PauseBanner(string gameObject);

		/// <summary>
		/// Bannerを破棄する。
		/// </summary>
		/// <param name="gameObject"></param>
		void DestroyBanner(string gameObject);

		/// <summary>
		/// バナーレイアウトを調整する
		/// </summary>
		/// <param name="gameObject">GameObjectのName</param>
		/// <param name="paramString">変更するパラメータ</param>
		void LayoutBanner(string gameObject, string paramString);
	}
}
