using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalleTec
{
	/// <summary>
	/// GalleTec API
	/// </summary>
	public class API : MonoBehaviour 
	{
		public delegate void OnCallback(bool isSuccess, object userData);
		public static float WWW_TIME_OUT = 10;
		public delegate void OnApiCallback(string userData);
		private const string GAME_OBJECT_NAME = "_GalleTecRuntime";
		
		public static bool IsIAPInitialized = false;
		public static API _instance;
		private Dictionary<int, ListenPack> listenPackPool;
				
		/// <summary>
		///	Initialize GalleTec API, set debug mode true/false to enable/disable Debug Log
		/// </summary>
		public static void Init(bool isDebug)
		{
			Utilities.IsDebug = isDebug;
			_instance = Instance();
		}
		
		/// <summary>
		///	Singleton
		/// </summary>
		public static API Instance()
		{
			if(_instance == null)
			{
				GameObject apiObject = new GameObject(GAME_OBJECT_NAME);
				_instance = apiObject.AddComponent<API>();
				DontDestroyOnLoad(apiObject);
				Utilities.DebugLog("GalleTec API Initialized");
			}
			return _instance;
		}
		
		/// <summary>
		///	Access API constructor
		/// </summary>
		public API()
		{

		}
		
		///////////////////// iOS Message /////////////////////

		/// <summary>
		///	Register iOS Switch Callback,  
		/// 	if user has switch account, this call back will be called when the game is foreground instead of restarting
		/// </summary>
		public static void RegisteriOSSwitchCallback(OnCallback callBack, object userData = null)
		{
			Instance().createListenPack(callBack, CallbackType.RegisterCallback, userData);
			switch(Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.registerSwitchAccListener(Instance().gameObject.name, "OniOSSwitchCallback");				
#endif					
				break;
				default:	
					Utilities.DebugLog("RegisteriOSwitchCallBack only works on iOS mobile devices");
				break;
			}
			
		}
		
		private void  OniOSSwitchCallback(string arg)
		{
			Utilities.DebugLog(arg);
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			ListenPack pack = GetListenPack(CallbackType.RegisterCallback);
			object userData = pack != null ? pack.userData : null;
			
			if(code == 1)
			{
				Utilities.DebugLog("Account Switched");				
				CallAction(pack, true, userData);
			}
			else
			{
				Utilities.DebugLog("Should Never Happen");
				CallAction(pack, false, userData);
			}
		}
		
		////////////////////////////////////////////////////////
		
		
		
		/// <summary>
		///	Get Locale from device
		/// </summary>
		public static string GetLocale()
		{
			string language = "en-US";
			
			switch(Application.platform)	
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("java.util.Locale"))
                	{
                    	if(cls != null)
						{							
							using(AndroidJavaObject loc = cls.CallStatic<AndroidJavaObject>("getDefault"))
                            {
                                if(loc != null)
                                {
                                    //Get lanuage and country use to language 
									language = loc.Call<string>("getLanguage").ToLower() + "-" + loc.Call<string>("getCountry").ToUpper();
									Utilities.DebugLog("Android lang: " + language);
                                }
                                else
                                {
                                    Utilities.DebugLog("locale null");
                                }
                            }
						}
						else
						{
							Utilities.DebugLog("cls null");
						}
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					language = GalleTecIOSClient.getLocale();	
#endif					
				break;
				default:	
					Utilities.DebugLog("GetLocale only works on mobile devices");
					language = "zh-TW";
				break;
			}
			return language;
		}
		
		/// <summary>
		///	Show Galletec Auth Alert View
		///
		///	@parameter language :  zh-TW (Traditional Chinese) / zh-CN (Simplified Chinese) / en-US (English)
		/// </summary>
		public static void GalleTecAuth(string language, OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.Auth, userData);
			
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_Auth",
							GAME_OBJECT_NAME,
							"OnGalleTecAuth",
							language);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.auth(GAME_OBJECT_NAME, "OnGalleTecAuth", language);
#endif				
				break;
				default:	
					Utilities.DebugLog("GalletecAuth only works on mobile devices");
					Instance().CallAction(pack, false, userData);
				break;
			}		
		}

		private void OnGalleTecAuth(string arg)
		{
			Utilities.DebugLog("OnGalleTecAuth");
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			ListenPack pack = GetListenPack(CallbackType.Auth);
			object userData = pack != null ? pack.userData : null;
			
			if(code == 1)
			{
				mUserInfo.uid = Utilities.LoadString(jsonObj["uid"]);
				mUserInfo.name = Utilities.LoadString(jsonObj["name"]);
				mUserInfo.avatarURL = Utilities.LoadString(jsonObj["photo"]);
				mUserInfo.token = Utilities.LoadString(jsonObj["token"]);
				Utilities.DebugLog("Galletec Auth Success");	
				
				CallAction(pack, true, userData);
			}
			else
			{
				mUserInfo.error = code.ToString();
				Utilities.DebugLog("Galletec Auth Failed");		
				CallAction(pack, false, userData);
			}

		}
		
		private UserInfo mUserInfo = new UserInfo();
		/// <summary>
		///	The info on response of the function GalleTecAuth
		/// <summary>
		public class UserInfo
		{
			/// <summary>
			///	uid is unique in GalleTec system
			/// <summary>
			public string uid;
			
			/// <summary>
			///	name is communication name
			/// <summary>
			public string name;
			
			/// <summary>
			///	0: None, 1: Male, 2: Female
			/// <summary>
			public int gender;
			
			/// <summary>
			///	avatarURL is the url of user' photo source
			/// <summary>
			public string avatarURL;
			
			/// <summary>
			///	token is used to identify user's data, each time token will be different
			/// <summary>
			public string token;
			
			/// <summary>
			///	0: Internal, 2: Inernational
			/// <summary>
			public string country;
			
			/// <summary>
			///	error message
			/// <summary>
			public string error;
			
			public UserInfo()
			{
				uid = string.Empty;
				name = string.Empty;
				gender = 1;
				avatarURL = string.Empty;
				token = string.Empty;
				country = string.Empty;
				error = string.Empty;
			}			
		}
		
		/// <summary>
		///	Get Uer Info after Auth
		/// </summary>
		public static UserInfo GetUserInfo()
		{
			return Instance().mUserInfo;
		}
		
		/// <summary>
		///	Refresh Token once, after calling "GalleTecAuth"
		/// </summary>
		public static void RefreshToken()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_RefreshToken");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
				default:	
					Utilities.DebugLog("RegisterGCM only works on mobile devices");
				break;
			}
		}
		
		/// <summary>
		///	Show Galletec WebLogin Alert View
		/// </summary>
		public static void WebLogin(OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.WebLogin, userData);
			
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_WebLogin",
							GAME_OBJECT_NAME,
							"OnWebLogin");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.showWebLogin(GAME_OBJECT_NAME, "OnWebLogin");	
#endif				
				break;
				default:	
					Utilities.DebugLog("WebLogin only works on iOS mobile devices");
					Instance().CallAction(pack, false, userData);
				break;
			}		
			
		}
		private void OnWebLogin(string arg)
		{			
			Utilities.DebugLog("OnWebLogin");
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			ListenPack pack = GetListenPack(CallbackType.WebLogin);
			object userData = pack != null ? pack.userData : null;
			
			if(code == 1)
			{
				mWebLoginInfo = new WebLoginInfo();
				mWebLoginInfo.account = Utilities.LoadString(jsonObj["account"]);
				mWebLoginInfo.password = Utilities.LoadString(jsonObj["password"]);	
				CallAction(pack, true, userData);
			}
			else if(code == -11)
			{
				mWebLoginInfo = new WebLoginInfo();
				mWebLoginInfo.error = "guest_account";	
				CallAction(pack, false, userData);
			}
			else
			{
				mWebLoginInfo = new WebLoginInfo();
				mWebLoginInfo.error = Utilities.LoadString(jsonObj["info"]);		
				CallAction(pack, false, userData);
			}	
		}
		
		private WebLoginInfo mWebLoginInfo = new WebLoginInfo();
		/// <summary>
		///	The info on response of the function WebLogin
		/// <summary>
		public class WebLoginInfo
		{
			/// <summary>
			///	Account
			/// <summary>
			public string account;
			
			/// <summary>
			///	Password
			/// <summary>
			public string password;
			
			/// <summary>
			///	Error Message
			/// <summary>
			public string error;
			
			public WebLoginInfo()
			{
				account = string.Empty;
				password = string.Empty;
				error = string.Empty;
			}			
		}
		
		/// <summary>
		///	Get WebLoginInfo
		/// </summary>
		public static WebLoginInfo GetWebLoginInfo()
		{
			return Instance().mWebLoginInfo;
		}

		/// <summary>
		///	New StarRating New StarRating New StarRating New StarRating
		/// </summary>
        public static void NewStarRating(int screenOrientation, string serverID, string roleID, OnCallback callBack, object userData = null)
        {
            ListenPack pack = Instance().createListenPack(callBack, CallbackType.StarRating, userData);
										
	        switch (Application.platform)
	        {
		        case RuntimePlatform.Android:
			        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			        {
				        AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
                        acty.Call("nsNewClient_NewStarRating",
							GAME_OBJECT_NAME,
							"OnNewStarRating",
							screenOrientation,
							serverID,
							roleID);
			        }
			        break;
		        case RuntimePlatform.IPhonePlayer:
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.addStarRating(GAME_OBJECT_NAME, "OnNewStarRating",screenOrientation, serverID, roleID);
#endif			        
			        break;
		        default:
			        Utilities.DebugLog("StarRating only works on mobile devices");
			        Instance().CallAction(pack, false, userData);
			        break;
	        }                       		
        }

        private NewStarRatingInfo mNewStarRatingInfo = new NewStarRatingInfo();
		/// <summary>
		///	The info on response of the function StarRating
		/// <summary>
		public class NewStarRatingInfo
		{
			/// <summary>
			/// 0 = 取消, 1 = 成功
			/// <summary>
			public int status;
    		
			/// <summary>
			/// -1 = 還沒作選擇, 1 = 非常喜歡, 2 = 有點喜歡, 3 = 不喜歡
			/// <summary>            
			public int selection;
    		
			/// <summary>
			///	意見, 未選擇是為空值
			/// <summary>
			public string message;

			public NewStarRatingInfo()
			{
				status = -99;            
				selection = -1;
				message = string.Empty;
			}			
		}
		
		/// <summary>
		///	Get StarRatingInfo
		/// </summary>
		public static NewStarRatingInfo GetNewStarRatingInfo()
		{
			return Instance().mNewStarRatingInfo;
		}

        private void OnNewStarRating(string arg)
        {			
			Utilities.DebugLog(arg);
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			ListenPack pack = GetListenPack(CallbackType.StarRating);
			object userData = pack != null ? pack.userData : null;
			
			if(code != -999)
			{
                mNewStarRatingInfo = new NewStarRatingInfo();
                mNewStarRatingInfo.status = code;
                mNewStarRatingInfo.selection = Utilities.LoadInt(jsonObj["selection"]);
                mNewStarRatingInfo.message = Utilities.LoadString(jsonObj["message"]);		

				CallAction(pack, true, userData);
			}
			else
			{	
                CallAction(pack, false, userData);
			}
        }
		
		/// <summary>
		///	StarRating StarRating StarRating StarRating StarRating StarRating
		/// </summary>
		public static void StarRating(int screenOrientation, string serverID, string roleID, Dictionary<string, string> dataTable, OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.StarRating, userData);
										
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						
						AndroidJavaObject map = dicToMap(dataTable);
						
						acty.Call("nsNewClient_StarRating", 
							GAME_OBJECT_NAME,
							"OnStarRating",
							screenOrientation,
							serverID,
							roleID,							
							map);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
					Instance().CallAction(pack, false, userData);
				break;
				default:	
					Utilities.DebugLog("StarRating only works on mobile devices");
					Instance().CallAction(pack, false, userData);
				break;
			}
		}
		
		public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
		{
			if(dictionary == null) return null;
			AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
		    foreach(var key in dictionary.Keys)
			{
				map.Call<string>("put", key, dictionary[key]);
		    }
			return map;
		}
		
		private void OnStarRating(string arg)
		{			
			Utilities.DebugLog(arg);
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			ListenPack pack = GetListenPack(CallbackType.StarRating);
			object userData = pack != null ? pack.userData : null;
			
			if(code == 1)
			{
				mStarRatingInfo = new StarRatingInfo();
				mStarRatingInfo.status = Utilities.LoadInt(jsonObj["info"]);				
				CallAction(pack, true, userData);
			}
			else
			{
				mStarRatingInfo = new StarRatingInfo();
				mStarRatingInfo.status = Utilities.LoadInt(jsonObj["info"]);		
				mStarRatingInfo.error = mStarRatingInfo.status == 0 ? "Cancelled" : "Unknown Error";
                CallAction(pack, false, userData);
			}			
		}
		
		private StarRatingInfo mStarRatingInfo = new StarRatingInfo();
		/// <summary>
		///	The info on response of the function StarRating
		/// <summary>
		public class StarRatingInfo
		{
			/// <summary>
			///	0: Cancel, 1: Success
			/// <summary>
			public int status;
			
			/// <summary>
			///	error message
			/// <summary>
			public string error;
			
			public StarRatingInfo()
			{
				status = -99;				
				error = string.Empty;
			}			
		}
		
		/// <summary>
		///	Get StarRatingInfo
		/// </summary>
		public static StarRatingInfo GetStarRatingInfo()
		{
			return Instance().mStarRatingInfo;
		}
		
		/// <summary>
		///	Show Galletec AccountSwitchAndBind Alert View
		/// </summary>
		public static void AccountSwitchAndBind(OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.AccountSwitch, userData);
										
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_switchAndBindAcc", 
							GAME_OBJECT_NAME,
							"OnAccountSwitchAndBind");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					string country = Utilities.IS_TW ? "0" : "2";
					GalleTecIOSClient.switchAndBind(GAME_OBJECT_NAME, "OnAccountSwitchAndBind", country);	
#endif				
				break;
				default:	
					Utilities.DebugLog("AccountSwitchAndBind only works on mobile devices");
					Instance().CallAction(pack, false, userData);
				break;
			}		
		}
		
		private void OnAccountSwitchAndBind(string arg)
		{					
			Utilities.DebugLog(arg);
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			ListenPack pack = GetListenPack(CallbackType.AccountSwitch);
			object userData = pack != null ? pack.userData : null;
			
			if(code == 1)
			{
				mSwitchAndBindInfo = new SwitchAndBindInfo();
				mSwitchAndBindInfo.type = Utilities.LoadString(jsonObj["type"]);				
				CallAction(pack, true, userData);
			}
			else
			{
				mSwitchAndBindInfo = new SwitchAndBindInfo();
				mSwitchAndBindInfo.isCancelled = code == 0;		
				mSwitchAndBindInfo.error = Utilities.LoadString(jsonObj["info"]);		
                CallAction(pack, false, userData);
			}		
		}
		
		private SwitchAndBindInfo mSwitchAndBindInfo = new SwitchAndBindInfo();
		/// <summary>
		///	The info on response of the function AccountSwitchAndBind
		/// <summary>
		public class SwitchAndBindInfo
		{
			/// <summary>
			///	is player cancel the auth
			/// <summary>
			public bool isCancelled;
			
			/// <summary>
			///	successful account type : FACEBOOK / GOOGLE_PLUS
			/// <summary>
			public string type;
			
			/// <summary>
			///	error message
			/// <summary>
			public string error;
			
			public SwitchAndBindInfo()
			{
				isCancelled = false;
				type = string.Empty;
				error = string.Empty;
			}			
		}		
		
		/// <summary>
		///	Get SwitchAndBindInfo
		/// </summary>
		public static SwitchAndBindInfo GetSwitchAndBindInfo()
		{
			return Instance().mSwitchAndBindInfo;
		}
		
		/// <summary>
		///	Restart App
		/// </summary>
		public static void RestartApp()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_RestartSelfApp");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.restartApp();	
#endif				
				break;
				default:	
					Utilities.DebugLog("RestartApp only works on mobile devices");
				break;
			}		
		}		
		
		/// <summary>
		///	(Android Only) Register Google Cloud Messaging 
		/// 	It will pop-up a notification requiring player to input mobile number if the mobile network is lost for the device
		/// </summary>
		public static void RegisterGCM()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_RegisterGCM");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
				default:	
					Utilities.DebugLog("RegisterGCM only works on mobile devices");
				break;
			}
		}
		
		/// <summary>
		///	(Android Only) Un-Register Google Cloud Messaging 
		/// 	It will pop-up a notification requiring player to input mobile number if the mobile network is lost for the device
		/// </summary>
		public static void UnregisterGCM()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_UnregisterGCM");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
				default:	
					Utilities.DebugLog("RegisterGCM only works on mobile devices");
				break;
			}
		}

		/// <summary>
		///	Event log, "log in", "log out", "purchase" Must be trigger by these three types of event name
		/// </summary>
		public static void EventLog(string eventType, string[] args = null)
		{
			args = args != null ? args : new string[]{string.Empty};
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_GalleTecEventLog", eventType, args);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}
					
		}
		
		/// <summary>
		///	Achievement, only work on Android
		/// </summary>
		public static void AchievementUnlock(string achievementID, int score = -1)
		{
			if(achievementID == string.Empty) return;
		    switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_AchievementUnlock", achievementID, score);
                	}
				break;
				default:	
					Utilities.DebugLog("AchievementUnlock only works on Android");
				break;
			}					
		}

		/// <summary>
		///	Local Notification
		/// </summary>
		public static void RegisterLocalNotification(string title, string message, int delaySecond)
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_AddLocalNotification", title, message, delaySecond);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}					
		}
		
		/// <summary>
		///	Clear local notification
		/// </summary>
		public static void ClearLocalNotification()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_ClearNotificationInfo");
						Utilities.DebugLog("Notification Cleared");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}
		}
		
	 	/// <summary>
	 	/// Set SDK Language
	 	/// 	@param language code: 0 = traditional chinese, 1 = simplified chinese, 2 = english
	 	/// </summary>
		public static void SetSDKLanguage (int language)
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_SetLanguage", language);
						Utilities.DebugLog("Language Set");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}					
		}
		
		/// <summary>
		///	Start Support Center
		/// </summary>
		/// <param name="serverID">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="playerID">
		/// A <see cref="System.String"/>
		/// </param>
		public static void Support(string serverID, string playerID)
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_StartSupportCenter", serverID, playerID);
						Utilities.DebugLog("Support Opened");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}					
		}
		
		///////////////////////////////////////////////////////////////////
		/// <summary>
		/// iOS IAP Initialize
		/// </summary>
		public static void iOSIAPInit(string[] productIDs, OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.IAPInitialization, userData);
			
		    switch(Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.iAPInit(Instance().gameObject.name, "OniOSIAPInit", productIDs);
#endif					
				break;
				default:	
					Instance().CallAction(pack, false, userData);
					Utilities.DebugLog("Not on iOS");
				break;
			}
		}
		
		private void OniOSIAPInit(string arg)
		{				
			Utilities.DebugLog(arg);
			ListenPack pack = GetListenPack(CallbackType.IAPInitialization);
			object userData = pack != null ? pack.userData : null;
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
		    if(code == 1)
			{
				IsIAPInitialized = true;
				CallAction(pack, true, userData);
			}
			else
			{
				CallAction(pack, false, userData);
			}			
		}
		
		/// <summary>
		//	Purchase Product
		/// <summary>
		public static void Purchase(string productID, string orderID, string serverID, string playerID, string publicKey, OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.Purchase, userData);
			
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_BuyProduct",
							GAME_OBJECT_NAME,
							"OnPurchase",
							productID,
							orderID,
							serverID,
							playerID,
							publicKey);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					string country = Utilities.IS_TW ? "0" : "2";
					GalleTecIOSClient.purchaseProduct(GAME_OBJECT_NAME, "OnPurchase", productID, orderID, serverID, playerID, country);
#endif					
				break;
				default:	
					Instance().CallAction(pack, false, userData);
				break;
			}
		}
		
		private void OnPurchase(string arg)
		{			
			Utilities.DebugLog(arg);
			ListenPack pack = GetListenPack(CallbackType.Purchase);
			object userData = pack != null ? pack.userData : null;
			
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			mPurchaseInfo = new PurchaseInfo();
			if(code == 1)
			{
				mPurchaseInfo.tradeID = Utilities.LoadString(jsonObj["tradeid"]);
				mPurchaseInfo.orderID = Utilities.LoadString(jsonObj["orderid"]);
				Utilities.DebugLog("Purchase Success");							
				CallAction(pack, true, userData);
			}
			else
			{
				mPurchaseInfo.errorCode = code;
				mPurchaseInfo.error = Utilities.LoadString(jsonObj["info"]);
				CallAction(pack, false, userData);
				Utilities.DebugLog("Purchase Failed");
				Utilities.DebugLog("Error : "+ mPurchaseInfo.error);
			}			
		}				
		
		private PurchaseInfo mPurchaseInfo = new PurchaseInfo();
		/// <summary>
		///	The info on response of the function Purchase
		/// <summary>
		public class PurchaseInfo
		{
			/// <summary>
			///	tradeID already paid for the product
			/// <summary>
			public string tradeID;
			
			/// <summary>
			///	orderID already paid for the product
			/// <summary>
			public string orderID;
			
			/// <summary>
			///	error message
			/// <summary>
			public string error;
			
			/// <summary>
			///	error code
			/// <summary>
			public int errorCode;
			public PurchaseInfo()
			{
				tradeID = string.Empty;
				orderID = string.Empty;
				error = string.Empty;
				errorCode = -99;
			}			
		}
		
		/// <summary>
		///	Get PurchaseInfo
		/// </summary>
		public static PurchaseInfo GetPurchaseInfo()
		{
			return Instance().mPurchaseInfo;
		}
		
		/// <summary>
		///	Transfer Account
		/// </summary>
		public static void TransferAccount(string playerID, string level, OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.Transfer, userData);
			
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_TransferAccount",
							GAME_OBJECT_NAME,
							"OnTransferAccount",
							playerID,
							level);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.transferAccount(GAME_OBJECT_NAME, "OnTransferAccount", playerID, level);
#endif					
				break;
				default:	
					Instance().CallAction(pack, false, userData);
				break;
			}			
		}
		
		public static void CopyTextToClipboard(string text)
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_CopyTextToClipboard",
							text);
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
#if UNITY_IPHONE || UNITY_IOS
					GalleTecIOSClient.copyToClipboard(text);
#endif					
				break;
				default:	
				break;
			}
			
		}
		
		private void OnTransferAccount(string arg)
		{			
			Utilities.DebugLog(arg);
			ListenPack pack = GetListenPack(CallbackType.Transfer);
			object userData = pack != null ? pack.userData : null;
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			if(code == 1)
			{
				Utilities.DebugLog("Transfer Success");							
				CallAction(pack, true, userData);
			}
			else
			{
				CallAction(pack, false, userData);
				Utilities.DebugLog("Transfer Failed");
				Utilities.DebugLog("Error : "+ Utilities.LoadString(jsonObj["info"]));
			}			
		}
		
		
		
		/// <summary>
		///	Open To Store of current available store, the url depends on platform
		/// </summary>
		public static void OpenStore()
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					Application.OpenURL("market://details?id=com.quaralio.bbs.android");
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}					
		}
		
		/// <summary>
		///	Open To Store
		/// </summary>
		public static void OpenStore(string url)
		{
			Application.OpenURL(url);				
		}
		
		/// <summary>
		///	Set ToolList Info
		/// </summary>
		public static void SetToolListInfo(string playerID, string serverID)
		{
		    switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						acty.Call("nsNewClient_SetToolListInfo", playerID, serverID);						
						Utilities.DebugLog("ToolList Info Set");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
			}			
		}
		
		/// <summary>
		//	Open VIP Dialog
		/// <summary>
		public static void VIPDialog(int screenOrientation, OnCallback callBack, object userData = null)
		{
			ListenPack pack = Instance().createListenPack(callBack, CallbackType.VIPDialog, userData);
			
			switch(Application.platform)
			{
				case RuntimePlatform.Android:	
					using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                	{
                    	AndroidJavaObject acty = cls.GetStatic<AndroidJavaObject>("currentActivity");
						
						acty.Call("nsNewClient_VIPDialog",
							GAME_OBJECT_NAME,
							"OnVIPDialog",
							screenOrientation);
						Utilities.DebugLog("nsNewClient_VIPDialog Opened");
                	}
				break;
				case RuntimePlatform.IPhonePlayer:	
				break;
				default:	
					Utilities.DebugLog("VIPDialog Only works on Mobile devices");
					Instance().CallAction(pack, false, userData);
				break;
			}
		}
		
		private void OnVIPDialog(string arg)
		{			
			Utilities.DebugLog(arg);
			ListenPack pack = GetListenPack(CallbackType.VIPDialog);
			object userData = pack != null ? pack.userData : null;
			
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			int code = Utilities.LoadInt(jsonObj["code"]);
			mVipInfo = new VipInfo();
			mVipInfo.errorCode = code;
			if(code == 1)
			{
				Utilities.DebugLog("VIP Success");
				CallAction(pack, true, userData);				
			}
			else if (code != 10)
			{				
				CallAction(pack, false, userData);
				Utilities.DebugLog("VIP Failed");
				Utilities.DebugLog("Error : "+ Utilities.LoadString(jsonObj["info"]));
			}			
			
		}
		
		private VipInfo mVipInfo = new VipInfo();
		/// <summary>
		///	The info on response of the function VIPDialog
		/// <summary>
		public class VipInfo
		{
			/// <summary>
			///	error code
			/// <summary>
			public int errorCode;

			public VipInfo()
			{
				errorCode = -99; 
			}			
		}
		
		/// <summary>
		///	Get VipInfo
		/// </summary>
		public static VipInfo GetVipInfo()
		{
			return Instance().mVipInfo;
		}

		private void NsSDKCallBackReward(string arg)
		{
			Utilities.DebugLog(arg);
			Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode(arg);
			var code = Utilities.LoadInt(jsonObj["code"]);
			var info = Utilities.LoadString(jsonObj["info"]);
			var rewardId = Utilities.LoadInt(jsonObj["reward_id"]);
			if(code == 1) {		
				Utilities.DebugLog("Is Success");
				Obtero.Service.AdServiceGenerated.New().SendReward(rewardId, OnSuccessVipReward , (meta) => { 
			        DialogWindow.Open("發生例外" ,"獎勵無法發送", null, null);
			    });
			}else{
				Utilities.DebugLog("VIP_CODE :"+code);
			}

			
		}

		private void OnSuccessVipReward(string message, int todayRemainingTimes)
		{
			DialogWindow.Open("獲得獎勵" ,message, null, null);
			
		}		
		
		///////////////////////////////////////////////////////////////////
		
		
		/// <summary>
		///	Post API
		/// <param name="apiUrl">
		///	A <see cref="System.String"/>
		///	</param>
		///	<param name="apiForm">	
		///	A <see cref="Dictionary<string, string>"/>
		///	</param>
		/// <param name="callBack">	
		///	A <see cref="OnApiCallback"/>
		///	</param>
		public static void PostAPI(string apiUrl, Dictionary<string, string> apiForm, OnApiCallback callBack)
		{
			Instance().StartCoroutine(Instance().DoPostAPI(apiUrl, apiForm, callBack));
		}
		
		IEnumerator DoPostAPI(string apiUrl, Dictionary<string, string> apiForm, OnApiCallback callBack)
		{
			string apiResult = string.Empty;
			WWWForm form = new WWWForm();
			
			foreach(var kvp in apiForm)
			{			
				form.AddField(kvp.Key, kvp.Value);
			}
			
			WWW w = new WWW(apiUrl, form);
						
			float duration = 0;
			float progress = w.progress;
			while(!w.isDone && (WWW_TIME_OUT <= 0 || duration < WWW_TIME_OUT) && string.IsNullOrEmpty(w.error))					
			{		
				duration += Time.deltaTime;
				
				if(progress != w.progress)
				{
					duration = 0;
					progress = w.progress;
				}
				yield return 0;
			}
			
			string jsonInfo = string.Empty;
			int code = 0;

			if(WWW_TIME_OUT > 0 && duration >= WWW_TIME_OUT)
			{
				code = -99;
				jsonInfo = "Time Out~";
			}
			else if(string.IsNullOrEmpty(w.error))
			{		
				code = Utilities.GetResponseCode(w);
				if(w.isDone && code == 200)
				{
					code = 1;
					jsonInfo = w.text;
				}
				else
				{
					code = -99;
					jsonInfo = "Error";
				}
			}							
			
			string tempJson = MiniJSON.jsonEncode(new Hashtable
			{
				{"code", code},
				{"info", jsonInfo}
			});
			
			Utilities.DebugLog(tempJson);
			callBack(tempJson);
		}
		
		/// <summary>
		///	Get API
		/// <param name="apiUrl">
		///	A <see cref="System.String"/>
		///	</param>
		///	 
		/// <param name="callBack">	
		///	A <see cref="OnApiCallback"/>
		///	</param>
		public static void GetAPI(string apiUrl, OnApiCallback callBack)
		{
			Instance().StartCoroutine(Instance().DoGetAPI(apiUrl, callBack));
		}
		
		IEnumerator DoGetAPI(string apiUrl, OnApiCallback callBack)
		{
			string apiResult = string.Empty;
			
			WWW w = new WWW(apiUrl);			
			float duration = 0;
			float progress = w.progress;
			
			while(!w.isDone && (WWW_TIME_OUT <= 0 || duration < WWW_TIME_OUT) && string.IsNullOrEmpty(w.error))					
			{			
				duration += Time.deltaTime;
				
				if(progress != w.progress)
				{
					duration = 0;
					progress = w.progress;
				}
				yield return 0;
			}
			
			string jsonInfo = string.Empty;
			int code = 0;
			
			if(WWW_TIME_OUT > 0 && duration >= WWW_TIME_OUT)
			{
				code = -99;
				jsonInfo = "Time Out~";
			}
			else if(string.IsNullOrEmpty(w.error))
			{		
				if(w.isDone)
				{
					code = 1;
					jsonInfo = w.text;
				}
				else
				{
					code = -99;
					jsonInfo = "Error";
				}
			}							
			
			string tempJson = MiniJSON.jsonEncode(new Hashtable
			{
				{"code", code},
				{"info", jsonInfo}
			});
			
			Utilities.DebugLog(tempJson);
			callBack(tempJson);
		}
		
		////////////////////////////////////////
		// Listen Pack
		
		public enum CallbackType
		{
			Auth,
			Purchase,
			AccountSwitch,
			Transfer,
			IAPInitialization,
			WebLogin,
			StarRating,
			RegisterCallback,
			OneStoreCallBack,
			VIPDialog,
			UserInfo,
			ShowQRcode,
			SwitchLanguage = 99
		}
		
		private class ListenPack
		{
			public int packID;
			
			public OnCallback callback;
			
			public object userData;
			
			public ListenPack()
			{
			}
			public void callAction(bool isSuccess, object userData)
			{							
				if(Instance().listenPackPool != null) Instance().listenPackPool.Remove(packID);				
				if(callback != null) callback(isSuccess, userData);
			}
			
			public void callNoAction()
			{				
				if(Instance().listenPackPool != null) Instance().listenPackPool.Remove(packID);				
			}
		}
		
		private ListenPack createListenPack(OnCallback callback, CallbackType type)
		{
			return createListenPack(callback, type, null);		
		}

		private ListenPack createListenPack(OnCallback callback, CallbackType type, object userData)
		{
			ListenPack pack = new ListenPack();
			if(GetListenPack(type) == null)
			{
				pack.packID = (int)type;
				pack.callback = callback;
				pack.userData = userData; 	
				
				if(Instance().listenPackPool == null) Instance().listenPackPool = new Dictionary<int, ListenPack>();
				Instance().listenPackPool.Add(pack.packID, pack);
			}
			else
			{					
				Utilities.DebugLog("Listen Pack already existed");
			}
			return pack;
		}
		
		private ListenPack GetListenPack(CallbackType type)
		{
			int packID = (int)type;
			if(Instance().listenPackPool == null || !Instance().listenPackPool.ContainsKey(packID)) return null;
			return Instance().listenPackPool[packID];
		}
		
		private void CallAction(ListenPack pack, bool isSuccess, object userData)
		{
			if(pack != null)
			{
				pack.callAction(isSuccess, userData);
			}
		}
    }	
}
