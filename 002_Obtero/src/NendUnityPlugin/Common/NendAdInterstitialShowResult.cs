namespace NendUnityPlugin.Common
{
    /// <summary>
    /// 動画広告の表示リクエスト処理結果
    /// </summary>
    public enum NendAdInterstitialShowResult
    {
        /// <summary>
        /// 広告表示の成功
        /// 
        /// Succeeded to show ad.
        /// </summary>
        AD_SHOW_SUCCESS = 0,

        /// <summary>
        /// 読み込み未完了
        /// 
        /// No ad loaded.
        /// </summary>
        AD_LOAD_INCOMPLETE = 1,

        /// <summary>
        /// 広告リクエスト未完了
        /// 
        /// failed to request ad.
        /// </summary>
        AD_REQUEST_INCOMPLETE = 2,

        /// <summary>
        /// ダウンロード未完了
        /// 
        /// failed to download ad.
        /// </summary>
        AD_DOWNLOAD_INCOMPLETE = 3,

        /// <summary>
        /// 表示頻度が保持時間を満たしていない。
        /// AutoReloadを使用している場合は、広告の読み込みは自動化されているので、
        /// 表示頻度が保持時間を満たしていない時に広告の読み込みを試みると、このコードになる。
        /// 
        /// Display hold time and frequency must meet conditon.
        /// If you are using auto reload. This coded is encluded
        /// because it the process of loading ad is automated.
        /// </summary>
        AD_FREQUENCY_NOT_RECHABLE = 4,

        /// <summary>
        /// 広告取得処理実施済み
        /// 
        /// already showning ad.
        /// </summary>
        AD_SHOW_ALREADY = 5,

        /// <summary>
        /// 広告の取得に失敗。表示事前条件を確認してください。
        /// 
        /// failed to reciece ad.
        /// please make sure ad conditions.
        /// </summary>
        AD_CANNOT_DISPLAY = 6,
    }
}
