namespace NendUnityPlugin.AD.Native
{
	/// <summary>
	/// NendNativeの広告明示名に使用するenum型
	/// </summary>
	public enum AdvertisingExplicitly
	{
		/// <summary>
		/// PRを意味します。
		/// </summary>
		PR,

		/// <summary>
		/// 広告主提供コンテンツを意味します。
		/// </summary>
		Sponsored,

		/// <summary>
		/// 広告を意味します。
		/// </summary>
		AD,
		
		/// <summary>
		/// プロモーションを意味します。
		/// </summary>
		Promotion
	}	
}
