namespace NendUnityPlugin.Platform
{
    /// <summary>
    /// NendAdInterstitialのPlatform制御窓口
    /// </summary>
    internal interface NendAdInterstitialInterface {

        /// <summary>
        /// 広告の表示開始
        /// </summary>
        /// <param name="apiKey">nendのAPIKEY</param>
        /// <param name="spotId">nendのSpootID</param>
        /// <param name="isOutputLog">ログ出力の可かどうか</param>
        void LoadInterstitialAd(string apiKey, string spotId, bool isOutputLog);

        /// <summary>
        /// 広告の表示
        /// </summary>
        /// <param name="spotId">nendのSpootID</param>
        void ShowInterstitialAd(string spotId);

        /// <summary>
        /// 広告の停止
        /// </summary>
        void DismissInterstitialAd();

        /// <summary>
        /// オートロードの有効/無効切替
        /// </summary>
        /// <param name="enabled">有効かどうか</param>
        void SetAutoReloadEnabled(bool enabled);
    }
}
