namespace NendUnityPlugin.Common
{
    /// <summary>
    /// 広告ロードの成否を示す列挙型
    /// </summary>
    public enum NendErrorCode
    {
        /// <summary>
        /// サイズエラー
        /// </summary>
        AD_SIZE_TOO_LARGE = 0,

        /// <summary>
        /// 無効なレスポンス形式
        /// </summary>
        INVALID_RESPONSE_TYPE = 1,

        /// <summary>
        /// 失敗(広告のリクエストの取得に失敗)
        /// </summary>
        FAILED_AD_REQUEST = 2,

        /// <summary>
        /// 失敗(広告のダウンロードに失敗)
        /// </summary>
        FAILED_AD_DOWNLOAD = 3,

        /// <summary>
        /// 失敗(広告の取得したサイズが不正)
        /// </summary>
		AD_SIZE_DIFFERENCES = 4
    }
}
