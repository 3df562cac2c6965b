namespace Facebook.Unity
{
    /// <summary>
    /// Describes different modes that can be used for share dialog.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// AUTOMATIC is 0, so an unset mode is AUTOMATIC.
        /// </summary>
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED
    }
}
