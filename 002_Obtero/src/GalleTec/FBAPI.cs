/*
 * Wraps the Facebook Unity SDK in a persistent singleton component that logs in, shares feed
 * posts, sends and queries app requests, sends app invites and reads friends. Each public static
 * call registers a ListenPack under its CallbackType, holding the caller's callback and userData,
 * and then starts an asynchronous SDK call. The matching private handler later looks up that pack,
 * parses the raw JSON reply with MiniJSON into one of the nested result classes, and fires the
 * callback. Results are kept in instance fields and read through the Get... accessors, so they are
 * current only once the callback has fired. Feed shares and app requests that need a login are
 * saved as Hashtables, and the user-info handler replays them once login completes.
 */
namespace GalleTec
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Facebook.Unity;

	public class FBAPI : MonoBehaviour
	{
		#region structs define

		/// <summary>
		/// Login state shared by the token check, login and user-info handlers. OnLogin replaces it
		/// with a fresh instance on every reply, and ClearAll resets it on logout.
		/// </summary>
		public class FBLoginInfo
		{
			public bool 	isLoggedIn;
			public string 	userID;
			public string 	name;
			public string 	gender;			// only be provided when using FB.UserInfo, NOT including in FB.Login()
			public string 	avatarURL;		// only be provided when using FB.UserInfo, NOT including in FB.Login()
			public string 	accessToken;
			public long		tokenExpiration;// only be provided when using FB.Login()
			public string	error;			// the error message returned by Facebook if any error has occurred.

			public FBLoginInfo ()
			{
				isLoggedIn			= false;
				userID				= string.Empty;
				name				= string.Empty;
				gender				= string.Empty;
				avatarURL			= string.Empty;
				accessToken			= string.Empty;
				tokenExpiration		= 0;
				error				= string.Empty;
			}
		}

		/// <summary>
		/// Result of the most recent feed share. OnFeedShare rebuilds it on every reply.
		/// </summary>
		public class FeedInfo
		{
			public string 	postID;				// the first returned postID, in the format of "userID_postID"
			public bool 	isCancelled;		// whether the share has cancelled by player
			public bool		wasLoggedIn;		// whether the player has logged in at the time of posting.
			public string	error;				// the error message returned by Facebook if any error has occurred.

			public FeedInfo ()
			{
				postID				= string.Empty;
				isCancelled			= false;
				// Starts true. It only changes when OnFeedShare finds a nested userData table and
				// reads its wasLoggedIn entry. OnFBUserInfo sets that entry to false when it
				// replays a share after login.
				wasLoggedIn			= true;
				error				= string.Empty;
			}
		}

		/// <summary>
		/// Values passed straight to FB.FeedShare. link and picture stay null unless set, and the
		/// first argument of that call is always the empty string.
		/// </summary>
		public class FeedContent
		{
			public Uri 		link;
			public string 	linkName;
			public string 	linkCaption;
			public string 	linkDescription;
			public Uri		picture;
			public string	mediaSource;

			public FeedContent ()
			{
				link				= null;
				linkName			= string.Empty;
				linkCaption			= string.Empty;
				linkDescription		= string.Empty;
				picture				= null;
				mediaSource			= string.Empty;
			}
		}

		/// <summary>
		/// Result of the most recent app request. OnAppRequest rebuilds it on every reply.
		/// </summary>
		public class FBAppRequestInfo
		{
			public string 	requestID;						// the request identifier returned by Facebook
			public string[]	toIDs;							// the unique identifier of the Facebook users.
			public bool 	isCancelled;					// whether the share has cancelled by player
			public bool		wasLoggedIn;					// whether the player has logged in at the time of posting.
			public string	error;							// the error message returned by Facebook if any error has occurred.

			public FBAppRequestInfo ()
			{
				requestID			= string.Empty;
				toIDs				= null;
				isCancelled			= false;
				wasLoggedIn			= false;
				error				= string.Empty;
			}
		}

		/// <summary>
		/// Values passed straight to FB.AppRequest. The null defaults for to, filters, excludeIDs
		/// and maxRecipients reach the SDK unchanged.
		/// </summary>
		public class FBAppRequestContent
		{
			public string		message;
			public string[]		to;
			public List<object>	filters;
			public string[]		excludeIDs;
			public int?			maxRecipients;
			public string		data;
			public string		title 			= string.Empty;

			public FBAppRequestContent ()
			{
				message				= string.Empty;
				to					= null;
				filters				= null;
				excludeIDs			= null;
				maxRecipients		= null;
				data				= string.Empty;
				title				= string.Empty;
			}
		}

		/// <summary>
		/// Result of the latest /me/apprequests query. OnAppRequestsQuery replaces it on success
		/// but only writes error into the existing instance on failure, so the earlier request data
		/// stays beside the error.
		/// </summary>
		public class FBAppRequestQueryInfo
		{
			/// <summary>
			/// giftTable holds {"data": [{"fbid": senderID}, ...]} with one entry per distinct
			/// sender, and giftJson is that table encoded by MiniJSON.
			/// </summary>
			public Hashtable		giftTable;
			public string			giftJson;
			/// <summary>
			/// Sized to every request returned. Only slots for requests that pass the application
			/// and data filter are filled; the rest stay null.
			/// </summary>
			public FBAppRequests[]	fbAppRequests;					// the FBAppRequest list
			public string			error;							// the error message returned by Facebook if any error has occurred.

			public FBAppRequestQueryInfo ()
			{
				giftTable			= new Hashtable ();
				giftJson			= string.Empty;
				fbAppRequests		= new FBAppRequests[0];
				error				= string.Empty;
			}
		}

		public class FBAppRequests
		{
			public string		requestID;				// the request identifier returned by Facebook
			public string		fromID;					// the unique identifier of the Facebook user who sent this request.
			public string		fromName;				// the name of the Facebook user who sent this request.
			public string		type;					// the type of the request assigned in the content.
			/// <summary>
			/// Keeps DateTime's default value when the reply has no created_time.
			/// </summary>
			public DateTime		createTime;				// the creation date of this request.

			public FBAppRequests ()
			{
				requestID			= string.Empty;
				fromID				= string.Empty;
				fromName			= string.Empty;
				type				= string.Empty;
				createTime			= new DateTime ();
			}
		}

		/// <summary>
		/// Result of the latest friends query. OnGetFriends rebuilds it on every reply, and
		/// ClearAll resets it.
		/// </summary>
		public class FBFriendsInfo
		{
			public FBFriends[]	gameFriends;					// the information of the user's Facebook friends who share the same game.
			public string		error;							// the error message returned by Facebook if any error has occurred.

			public FBFriendsInfo ()
			{
				gameFriends			= new FBFriends[0];
				error				= string.Empty;
			}
		}

		public class FBFriends
		{
			public string 	uid;		// the internal unique identifier of the user, assigned by the developer.
			public string 	id;			// the unique identifier of the user across all Facebook games.
			public string 	name;		// the user name of the user.
			public string 	avatarURL;	// the URL of the user's avatar image.

			public FBFriends ()
			{
				uid					= string.Empty;
				id					= string.Empty;
				name				= string.Empty;
				avatarURL			= string.Empty;
			}
		}

		#endregion

		#region static

		/// <summary>
		/// Name of the GameObject that Instance creates to host this component.
		/// </summary>
		private const string GAME_OBJECT_NAME = "_GalleTecFBRuntime";

		/// <summary>
		/// Cached singleton. Instance creates it on first use and returns the same object
		/// afterwards.
		/// </summary>
		public static FBAPI _instance;

		#endregion

		#region runtime

		/// <summary>
		/// Pending requests keyed by (int)CallbackType, so at most one request per type can wait at
		/// a time. A pack leaves the pool through callAction or callNoAction. createListenPack
		/// creates the dictionary lazily.
		/// </summary>
		private Dictionary<int, ListenPack>	listenPackPool;

		/// <summary>
		/// Last-reply stores returned by the Get... accessors. Each handler replaces or updates its
		/// store before firing the callback, so a callback can read the fresh result.
		/// </summary>
		private FBLoginInfo					mFBLoginInfo				= new FBLoginInfo ();
		private FeedInfo					mFeedInfo					= new FeedInfo ();
		private FBAppRequestInfo			mFBAppRequestInfo			= new FBAppRequestInfo ();
		private FBAppRequestQueryInfo		mFBAppRequestQueryInfo		= new FBAppRequestQueryInfo ();
		private FBFriendsInfo				mFBFriendsInfo				= new FBFriendsInfo ();

		#endregion

		#region Define

		/// <summary>
		/// The values serve as listen-pool keys. FBTokenCheck and Login both use FBLogin, so a
		/// token check and a login share one pending pack.
		/// </summary>
		public enum CallbackType
		{
			FBLogin 			= 1,
			FBFeedShare			= 2,
			AppRequest			= 3,
			AppInvite			= 4,
			QueryAppRequests	= 5,
			Friends				= 6,
			FBLogout			= 7,
			FBToken				= 8
		}

		/// <summary>
		/// The callback that every public request takes. userData usually carries back the caller's
		/// own value. A token check that had to fall back to Login with null userData receives the
		/// string "Relogin" instead.
		/// </summary>
		public delegate void OnCallback (bool isSuccess, object userData);

		/// <summary>
		/// One pending request. packID is the CallbackType value. callback and userData are what
		/// the caller passed, or the Hashtable in which a deferred share or request is saved.
		/// </summary>
		private class ListenPack
		{
			public int 			packID;
			public OnCallback 	callback;
			public object		userData;

			public ListenPack()
			{
				
			}

			/// <summary>
			/// Removes the pack from the pool before invoking the callback, so the callback can
			/// start a new request of the same type without hitting "Listen Pack already existed".
			/// The callback receives the userData argument, not the field.
			/// </summary>
			public void callAction(bool isSuccess, object userData)
			{
				if (FBAPI.Instance ().listenPackPool != null)
				{
					FBAPI.Instance ().listenPackPool.Remove (packID);
				}

				if (callback != null)
				{
					callback (isSuccess, userData);
				}
			}

			/// <summary>
			/// Drops the pending pack without calling back. It is used when the request is handed
			/// to a login or a replay that will report through another path.
			/// </summary>
			public void callNoAction()
			{
				if (FBAPI.Instance ().listenPackPool != null)
				{
					FBAPI.Instance ().listenPackPool.Remove (packID);
				}
			}
		}

		#endregion

		#region FB SDK Initialization
		/// <summary>
		/// Lazily creates a GameObject carrying this component and marks it DontDestroyOnLoad, so
		/// the instance and its pending packs survive scene loads. Every static entry point goes
		/// through here, so calling any of them first also creates the object.
		/// </summary>
		public static FBAPI Instance()
		{
			if (_instance == null)
			{
				GameObject gameObj = new GameObject(GAME_OBJECT_NAME);
				_instance = gameObj.AddComponent<FBAPI>();
				DontDestroyOnLoad(gameObj);
				Utilities.DebugLog("GalleTec FBAPI Initialized");
			}
			
			return _instance;
		}
		
		/// <summary>
		/// Initializes the SDK once. A repeat call after initialization only logs an app
		/// activation.
		/// </summary>
		public static void Init()
		{
			_instance = Instance ();

			if (!Facebook.Unity.FB.IsInitialized)
			{
				// Initialize the Facebook SDK
				Facebook.Unity.FB.Init(Instance().OnFBInit, Instance().OnHideUnity);
			}
			else
			{
				// Already initialized, signal an app activation App Event
				Facebook.Unity.FB.ActivateApp();
			}
		}

		/// <summary>
		/// Runs when FB.Init finishes. A failed init is only logged, so callers learn of it only
		/// through FB.IsInitialized.
		/// </summary>
		private void OnFBInit()
		{
			if (Facebook.Unity.FB.IsInitialized) 
			{
				// Signal an app activation App Event
				Facebook.Unity.FB.ActivateApp();
			} else {
				Utilities.DebugLog("Failed to Initialize the Facebook SDK");
			}
		}
		
		/// <summary>
		/// Passed to FB.Init as the hide-Unity callback. It freezes game time while SDK UI covers
		/// the game and sets timeScale back to exactly 1 on return, which overwrites any other
		/// scale the game had set.
		/// </summary>
		private void OnHideUnity(bool isGameShown)
		{
			if (!isGameShown)
			{
				// Pause the game - we will need to hide
				Time.timeScale = 0;
			}
			else
			{
				// Resume the game - we're getting focus again
				Time.timeScale = 1;
			}
		}

		#endregion

		#region FB Api
		
		/// <summary>
		/// Registers the FBLogin pack, then reuses the access token that OnLogin saved in
		/// PlayerPrefs. With a token it asks /me and lets OnFBTokenCheck decide. Without one it
		/// goes straight to Login, which finds this pack and keeps its callback. If an FBLogin pack
		/// is already pending, the new callback is not stored.
		/// </summary>
		public static void FBTokenCheck (FBAPI.OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack (callBack, CallbackType.FBLogin, userData);

			// The token is loaded before the check runs, so GetFBLoginInfo shows it even while the
			// check is pending.
			Instance().mFBLoginInfo.accessToken = PlayerPrefs.GetString ("FB_AccessToken", string.Empty);

			if (!string.IsNullOrEmpty (Instance().mFBLoginInfo.accessToken)) {
				Utilities.DebugLog ("Token Check");
				Dictionary<string, string> parms = new Dictionary<string, string>();
				parms.Add("access_token", Instance().mFBLoginInfo.accessToken); 
				Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, Instance().OnFBTokenCheck, parms);
			} else {
				Login(pack.callback, pack.userData);
			}
		}

		/// <summary>
		/// An error is treated as an invalid token and falls back to the interactive Login, which
		/// keeps the pending pack. On success the user is marked logged in without calling Login,
		/// and the profile is fetched; the profile handler fires the pending callback.
		/// </summary>
		private void OnFBTokenCheck(IResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.FBLogin);

			if ((result.Error != null) && (result.Error != string.Empty))
			{
				Utilities.DebugLog ("Access Token might be invalid");
				Utilities.DebugLog("OnFBTokenCheck Error : " + result.Error);
				Login(pack != null ? pack.callback : null, pack != null ? pack.userData : null);
			}
			else
			{
				Utilities.DebugLog ("OnFBTokenCheck:" + result.RawResult);
				mFBLoginInfo.isLoggedIn = true;
				mFBLoginInfo.accessToken = PlayerPrefs.GetString ("FB_AccessToken");
				Utilities.DebugLog ("Token is still valid");
				FBUserInfo (null);
			}
		}

		/// <summary>
		/// Reuses a pending FBLogin pack if there is one, so callbacks from FBTokenCheck or a saved
		/// share survive the re-login; in that case the callBack argument here is ignored. A pack
		/// is built from these arguments only when none is pending. An existing pack with null
		/// userData is tagged "Relogin", and its callback later receives that string.
		/// </summary>
		public static void Login (FBAPI.OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance ().GetListenPack(CallbackType.FBLogin);
			if (pack == null) {
				pack = Instance ().createListenPack (callBack, CallbackType.FBLogin, userData);
			} else if (pack.userData == null) {
				pack.userData = "Relogin";
			}
			Facebook.Unity.FB.LogInWithReadPermissions(CONST.FB_PERMISSION, Instance().OnLogin);
		}

		/// <summary>
		/// Resets mFBLoginInfo first, so any failure leaves it logged out. Errors, cancellation and
		/// an empty raw result go to CallLoginFailure. A parsed result stores the user id, token
		/// and expiry and saves the token for the next FBTokenCheck. It then either reports a
		/// not-logged-in state or chains to FBUserInfo, whose handler fires the callback.
		/// </summary>
		private void OnLogin(ILoginResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.FBLogin);

			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}

			mFBLoginInfo = new FBLoginInfo ();

			if ((result.Error != null) && (result.Error != string.Empty))
			{
				mFBLoginInfo.error = result.Error;
				Utilities.DebugLog(result.Error);
				CallLoginFailure(pack, userData);
			}
			else if (result.Cancelled)
			{
				Utilities.DebugLog("User Cancelled");
				CallLoginFailure(pack, userData);
			}
			else if (!string.IsNullOrEmpty(result.RawResult))
			{
				Hashtable resultTable = (Hashtable) MiniJSON.jsonDecode(result.RawResult);

				mFBLoginInfo.isLoggedIn = Facebook.Unity.FB.IsLoggedIn;
				mFBLoginInfo.userID = Utilities.LoadString (resultTable["user_id"], string.Empty);
				mFBLoginInfo.accessToken = Utilities.LoadString (resultTable["access_token"], string.Empty);
				mFBLoginInfo.tokenExpiration = Utilities.LoadLong (resultTable["expiration_timestamp"], 0);
				PlayerPrefs.SetString ("FB_AccessToken", mFBLoginInfo.accessToken);

				if (!mFBLoginInfo.isLoggedIn)
				{
					Utilities.DebugLog("Login cancelled by Player");
					// A Hashtable of type "GalletecAuth" receives true even though the SDK reports
					// not logged in. Any other userData gets a failure.
					if (pack.userData != null && pack.userData.GetType () == typeof(Hashtable)) 
					{
						Hashtable tableUserData = (Hashtable)pack.userData;
						// The pack leaves the pool before the switch. CallLoginFailure in the
						// default branch still works from the pack object, so it can still reach
						// the pack's callback or a deferred one.
						pack.callNoAction ();

						string Type = Utilities.LoadString(tableUserData["type"], string.Empty);
						switch (Type) 
						{
						case "GalletecAuth":
							OnCallback NiceAuthcallback = tableUserData["callBack"] as OnCallback;
							NiceAuthcallback(true, userData);
							break;
						default:
							CallLoginFailure(pack, userData);
							break;
						}
					}
					else
					{
						CallAction(pack, false, userData);
					}
				}
				else
				{
					Utilities.DebugLog("Login was successful!");
					Utilities.DebugLog("IsLoggedIn : " + mFBLoginInfo.isLoggedIn);
					Utilities.DebugLog("UserId : " + mFBLoginInfo.userID);
					Utilities.DebugLog("Token Expiration : " + mFBLoginInfo.tokenExpiration);

					FBUserInfo (userData);
				}
			}
			else
			{
				Utilities.DebugLog("Unknown Error");
				CallLoginFailure(pack, userData);
			}
		}

		/// <summary>
		/// Reports success synchronously right after FB.LogOut, without waiting for any SDK reply.
		/// ClearAll does not touch PlayerPrefs, so the saved token remains for a later
		/// FBTokenCheck.
		/// </summary>
		public static void Logout(FBAPI.OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance ().createListenPack (callBack, CallbackType.FBLogout, userData);

			ClearAll ();
			Utilities.DebugLog ("FB.LogOut");
			Facebook.Unity.FB.LogOut();
			Instance ().CallAction(pack, true, userData);
		}
		#endregion

		#region FB SDK usual functions
		
		/// <summary>
		/// Resets only the login and friends data. Feed, app-request and query results stay until
		/// their next reply.
		/// </summary>
		private static void ClearAll()
		{
			Instance().mFBLoginInfo = new FBLoginInfo ();
			Instance().mFBFriendsInfo = new FBFriendsInfo ();
		}

		/// <summary>
		/// Asks for name, id, gender and a 100x100 picture with redirect(false), so the picture
		/// arrives as JSON data holding a url rather than as a redirect. When not logged in it only
		/// logs, and no callback fires from here.
		/// </summary>
		private void FBUserInfo(object userData)
		{
			if (mFBLoginInfo.isLoggedIn)
			{
				Utilities.DebugLog("Get FB UserInfo");

				Dictionary<string, string> parms = new Dictionary<string, string>();
				parms.Add("fields", "name,id,gender,picture.height(100).width(100).redirect(false)"); 
				Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, Instance().OnFBUserInfo, parms);
			}
			else
			{
				Utilities.DebugLog("FB is not logged in");
			}
		}

		/// <summary>
		/// Completes every successful login path. With a plain pack it fires the login callback
		/// with success. When the pack's userData is a Hashtable, it is a saved FeedShare or
		/// AppRequest call: the pack is dropped and that call is replayed with its own content and
		/// callback. Tables of any other type are dropped here with no callback.
		/// </summary>
		private void OnFBUserInfo(IResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.FBLogin);
			
			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}
			
			if ((result.Error != null) && (result.Error != string.Empty))
			{
				Utilities.DebugLog("OnFBUserInfo Error : " + result.Error);
				CallLoginFailure(pack, userData);
			}
			else
			{
				Utilities.DebugLog(result.RawResult);
				Hashtable resultTable = (Hashtable) MiniJSON.jsonDecode(result.RawResult);

				// The url sits under picture.data, the shape that the redirect(false) field
				// request returns.
				Hashtable picTable = (Hashtable) resultTable["picture"];
				Hashtable dataTable = (Hashtable) picTable["data"];
				
				mFBLoginInfo.userID = Utilities.LoadString (resultTable["id"], string.Empty);
				mFBLoginInfo.name = Utilities.LoadString (resultTable["name"], string.Empty);
				mFBLoginInfo.gender = Utilities.LoadString (resultTable["gender"], string.Empty);
				mFBLoginInfo.avatarURL = Utilities.LoadString (dataTable["url"], string.Empty);
				
				Utilities.DebugLog("Name : " + mFBLoginInfo.name);
				Utilities.DebugLog("Gender : " + mFBLoginInfo.gender);
				Utilities.DebugLog("Profile Pic : " + mFBLoginInfo.avatarURL);
				
				Utilities.DebugLog("User Info retrieved");

				if (pack != null)
				{
					if (pack.userData != null && pack.userData.GetType () == typeof(Hashtable)) 
					{
						Hashtable tableUserData = (Hashtable)pack.userData;
						pack.callNoAction ();
						
						string Type = Utilities.LoadString(tableUserData["type"], string.Empty);
						switch (Type) {
						case "FeedShare":
							FeedContent content = tableUserData["content"] as FeedContent;
							OnCallback callBack = tableUserData["callBack"] as OnCallback;
							userData = tableUserData["userData"];
							
							// Wraps the caller's userData with wasLoggedIn=false. OnFeedShare and
							// CallLoginFailure detect this nested table and unwrap the original
							// userData, and on success OnFeedShare copies the flag into
							// FeedInfo.wasLoggedIn.
							Hashtable parms = new Hashtable();
							parms.Add("userData", userData);
							parms.Add("wasLoggedIn", false);

							FeedShare(content, callBack, parms);
							break;
						case "AppRequest":
							FBAppRequestContent reqContent = tableUserData["content"] as FBAppRequestContent;
							OnCallback reqCallBack = tableUserData["callBack"] as OnCallback;
							userData = tableUserData["userData"];
							
							// FBUserInfo only sends its request when isLoggedIn is true, so by now
							// AppRequest takes its logged-in path and registers its own pack.
							AppRequest(reqContent, reqCallBack, userData);
							break;
						}
					}
					else
					{
						CallAction(pack, true, userData);
					}
				}
			}
		}

		/// <summary>
		/// Returns the live object. OnLogin replaces it on every reply, so a held reference goes
		/// stale after the next login.
		/// </summary>
		public static FBLoginInfo GetFBLoginInfo()
		{
			return Instance ().mFBLoginInfo;
		}

		// feed share

		public static void FeedShare(FeedContent content, OnCallback callBack, object userData = null)
		{
			// Saves everything needed to replay this share in a table of type "FeedShare". That
			// table, not the caller's userData, becomes the pack's userData, so a failed share can
			// hand it to Login and OnFBUserInfo can rebuild the call.
			Hashtable parms = new Hashtable();
			parms.Add("content", content);
			parms.Add("callBack", callBack);
			parms.Add("type", "FeedShare");
			parms.Add("userData", userData);
			
			// If an FBFeedShare pack is already pending, this one is not registered and its
			// callback is not kept, yet the SDK dialog still opens and its reply goes to the
			// existing pack.
			Instance().createListenPack (callBack, CallbackType.FBFeedShare, parms);
			
			Facebook.Unity.FB.FeedShare(string.Empty, content.link, content.linkName, content.linkCaption, content.linkDescription, content.picture, content.mediaSource, Instance().OnFeedShare);
		}

		/// <summary>
		/// Takes the error from the SDK's Error, or else from the JSON "error" key. On an error
		/// while logged out, the pack is dropped and its saved table goes to Login, which can
		/// replay the share after login. On an error while logged in, failure is reported. Without
		/// an error, cancellation is checked before posting, and a reply that is neither cancelled
		/// nor posted counts as failure.
		/// </summary>
		private void OnFeedShare(IShareResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.FBFeedShare);
			
			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}
			
			Utilities.DebugLog(result.RawResult);
			Hashtable resultTable = (Hashtable) MiniJSON.jsonDecode(result.RawResult);
			
			mFeedInfo = new FeedInfo ();
			mFeedInfo.error = (result.Error != null && result.Error != string.Empty) ? result.Error : Utilities.LoadString (resultTable["error"], string.Empty);
			
			if (!string.IsNullOrEmpty(mFeedInfo.error))
			{
				// Resend the request missing login information
				if (!mFBLoginInfo.isLoggedIn)
				{
					pack.callNoAction();
					Utilities.DebugLog("Attempting to Login");
					Login(null, pack.userData);
				}
				else
				{
					if (pack.userData != null)
					{
						// pack.userData is the FeedShare table. Its userData entry is either the
						// caller's value or, after a login replay, the wrapper built in
						// OnFBUserInfo, whose inner userData is unwrapped so the callback gets the
						// caller's original value.
						Hashtable extTable = (Hashtable)pack.userData;
						if (extTable.ContainsKey("userData") && extTable["userData"] != null && extTable["userData"].GetType () == typeof(Hashtable))
						{
							Hashtable loginReplayTable = (Hashtable)extTable["userData"];
							userData = loginReplayTable["userData"];
						}
						else
						{
							userData = extTable["userData"] != null ? extTable["userData"] : null;
						}
					}
					CallAction(pack, false, userData);
				}
			}
			else
			{
				mFeedInfo.postID = Utilities.LoadString (resultTable["id"], string.Empty);
				mFeedInfo.isCancelled = Utilities.LoadBool (resultTable["cancelled"], false);
				if (pack.userData != null)
				{
					Hashtable extTable = (Hashtable)pack.userData;
					if (extTable.ContainsKey("userData") && extTable["userData"] != null && extTable["userData"].GetType () == typeof(Hashtable))
					{
						Hashtable loginReplayTable = (Hashtable)extTable["userData"];
						mFeedInfo.wasLoggedIn = Utilities.LoadBool (loginReplayTable["wasLoggedIn"], true);
						userData = loginReplayTable["userData"];
					}
					else
					{
						userData = extTable["userData"] != null ? extTable["userData"] : null;
					}
				}
				
				// Different platforms report completion differently: "posted", "didComplete"==1,
				// an "id", or only a "postId" key. Any one of these counts as posted.
				bool isPosted = Utilities.LoadBool(resultTable["posted"], false) || Utilities.LoadInt(resultTable["didComplete"], 0) == 1 || mFeedInfo.postID != string.Empty;
				// Example: a reply {"postId":"10_20"} has no posted, didComplete or id, so
				// isPosted starts false. The fallback reads postId, sets postID to "10_20" and
				// sets isPosted to true.
				if (!isPosted && mFeedInfo.postID == string.Empty)
				{
					mFeedInfo.postID = Utilities.LoadString(resultTable["postId"], string.Empty);
					isPosted = mFeedInfo.postID != string.Empty;
					Utilities.DebugLog("fb id null: postid " + mFeedInfo.postID);
				}

				// Because cancellation is checked first, a reply carrying both cancelled=true and
				// an id is still reported as a failure.
				if (mFeedInfo.isCancelled)
				{
					Utilities.DebugLog("Share cancelled by Player");
					CallAction(pack, false, userData);
				}
				else if (isPosted)
				{
					Utilities.DebugLog("Share was successful!");
					Utilities.DebugLog("Post ID : " + mFeedInfo.postID);
					CallAction(pack, true, userData);
				}
				else
				{
					Utilities.DebugLog("Unknown Error");
					CallAction(pack, false, userData);
				}
			}
		}

		/// <summary>
		/// Live object that OnFeedShare replaces on every reply.
		/// </summary>
		public static FeedInfo GetFeedInfo()
		{
			return Instance().mFeedInfo;
		}

		// app request

		public static void AppRequest(FBAppRequestContent content, OnCallback callBack, object userData = null)
		{
			// Saves the call in a table of type "AppRequest", as FeedShare does. When logged out
			// the SDK is not called at all: the table travels with Login. After that login,
			// OnFBUserInfo replays this method, or CallLoginFailure reports failure to this
			// callback if the login fails.
			Hashtable parms = new Hashtable();
			parms.Add("content", content);
			parms.Add("callBack", callBack);
			parms.Add("type", "AppRequest");
			parms.Add("userData", userData);

			if (Instance().mFBLoginInfo.isLoggedIn)
			{
				// Only the logged-in path registers a pack. If an AppRequest pack is already
				// pending, this callback is not stored.
				Instance().createListenPack (callBack, CallbackType.AppRequest, parms);
				Facebook.Unity.FB.AppRequest (content.message, content.to, content.filters, content.excludeIDs, content.maxRecipients, content.data, content.title, Instance().OnAppRequest);
			}
			else
			{
				Utilities.DebugLog("FB is not logged in");
				Utilities.DebugLog("Attempting to Login");
				Login(null, parms);
			}
		}

		/// <summary>
		/// Follows OnFeedShare. An error while logged out hands the saved table to Login for a
		/// replay. An error while logged in, or a cancellation, reports failure, and anything else
		/// is success. The callback gets the caller's value from the table's userData entry.
		/// </summary>
		private void OnAppRequest(IAppRequestResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.AppRequest);
			
			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}
			
			Utilities.DebugLog(result.RawResult);
			Utilities.DebugLog (result.Error);
			Hashtable resultTable = (Hashtable) MiniJSON.jsonDecode(result.RawResult);
			
			mFBAppRequestInfo = new FBAppRequestInfo ();
			mFBAppRequestInfo.error = (result.Error != null && result.Error != string.Empty) ? result.Error : Utilities.LoadString (resultTable["error"], string.Empty);
			
			if (!string.IsNullOrEmpty(mFBAppRequestInfo.error))
			{
			Utilities.DebugLog("Error Response:\n" + mFBAppRequestInfo.error);
				// Resend the request missing login information
				if (!mFBLoginInfo.isLoggedIn)
				{
					pack.callNoAction();
					Utilities.DebugLog("Attempting to Login");
					Login(null, userData);
				}
				else
				{
					if (pack.userData != null)
					{
						Hashtable extTable = (Hashtable)pack.userData;
						if (extTable.ContainsKey("userData") && extTable["userData"] != null)
						{
							userData = extTable["userData"];
						}
					}
					CallAction(pack, false, userData);
				}
			}
			else
			{
				mFBAppRequestInfo.requestID = Utilities.LoadString (resultTable["request"], string.Empty);
				mFBAppRequestInfo.isCancelled = Utilities.LoadBool (resultTable["cancelled"], false);

				string strTotalAddress = Utilities.LoadString (resultTable["to"], string.Empty);
				// Example: a "to" of "11,22" gives ["11","22"]. A missing "to" gives one empty
				// string, because splitting an empty string still yields one element.
				mFBAppRequestInfo.toIDs = strTotalAddress.Split(new Char[]{','});

				if (pack.userData != null)
				{
					Hashtable extTable = (Hashtable)pack.userData;
					if (extTable.ContainsKey("userData") && extTable["userData"] != null)
					{
						userData = extTable["userData"];
					}
				}
				if (mFBAppRequestInfo.isCancelled)
				{
					Utilities.DebugLog("Share cancelled by Player");
					CallAction(pack, false, userData);
				}
				else
				{
					Utilities.DebugLog("AppRequest was successful!");
					Utilities.DebugLog("Request ID : " + mFBAppRequestInfo.requestID);
					for (int index=0; index<mFBAppRequestInfo.toIDs.Length; index++)
					Utilities.DebugLog(string.Format("ToIDs Index[{0}]: {1}", index, mFBAppRequestInfo.toIDs[index]));

					CallAction(pack, true, userData);
				}
			}
		}

		/// <summary>
		/// Live object that OnAppRequest replaces on every reply.
		/// </summary>
		public static FBAppRequestInfo GetFBAppRequestInfo()
		{
			return Instance().mFBAppRequestInfo;
		}

		// app invite

		public static void AppInvite(string appLinkUrl, string imageUrl, FBAPI.OnCallback callBack, object userData = null)
		{
			// Uses the mobile-only FB.Mobile.AppInvite. Both strings must parse as absolute URIs,
			// since new Uri throws otherwise.
			ListenPack pack = Instance().createListenPack (callBack, CallbackType.AppInvite, userData);
			Facebook.Unity.FB.Mobile.AppInvite(new Uri(appLinkUrl), new Uri(imageUrl), Instance().OnAppInvite);
		}
		
		/// <summary>
		/// Reports success whatever the SDK returns. The error and the raw result are only logged.
		/// </summary>
		private void OnAppInvite(IAppInviteResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.AppInvite);
			
			Utilities.DebugLog(result.Error);
			Utilities.DebugLog(result.RawResult);
			
			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}
			
			CallAction(pack, true, userData);
		}

		/// <summary>
		/// Starts a query only when logged in and no query is pending. Otherwise it returns without
		/// registering anything, and the given callback is never called.
		/// </summary>
		public static void AppRequesetsQuery (FBAPI.OnCallback callBack, object userData = null)
		{
			if (Instance().mFBLoginInfo.isLoggedIn)
			{
				Utilities.DebugLog ("Get FB AppRequests");

				ListenPack lpack = Instance().GetListenPack (CallbackType.QueryAppRequests);

				if (lpack == null) {
					Instance ().createListenPack (callBack, CallbackType.QueryAppRequests, userData);
					Facebook.Unity.FB.API ("/me/apprequests", Facebook.Unity.HttpMethod.GET, Instance().OnAppRequestsQuery, null);
				}
		
			}
			else
			{
				Utilities.DebugLog("FB is not logged in");
			}
		}
		
		/// <summary>
		/// On error, only the error field of the existing query info is set. On success the info is
		/// rebuilt, keeping only requests whose application id equals the literal id and whose data
		/// is "BBS". Each sender goes once into giftTable, and the callback gets success even when
		/// nothing matched.
		/// </summary>
		private void OnAppRequestsQuery (IResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.QueryAppRequests);

			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}

			Utilities.DebugLog (result.RawResult);

			if ((result.Error != null) && (result.Error != string.Empty))
			{
				Utilities.DebugLog("OnFBAppRequestsQuery Error : " + result.Error);
				mFBAppRequestQueryInfo.error = result.Error;
				CallAction(pack, false, userData);
			}
			else
			{
				Hashtable table = (Hashtable) MiniJSON.jsonDecode(result.RawResult);
				ArrayList arrayList = (ArrayList)table["data"];
				
				mFBAppRequestQueryInfo = new FBAppRequestQueryInfo ();
				
				if (arrayList != null)
				{
					// One slot per returned request, indexed like the reply, so requests that fail
					// the filter leave null slots that readers must skip.
					mFBAppRequestQueryInfo.fbAppRequests = new FBAppRequests[arrayList.Count];
					
					ArrayList senderList = new ArrayList ();
					for (int index = 0; index < arrayList.Count; index++)
					{
						Hashtable requestTable = (Hashtable)arrayList[index];
						Hashtable appTable = (Hashtable)requestTable["application"];
						
						if (Utilities.LoadString(appTable["id"], string.Empty) == "YOUR_FACEBOOK_APP_ID"
						    && ((string)requestTable["data"] == "BBS"))
						{
							Hashtable fromTable = (Hashtable)requestTable["from"];
							
							mFBAppRequestQueryInfo.fbAppRequests[index] = new FBAppRequests ();

							mFBAppRequestQueryInfo.fbAppRequests[index].requestID = Utilities.LoadString(requestTable["id"], string.Empty);;
							mFBAppRequestQueryInfo.fbAppRequests[index].fromID = Utilities.LoadString(fromTable["id"], string.Empty);
							mFBAppRequestQueryInfo.fbAppRequests[index].fromName = Utilities.LoadString(fromTable["name"], string.Empty);
							mFBAppRequestQueryInfo.fbAppRequests[index].type = Utilities.LoadString(requestTable["data"], string.Empty);
							
							string createTime = Utilities.LoadString(requestTable["created_time"], string.Empty);

							if (createTime != string.Empty)
							{
								// Convert.ToDateTime parses the string with the current culture's
								// rules.
								mFBAppRequestQueryInfo.fbAppRequests[index].createTime = Convert.ToDateTime(createTime);
							}
							
							Utilities.DebugLog("Index : " + index);
							Utilities.DebugLog(mFBAppRequestQueryInfo.fbAppRequests[index].requestID);
							Utilities.DebugLog(mFBAppRequestQueryInfo.fbAppRequests[index].fromID);
							Utilities.DebugLog(mFBAppRequestQueryInfo.fbAppRequests[index].fromName);
							Utilities.DebugLog(mFBAppRequestQueryInfo.fbAppRequests[index].type);
							Utilities.DebugLog(mFBAppRequestQueryInfo.fbAppRequests[index].createTime);
						

							// senderList keeps one {"fbid": senderID} entry per distinct sender. For
							// example, three requests from A, A and B give two entries, [A, B], in
							// giftJson.
							Hashtable buff = new Hashtable();
							buff.Add("fbid",mFBAppRequestQueryInfo.fbAppRequests[index].fromID);
							int exist = 0;
							for(int j=0;j< senderList.Count;j++)
							{
								Hashtable bufq = (Hashtable)senderList[j];
								if(Utilities.LoadString(bufq["fbid"], string.Empty) == mFBAppRequestQueryInfo.fbAppRequests[index].fromID)
								{
									exist++;
									break;
								}
								
							}

							if(exist <=0)
							{
								senderList.Add(buff);
							}


						}
					}
					
					// senderList is wrapped as {"data": [...]} before encoding. Both the table and
					// its JSON string are stored for callers.
					Hashtable giftTable = new Hashtable();
					giftTable.Add("data",senderList);
					string gift = MiniJSON.jsonEncode(giftTable);
					
					mFBAppRequestQueryInfo.giftTable = giftTable;
					mFBAppRequestQueryInfo.giftJson = gift;
					
					Utilities.DebugLog("AppRequest Count : " + senderList.Count);
				}
				
				CallAction(pack, true, userData);
			}
		}
		
		/// <summary>
		/// Deletes a request by sending its id as the Graph path, together with the stored token.
		/// No pack is registered, so success or failure is only logged. When logged out nothing is
		/// sent.
		/// </summary>
		public static void AppRequesetsDelete (string requestID, FBAPI.OnCallback callBack, object userData = null)
		{
			if (Instance().mFBLoginInfo.isLoggedIn)
			{
				Utilities.DebugLog ("Delete FB AppRequests");
				
				Dictionary<string, string> parms = new Dictionary<string, string>();
				parms.Add("access_token", Instance().mFBLoginInfo.accessToken); 
				Facebook.Unity.FB.API(requestID, Facebook.Unity.HttpMethod.DELETE, Instance().OnAppRequestsDelete, parms);
			}
			else
			{
				Utilities.DebugLog("FB is not logged in");
			}
		}
		
		private void OnAppRequestsDelete (IResult result)
		{
			if ((result.Error != null) && (result.Error != string.Empty))
			{
				Utilities.DebugLog("OnAppRequestsDelete Error : " + result.Error);
			}
			else
			{
				Utilities.DebugLog ("RequestID Deleted");
			}
		}

		public static FBAppRequestQueryInfo GetFBAppRequestQueryInfo()
		{
			return Instance().mFBAppRequestQueryInfo;
		}

		// get friends for all game friends
		public static void GetFriends (FBAPI.OnCallback callBack, object userData = null)
		{
			// The pack is registered before the login check, so a logged-out call still fails
			// through the callback at once. The query is a Graph batch of one GET for id, name and
			// a 100x100 picture, with limit=40, so one call returns at most 40 friends.
			ListenPack pack = Instance().createListenPack (callBack, CallbackType.Friends, userData);
			if (Instance().mFBLoginInfo.isLoggedIn)
			{
				string myQuery = "[{\"method\":\"GET\", \"relative_url\":\"me/friends?fields=id,name,picture.height(100).width(100)&limit=40\"}]";
				WWWForm parms = new WWWForm();
				parms.AddField("accessToken", Instance().mFBLoginInfo.accessToken);
				parms.AddField("batch", myQuery);
				Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.POST, Instance().OnGetFriends, parms);
			}
			else
			{
				Utilities.DebugLog("FB is not logged in");
				Instance().CallAction(pack, false, userData);
			}
		}
		
		/// <summary>
		/// A batch reply is a JSON array of per-request results. Only the first is read, and its
		/// body is itself a JSON string that is decoded again to reach the data list. A missing
		/// data list gives an empty gameFriends array.
		/// </summary>
		private void OnGetFriends (IResult result)
		{
			ListenPack pack = GetListenPack(CallbackType.Friends);
			
			object userData = null;
			if (pack != null)
			{
				userData = pack.userData;
			}
			
			mFBFriendsInfo = new FBFriendsInfo ();
			
			Utilities.DebugLog(result.RawResult);
			
			if ((result.Error != null) && (result.Error != string.Empty))
			{
				mFBFriendsInfo.error = null;
				Utilities.DebugLog("OnGetFriends Error : " + result.Error);
				CallAction(pack, false, userData);
			}
			else
			{
				ArrayList resultArray = (ArrayList) MiniJSON.jsonDecode(result.RawResult);
				Hashtable resTable = (Hashtable)resultArray[0];
				Hashtable bodyTable = (Hashtable) MiniJSON.jsonDecode(Utilities.LoadString(resTable["body"], string.Empty));
				
				ArrayList friendsArray = (ArrayList)bodyTable["data"];
				
				mFBFriendsInfo.gameFriends = new FBFriends[friendsArray != null ? friendsArray.Count : 0];

				FillFriendsData(ref mFBFriendsInfo.gameFriends, friendsArray);
				
				CallAction(pack, true, userData);
			}
		}

		/// <summary>
		/// Entries may arrive as decoded tables or as JSON strings, and strings are decoded here.
		/// Each avatar comes from picture.data.url. friendsInfo needs at least friendsArray.Count
		/// slots, which OnGetFriends provides.
		/// </summary>
		private void FillFriendsData (ref FBFriends[] friendsInfo, ArrayList friendsArray)
		{
			if (friendsArray != null)
			{
				for (int i = 0; i < friendsArray.Count; i++)
				{
					Hashtable tempTable = new Hashtable();

					if (friendsArray[i].GetType() == typeof(Hashtable))
					{
						tempTable = (Hashtable)friendsArray[i];
					}
					else
					{
						tempTable = (Hashtable)MiniJSON.jsonDecode(Utilities.LoadString(friendsArray[i], string.Empty));
					}

					friendsInfo[i] = new FBFriends ();
					friendsInfo[i].id = Utilities.LoadString(tempTable["id"], string.Empty);
					friendsInfo[i].name = Utilities.LoadString(tempTable["name"], string.Empty);

					Hashtable picTable = (Hashtable) tempTable["picture"];
					Hashtable dataTable = (Hashtable) picTable["data"];
					
					friendsInfo[i].avatarURL = Utilities.LoadString(dataTable["url"], string.Empty);

					Utilities.DebugLog("Index : " + i);
					Utilities.DebugLog("Friends ID : " + friendsInfo[i].id);
					Utilities.DebugLog("Friends Name : " + friendsInfo[i].name);
					Utilities.DebugLog("Friends URL : " + friendsInfo[i].avatarURL);
				}
			}
		}

		/// <summary>
		/// Live object that OnGetFriends replaces on every reply.
		/// </summary>
		public static FBFriendsInfo GetFBFriendsInfo()
		{
			return Instance().mFBFriendsInfo;
		}
		#endregion

		#region Inner Func

		private ListenPack createListenPack (OnCallback callback, CallbackType type)
		{
			return createListenPack (callback, type, null);
		}

		/// <summary>
		/// Registers a pack under (int)type when none is pending for that type, and returns it. If
		/// one is pending, it logs and returns a new pack that is not in the pool and keeps default
		/// fields, so the callback passed here is not kept.
		/// </summary>
		private ListenPack createListenPack (OnCallback callback, CallbackType type, object userData)
		{
			ListenPack pack = new ListenPack();
			if (GetListenPack(type) == null)
			{
				pack.packID = (int)type;
				pack.callback = callback;
				pack.userData = userData;

				if (Instance ().listenPackPool == null)
				{
					Instance ().listenPackPool = new Dictionary<int, ListenPack> ();
				}

				Instance ().listenPackPool.Add (pack.packID, pack);
			}
			else
			{
				Utilities.DebugLog("Listen Pack already existed");
			}

			return pack;
		}

		/// <summary>
		/// Returns the pending pack for the type, or null when the pool does not exist yet or holds
		/// none. The pack stays in the pool.
		/// </summary>
		private ListenPack GetListenPack(CallbackType type)
		{
			int packID = (int)type;

			if (Instance().listenPackPool == null || !Instance().listenPackPool.ContainsKey (packID))
			{
				return null;
			}


			return Instance().listenPackPool [packID];
		}
		
		/// <summary>
		/// Accepts a null pack, so handlers can report even when their pack is absent.
		/// </summary>
		private void CallAction(ListenPack pack, bool isSuccess, object userData)
		{
			if (pack != null)
			{
				pack.callAction (isSuccess, userData); 
			}
		}

		/// <summary>
		/// Reports a failed login. If the pack carries a saved FeedShare or AppRequest table, the
		/// pack is dropped and failure goes straight to that saved call's callback with its
		/// original userData. Otherwise the pack's own callback gets false with the userData given
		/// here.
		/// </summary>
		private void CallLoginFailure(ListenPack pack, object userData)
		{
			Hashtable tableUserData = (pack != null) ? pack.userData as Hashtable : null;
			string type = (tableUserData != null) ? Utilities.LoadString(tableUserData["type"], string.Empty) : string.Empty;
			if (type == "FeedShare" || type == "AppRequest")
			{
				pack.callNoAction ();
				object deferredData = tableUserData["userData"];
				Hashtable nested = deferredData as Hashtable;
				// Only a FeedShare table replayed by OnFBUserInfo holds the wasLoggedIn wrapper.
				// Example: a share that failed while logged out holds the caller's value directly
				// and passes it as is, while a replayed share passes the wrapper's inner userData.
				if (type == "FeedShare" && nested != null && nested.ContainsKey("wasLoggedIn"))
				{
					deferredData = nested["userData"];
				}
				OnCallback deferredCallback = tableUserData["callBack"] as OnCallback;
				if (deferredCallback != null)
				{
					deferredCallback (false, deferredData);
				}
			}
			else
			{
				CallAction(pack, false, userData);
			}
		}
			
		#endregion
	}
}
