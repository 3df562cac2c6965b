namespace NendUnityPlugin.Common
{
    /// <summary>
    /// 動画広告ロードの成否を示す列挙型
    /// 
    /// This enum type is succeeded or failed to download ad.
    /// </summary>
    public enum NendAdInterstitialStatusCode
    {
        /// <summary>
        /// 成功
        ///
        /// succeeded.
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// 無効なレスポンス形式
        ///
        /// invalid format of response.
        /// </summary>
        INVALID_RESPONSE_TYPE = 1,

        /// <summary>
        /// 失敗(広告のリクエストの取得に失敗)
        ///
        /// failed (failed to reciece ad)
        /// </summary>
        FAILED_AD_REQUEST = 2,

        /// <summary>
        /// 失敗(広告のダウンロードに失敗)
        ///
        /// failed (failed to download ad)
        /// </summary>
        FAILED_AD_DOWNLOAD = 3
    }
}
