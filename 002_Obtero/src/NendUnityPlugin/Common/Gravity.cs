namespace NendUnityPlugin.Common
{
    /// <summary>
    /// バナーの表示位置。
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// LEFTを意味します。
        /// </summary>
        LEFT = 0x00000001,

        /// <summary>
        /// TOPを意味します。
        /// </summary>
        TOP = 0x00000002,

        /// <summary>
        /// RIGHTを意味します。
        /// </summary>
        RIGHT = 0x00000004,

        /// <summary>
        /// BOTTOMを意味します。
        /// </summary>
        BOTTOM = 0x00000008,

        /// <summary>
        /// CENTER_VERTICALを意味します。
        /// </summary>
        CENTER_VERTICAL = 0x00000010,

        /// <summary>
        /// CENTER_HORIZONTALを意味します。
        /// </summary>
        CENTER_HORIZONTAL = 0x00000020
    }
}
