namespace NendUnityPlugin.Platform
{
	/// <summary>
	/// NendAdIconのPlatform制御窓口
	/// </summary>
	internal interface NendAdIconInterface
	{
		/// <summary>
		/// パラメータに従い、Iconを生成する。
		/// </summary>
		/// <param name="paramString"></param>
		void TryCreateIcons(string paramString);

		/// <summary>
		/// Iconを表示する。
		/// </summary>
		/// <param name="gameObject">GameObjectのName</param>
		void ShowIcons(string gameObject);

		/// <summary>
        /// Iconを非表示にする。
		/// </summary>
		/// <param name="gameObject">GameObjectのName</param>
		void HideIcons(string gameObject);
	
		/// <summary>
		/// Iconの表示を再開させる。
		/// </summary>
		/// <param name="gameObject"></param>
		void ResumeIcons(string gameObject);
	
		/// <summary>
		/// Iconの表示を一時停止させる。
		/// </summary>
		/// <param name="gameObject"></param>
		void PauseIcons(string gameObject);

		/// <summary>
		/// Iconを破棄する。
		/// </summary>
		/// <param name="gameObject"></param>
		void DestroyIcons(string gameObject);

		/// <summary>
		/// アイコンのレイアウト調整を行う
		/// </summary>
		/// <param name="gameObject">GameObjectのName</param>
		/// <param name="paramString">レイアウト用JSON文字列</param>
        void LayoutIcons(string gameObject, string paramString);
	}	
}
