namespace Facebook.Unity
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// App link data. Extras holds any key/value pairs that Url, TargetUrl and Ref do not cover.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }

    /// <summary>
    /// Info on Resulting App Request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    /// <summary>
    /// Result struct returned from Graph API calls.
    /// </summary>
    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
    }

    /// <summary>
    /// Struct for results from Group Creation.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    /// <summary>
    /// Meant for Facebook internal use only. Results returned from the JavaScript SDK
    /// come with a callback id.
    /// </summary>
    internal interface IInternalResult
        : IResult
    {
        string CallbackId { get; }
    }

    public interface ILoginResult : IResult
    {
        /// <summary>
        /// The token from a completed login.
        /// </summary>
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// Base interface for every result type here. Error and Cancelled report failure or
    /// cancellation, and the other members carry the raw and parsed response.
    /// </summary>
    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    /// <summary>
    /// Struct for results from sharing.
    /// </summary>
    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
