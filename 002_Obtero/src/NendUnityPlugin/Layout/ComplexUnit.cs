namespace NendUnityPlugin.Layout
{
    /// <summary>
    /// 単位を意味するenum型。
    /// </summary>
    public enum ComplexUnit
    {
        /// <summary>
        /// デバイス非依存Density単位
        /// </summary>
        DIP,

        /// <summary>
        /// デバイスピクセル単位
        /// </summary>
        PX,
    }
}
