/*
 * Holds fixed identifiers for the platform, the app, the bundle, the ad unit and Facebook login,
 * along with the Facebook permission list and the PlayerPrefs key under which the access token is
 * stored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleTec
{
    /// 包
    public class CONST
    {
        public const string PLATFORM_ID = "1";
        public const string APP_ID = "BBS";

        public const string GAME_BID = "com.quaralio.bbs.android";

		//广告
        public const string ADSHOP_ID = "YOUR_ADMOB_AD_UNIT_ID";



		//Facebook
        public const string FB_APPID = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// This is static but not readonly, so any caller can change or replace this shared list at
        /// runtime.
        /// </summary>
        public static List<string> FB_PERMISSION = new List<string> { "public_profile", "user_friends" };
        /// <summary>
        /// TOKEN保存KEY
        /// </summary>
        public const string FB_ACCESSTOKEN_SAVE = "FB_AccessToken";


    }
}
