namespace Facebook.Unity
{
    /// <summary>
    /// Enumeration of the HTTP methods formally supported by Facebook.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET is 0, so an unset HttpMethod field is GET.
        /// </summary>
        GET,
        POST,
        DELETE,
    }
}
