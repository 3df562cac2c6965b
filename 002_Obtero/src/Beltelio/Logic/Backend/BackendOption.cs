namespace Beltelio.Logic.Backend
{
    /// <summary>
    /// There are no explicit values, so reordering members renumbers them; SaveCache is zero.
    /// </summary>
    public enum BackendOption
    {
        SaveCache,	// use cache
        Compressed, // compress request body and decompress respnse body
        DontCallOnRequest,
        CanCancelRetrying,	// cancel retrying by Cancel Button
        NotParse,	// don't read HttpResponse Body
        DontShowTimeoutDialog, // not dialog displayed when timeout.
    }
}
