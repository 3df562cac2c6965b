namespace Facebook.Unity
{
    /// <summary>
    /// Enumeration of the action types supported.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// SEND is 0, the default value.
        /// </summary>
        SEND,
        ASKFOR,
        TURN
    }
}
