/*
 * Holds the client's network settings and builds its service URLs by joining a base address with
 * fixed path segments. The API, asset bundle, image and movie URLs are kept in private fields and
 * read through getter properties. Only SetHost and the CDN_URL setter change them, and each
 * rebuilds every URL that depends on its base. Because SetHost ends by resetting the CDN base to
 * the host, a separate CDN address only holds if CDN_URL is assigned after SetHost.
 */
using System;

namespace Obtero
{
    public static class Config
    {
        private const string ASSET_BUNDLE_PATH = "static/unity/ab/android/";
        private const string IMAGE_PATH = "static/unity/images/";
        private const string MOVIE_PATH = "static/unity/movies/";
        public static readonly int TIME_OUT_SECONDS = 10;
        public static readonly int PARTICULAR_TIME_OUT_SECONDS = 90;
        public static readonly int AUTO_RETRY_COUNT = 1;

        /// <summary>
        /// Static field initializers run in declaration order, so the fields below that read _HOST
        /// must stay after it. If one moved above it, it would read null, and concatenation would
        /// turn that null into an empty string.
        /// </summary>
        private static string _HOST = "http://game-lb.example/";
        private static string _API_URL = _HOST + "api/";
        /// <summary>
        /// Starts out equal to the main API URL. It only differs once CDN_URL is assigned.
        /// </summary>
        private static string _CDN_API_URL = _API_URL;
        public static readonly string API_SIGNUP_PASSWORD = "YOUR_API_SIGNUP_PASSWORD";
        public static readonly string API_RESPONSE_SALT = "YOUR_API_RESPONSE_SALT";
        public static readonly string API_PASSWORD_SALT = "YOUR_API_PASSWORD_SALT";
        public static readonly string API_SIGNATURE_SECRET = "YOUR_API_SIGNATURE_SECRET";

        public static readonly byte[] API_SIGNATURE_SALT = new byte[18];
        public static readonly string API_SIGNATURE_MASK = "YOUR_API_SIGNATURE_MASK";
        public static readonly string API_SIGNATURE_HEADER_KEY = "X-Obtero-Signature";

        public static readonly string API_LINE_TRANSFER_SALT = "YOUR_API_LINE_TRANSFER_SALT";
        public static readonly string API_LINE_TRANSFER_SALT_V2 = "YOUR_API_LINE_TRANSFER_SALT_V2";
        public static readonly string API_REQUEST_HEADER_KEY_VERSION = "X-Obtero-App-Version";

        /// <summary>
        /// Starts out on the main host. The CDN_URL setter later moves it onto the CDN base.
        /// </summary>
        private static string _ASSET_BUNDLE_URL = _HOST + ASSET_BUNDLE_PATH;

        public static readonly string STORE_URL = "https://goo.gl/GySfik";
        public static readonly string SITE_URL = "http://game-site.example/";
        public static readonly string LAUNCH_URL = "http://game-lb.example/launch/app";
        public static readonly string APPLICATION_UPDATE_URL = Config.STORE_URL;
        public static readonly string PUSH_NOTIFICATION_APIKEY = "YOUR_PUSH_NOTIFICATION_APIKEY";
        public static readonly string ENCRYPT_PASS_PHRASE = "YOUR_ENCRYPT_PASS_PHRASE";

        /// <summary>
        /// Starts as the host, so images and movies come from the main host until CDN_URL is
        /// assigned.
        /// </summary>
        static private string _CDN_URL = _HOST;
        static private string _IMAGE_URL = _CDN_URL + IMAGE_PATH;
        static private string _MOVIE_URL = _CDN_URL + MOVIE_PATH;

        public static readonly Const.OSType osType = Const.OSType.Android;
        public static readonly Const.OSType PlatformType = Const.OSType.Android;

        public static string HOST
        {
            get
            {
                return Config._HOST;
            }
        }

        public static string API_URL
        {
            get
            {
                return Config._API_URL;
            }
        }

        public static string CDN_API_URL
        {
			get
			{
                return Config._CDN_API_URL;
			}
        }

        public static string ASSET_BUNDLE_URL
        {
            get
            {
                return Config._ASSET_BUNDLE_URL;
            }
        }

        public static string IMAGE_URL
        {
            get
            {
                return Config._IMAGE_URL;
            }
        }

        public static string MOVIE_URL
        {
            get
            {
                return Config._MOVIE_URL;
            }
        }

        public static string CDN_URL
        {
            get
            {
                return Config._CDN_URL;
            }
            set
            {
                Config._CDN_URL = value;
                Config._CDN_API_URL = Config._CDN_URL + "api/";
                Config._ASSET_BUNDLE_URL = Config._CDN_URL + ASSET_BUNDLE_PATH;
                Config._IMAGE_URL = Config._CDN_URL + IMAGE_PATH;
                Config._MOVIE_URL = Config._CDN_URL + MOVIE_PATH;
            }
        }

        public static void SetHost(string host)
        {
            if (!host.EndsWith("/"))
            {
                host = host + "/";
            }
			Config._HOST = host;
			Config._API_URL = Config._HOST + "api/";
			Config._ASSET_BUNDLE_URL = Config._HOST + ASSET_BUNDLE_PATH;
            // Goes through the CDN_URL setter. This resets the CDN base to the new host and
            // rewrites the asset bundle, image and movie URLs from it.
            Config.CDN_URL = _HOST;
        }
    }
}
