namespace NendUnityPlugin.Common
{
    /// <summary>
    /// 動画広告クリック後のガイドダイアログのクリック情報
    /// 
    /// This enum contains control of statement types after click
    /// interstitial ad on the dialog.
    /// </summary>
    public enum NendAdInterstitialClickType
    {
        /// <summary>
        /// ダウンロードリンクをクリック
        ///
        /// Download link is clicked. 
        /// </summary>
        DOWNLOAD = 0,

        /// <summary>
        /// 画面下のクローズボタンをクリック
        ///
        /// Close button is clicked.
        /// </summary>
        CLOSE = 1,

        /// <summary>
        /// インフォメーションボタンをクリック
        ///
        /// Information mark is clicked.
        /// </summary>
        INFORMATION = 2
    }
}
