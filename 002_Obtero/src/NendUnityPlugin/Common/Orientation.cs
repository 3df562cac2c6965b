namespace NendUnityPlugin.Common
{
    /// <summary>
    /// デバイスの向きを表すenum型
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// 横
        /// </summary>
        HORIZONTAL = 0,

        /// <summary>
        /// 縦
        /// </summary>
        VERTICAL = 1,

        /// <summary>
        /// 指定なし
        /// </summary>
        UNSPECIFIED = 2
    }
}
