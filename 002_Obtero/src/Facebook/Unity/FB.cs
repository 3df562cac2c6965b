// Stand-in for the Facebook SDK (a sign-in service that can't be had here): the phone has no Facebook account, so a login, share, request or invite is answered cancelled and a Graph call with an error, on a later frame.
namespace Facebook.Unity
{
    using System;
    using System.Collections.Generic;
    using Facebook.Unity.Mobile;

    public static class FB
    {
        static readonly MobileFacebook mobile = new MobileFacebook();

        /// <summary>
        /// Init sets this to true at once, before onInitComplete runs.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Never true: no login succeeds.</summary>
        public static bool IsLoggedIn
        {
            get { return false; }
        }

        /// <summary>
        /// Every call returns the same MobileFacebook instance, so its ShareDialogMode persists
        /// between callers.
        /// </summary>
        internal static IMobileFacebook Mobile
        {
            get { return mobile; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                // onInitComplete is queued through Later instead of running inside Init.
                AndroidDevice.Phone.Later(() => onInitComplete());
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // The permissions are ignored. The answer is always a cancelled result, which both
            // Cancelled and the raw {"cancelled":true} report.
            Answer(callback, Result.Cancel());
        }

        public static void LogOut()
        {
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Answer(callback, Result.Cancel());
        }

        public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Answer(callback, Result.Cancel());
        }

        /// <summary>A Graph API call; the form data is a string dictionary, a WWWForm or null.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, object formData)
        {
            // Every query, method and form gets the same error with Cancelled false, so callers
            // take their failure path.
            Answer(callback, Result.Fail("An active access token must be used to query information about the current user."));
        }

        /// <summary>
        /// The double cast goes through IResult because a Result can't be converted to an open T
        /// directly. It succeeds only for result interfaces that Result implements; any other T
        /// would throw InvalidCastException when the queued callback runs. A null callback queues
        /// nothing.
        /// </summary>
        internal static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
        {
            if (callback != null)
            {
                AndroidDevice.Phone.Later(() => callback((T)(IResult)result));
            }
        }

        class MobileFacebook : IMobileFacebook
        {
            public ShareDialogMode ShareDialogMode { get; set; }

            public void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Answer(callback, Result.Cancel());
            }

            /// <summary>The app was not opened from a link.</summary>
            public void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback)
            {
                // The answer has a null error, is not cancelled, and carries the raw "{}", which
                // decodes to an empty ResultDictionary.
                Answer(callback, new Result(null, "{}", false));
            }
        }

        /// <summary>One result type for every call; RawResult is always JSON.</summary>
        internal class Result : ILoginResult, IShareResult, IAppRequestResult, IGraphResult, IAppInviteResult, IAppLinkResult
        {
            public Result(string error, string rawResult, bool cancelled)
            {
                Error = error;
                RawResult = rawResult;
                Cancelled = cancelled;
                // Only a decoded JSON object fills ResultDictionary. Any other decode result, null
                // included, leaves it empty rather than null.
                ResultDictionary = MiniJSON.jsonDecode(rawResult) is System.Collections.Hashtable table ? ToDictionary(table) : new Dictionary<string, object>();
            }

            public static Result Cancel()
            {
                return new Result(null, "{\"cancelled\":true}", true);
            }

            public static Result Fail(string error)
            {
                // The raw text is {"error":{"message":error}}, so ResultDictionary holds a single
                // "error" key whose value is the decoded inner object.
                return new Result(error, MiniJSON.jsonEncode(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } }), false);
            }

            static Dictionary<string, object> ToDictionary(System.Collections.Hashtable table)
            {
                var dictionary = new Dictionary<string, object>();
                foreach (System.Collections.DictionaryEntry entry in table)
                {
                    // Keys are cast to string, which holds for the keys of a decoded JSON object.
                    dictionary[(string)entry.Key] = entry.Value;
                }
                return dictionary;
            }

            public string Error { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
            public string RawResult { get; private set; }
            public bool Cancelled { get; private set; }
            /// <summary>
            /// The remaining members are fixed: the strings and the token are null, and each read
            /// returns a fresh empty collection, so a change one caller makes is never seen by the
            /// next read.
            /// </summary>
            public AccessToken AccessToken { get { return null; } }
            public string PostId { get { return null; } }
            public string RequestID { get { return null; } }
            public IEnumerable<string> To { get { return new string[0]; } }
            public IList<object> ResultList { get { return new List<object>(); } }
            public string Url { get { return null; } }
            public string TargetUrl { get { return null; } }
            public string Ref { get { return null; } }
            public IDictionary<string, object> Extras { get { return new Dictionary<string, object>(); } }
        }
    }
}
