using UnityEngine;
using Beltelio;
using Obtero.Logic;
using Obtero.Models.Data;

public class LobiCommunity
{
	// For Android
	private const string kLobiUrlScheme = "lobi://";
	private const string kLobiPackageName = "com.beltelio.nakamap";
	private const string kLobiCommunityAppUrlBase = "lobi://public_groups_tree?category={0}"; // 「{0}」にはカテゴリIDが入る
	private const string kLobiCommunityPageUrlBase = "https://web.lobi.co/game/koshien_pocket";
	private const string kLobiCommunityAppGroupUrlBase = "lobi://group/"; // group/{groupUid}
	private static string appCategoryId {
		get { 
			// 地域対戦中はワールドデータからもとめる。
			if(ApplicationLogic.IsEnableWorld()) {
				WorldData worldData = MyUserData.Instance.currentWorld;
				if( worldData != null && ! string.IsNullOrEmpty( worldData.lobiCommunityId ) ) {
					return worldData.lobiCommunityId;
				}
			}
			return _preference.lobiCommunityId;
		}
	}
	private static string lobiCommunityAppUrl { get { return string.Format(kLobiCommunityAppUrlBase, appCategoryId); } }
	private static string lobiCommunityPageUrl {
		get {
			// 地域対戦中はワールドデータからもとめる。
			if( ApplicationLogic.IsEnableWorld() ) {
				WorldData worldData = MyUserData.Instance.currentWorld;
				if( worldData != null && ! string.IsNullOrEmpty( worldData.lobiCommunityPageUrl ) ) {
					return worldData.lobiCommunityPageUrl;
				}
			}
			return kLobiCommunityPageUrlBase;
		}
	}
	private static string GetLobiCommunityAppUrlGroupUid(string groupUid) { return kLobiCommunityAppGroupUrlBase + groupUid; }

	private static string GetLobiCommunityPageUrlGroupUid(string groupUid) { return lobiCommunityPageUrl + "/group/"  + groupUid; }

	private static BuildPreference _preference = new BuildPreference();
	
	public static void Open(string groupUid)
	{
		if (LobiCommunityAvailable())
		{
#if UNITY_ANDROID
			OpenAndroidGroup(groupUid);
#elif UNITY_IOS
			// 未対応
#endif
		}
		else
		{
			Application.OpenURL(GetLobiCommunityPageUrlGroupUid(groupUid));
		}
	}
	
	public static void Open()
	{
		if (LobiCommunityAvailable())
		{
#if UNITY_ANDROID
			OpenAndroid();
#elif UNITY_IOS
			// 未対応
#endif
		}
		else
		{
			Application.OpenURL(lobiCommunityPageUrl);
		}
	}
	
	public static bool LobiCommunityAvailable()
	{
#if UNITY_ANDROID
		return AndroidFunctionWrapper.applicationInstalled(kLobiPackageName);
#else
		return false;
#endif
	}
	
#if UNITY_ANDROID
	
	private static void OpenAndroidGroup(string groupUid)
	{
		OpenAndroid(GetLobiCommunityPageUrlGroupUid(groupUid), GetLobiCommunityAppUrlGroupUid(groupUid));
	}
	
	private static void OpenAndroid()
	{
		OpenAndroid(lobiCommunityPageUrl, lobiCommunityAppUrl);
	}
	
	private static void OpenAndroid(string communityPageUrl, string communityAppUrl)
	{
		using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var ret = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var packageManager = ret.Call<AndroidJavaObject>("getPackageManager"))
		{
			AndroidJavaObject launchIntent = null;
			try 
			{
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", kLobiPackageName);
			} 
			catch 
			{
			}
			
			if (launchIntent == null) 
			{
				Application.OpenURL(communityPageUrl);
				return;
			}
			
			launchIntent.Dispose();
			
			using(var intentObject = new AndroidJavaObject("android.content.Intent"))
			using(var uriClass = new AndroidJavaClass("android.net.Uri"))
			{
				intentObject.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
				intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", communityAppUrl));
				ret.Call("startActivity", intentObject);
			}
		}
	}
	
#endif
}
