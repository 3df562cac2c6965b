// Stand-in for the phone's Java side (a device that can't be had here): com.unity3d.player.UnityPlayer and its current activity, with the publisher's SDK calls the game makes on it.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace AndroidDevice
{
	/// <summary>com.unity3d.player.UnityPlayer</summary>
	public static class UnityPlayer
	{
		static readonly Activity activity = new Activity();

		public static Activity currentActivity
		{
			get { return activity; }
		}
	}

	/// <summary>
	/// The game's activity. Method names are the Java names the game calls.
	/// </summary>
	public class Activity
	{
		public int sdkLanguage;
		public string toolListPlayerId = string.Empty;
		public string toolListServerId = string.Empty;
		public bool gcmRegistered;
		public readonly List<string> eventLog = new List<string>();
		public readonly List<string> unlockedAchievements = new List<string>();

		static string Json(Dictionary<string, object> values)
		{
			return JsonConvert.SerializeObject(values);
		}

		static string Cancelled()
		{
			return Json(new Dictionary<string, object> { { "code", 0 }, { "info", "cancelled" } });
		}

		static void Log(string message)
		{
			Debug.Log("[device] " + message);
		}

		// android.content.Context

		public File getFilesDir()
		{
			return new File(Application.persistentDataPath);
		}

		public PackageManager getPackageManager()
		{
			return new PackageManager();
		}

		/// <summary>
		/// Only a view intent with data does anything, by opening its URL; every other intent is
		/// only logged. Android would start the matching activity for any intent.
		/// </summary>
		public void startActivity(object intent)
		{
			var i = intent as Intent;
			if (i != null && i.action == Intent.ACTION_VIEW && i.data != null)
			{
				Application.OpenURL(i.data.ToString());
				return;
			}
			Log("startActivity " + intent);
		}

		// The publisher's SDK: sign-in and account

		/// <summary>Signs in with the local account and answers OnGalleTecAuth-style callbacks with it.</summary>
		public void nsNewClient_Auth(string gameObjectName, string method, string language)
		{
			Log("sign-in as " + Account.Uid + " (" + Account.Name + ")");
			Phone.Answer(gameObjectName, method, Json(new Dictionary<string, object>
			{
				{ "code", 1 },
				{ "uid", Account.Uid },
				{ "name", Account.Name },
				{ "photo", Account.Photo },
				{ "token", Account.NewToken() },
			}));
		}

		public void nsNewClient_RefreshToken()
		{
			Account.NewToken();
		}

		/// <summary>The local account is a guest account: it has no web login.</summary>
		public void nsNewClient_WebLogin(string gameObjectName, string method)
		{
			Phone.Answer(gameObjectName, method, Json(new Dictionary<string, object> { { "code", -11 }, { "info", "guest_account" } }));
		}

		/// <summary>Account switching and binding: the player closes the dialog.</summary>
		public void nsNewClient_switchAndBindAcc(string gameObjectName, string method)
		{
			Phone.Answer(gameObjectName, method, Cancelled());
		}

		public void nsNewClient_TransferAccount(string gameObjectName, string method, string playerId, string level)
		{
			Phone.Answer(gameObjectName, method, Cancelled());
		}

		/// <summary>The phone can't restart the app: it closes it.</summary>
		public void nsNewClient_RestartSelfApp()
		{
			Log("restart requested: the app is closed");
			Application.Quit();
		}

		// The publisher's SDK: dialogs the player closes without choosing

		public void nsNewClient_NewStarRating(string gameObjectName, string method, int screenOrientation, string serverId, string roleId)
		{
			Phone.Answer(gameObjectName, method, Json(new Dictionary<string, object> { { "code", 0 }, { "selection", -1 }, { "message", string.Empty } }));
		}

		public void nsNewClient_StarRating(string gameObjectName, string method, int screenOrientation, string serverId, string roleId, object data)
		{
			Phone.Answer(gameObjectName, method, Json(new Dictionary<string, object> { { "code", 0 }, { "info", 0 } }));
		}

		public void nsNewClient_VIPDialog(string gameObjectName, string method, int screenOrientation)
		{
			Phone.Answer(gameObjectName, method, Cancelled());
		}

		public void nsNewClient_StartSupportCenter(string serverId, string playerId)
		{
			Log("support center for player " + playerId + " on server " + serverId);
		}

		// The publisher's SDK: billing

		public void nsNewClient_BuyProduct(string gameObjectName, string method, string productId, string orderId, string serverId, string playerId, string publicKey)
		{
			Phone.Answer(gameObjectName, method, Billing.Purchase(productId, orderId));
		}

		public void PurchaseMyCard_SmallPay(string uid, string serverId, string gameObjectName, string method)
		{
			Phone.Answer(gameObjectName, method, Billing.Purchase("MyCard small payment", null));
		}

		public void PurchaseMyCard_SerialNumber(string uid, string serverId, string gameObjectName, string method)
		{
			Phone.Answer(gameObjectName, method, Billing.Purchase("MyCard serial number", null));
		}

		// The publisher's SDK: settings, logs and notifications

		public void nsNewClient_SetLanguage(int language)
		{
			sdkLanguage = language;
		}

		public void nsNewClient_SetToolListInfo(string playerId, string serverId)
		{
			toolListPlayerId = playerId;
			toolListServerId = serverId;
		}

		public void nsNewClient_RegisterGCM()
		{
			gcmRegistered = true;
		}

		public void nsNewClient_UnregisterGCM()
		{
			gcmRegistered = false;
		}

		public void nsNewClient_GalleTecEventLog(string eventType, string[] args)
		{
			string joined = args != null ? string.Join(",", args) : string.Empty;
			string line = joined.Length > 0 ? eventType + " " + joined : eventType;
			eventLog.Add(line);
			Log("event " + line);
		}

		public void nsNewClient_AchievementUnlock(string achievementId, int score)
		{
			unlockedAchievements.Add(achievementId);
			Log("achievement " + achievementId + (score >= 0 ? " score " + score : string.Empty));
		}

		public void nsNewClient_AddLocalNotification(string title, string message, int delaySecond)
		{
			Log("scheduled " + Phone.ScheduleNotification(delaySecond, title, message, null));
		}

		public void nsNewClient_ClearNotificationInfo()
		{
			Phone.Notifications.Clear();
		}

		public void nsNewClient_CopyTextToClipboard(string text)
		{
			Phone.Clipboard = text ?? string.Empty;
		}
	}

	/// <summary>java.io.File</summary>
	public class File
	{
		readonly string path;

		public File(string path)
		{
			this.path = path;
		}

		public string getCanonicalPath()
		{
			// Java's getCanonicalPath also resolves symbolic links, while GetFullPath here only
			// makes the path absolute.
			return System.IO.Path.GetFullPath(path);
		}

		public override string ToString()
		{
			return path;
		}
	}

	/// <summary>android.content.pm.PackageManager</summary>
	public class PackageManager
	{
		/// <summary>null when the package is not installed.</summary>
		public Intent getLaunchIntentForPackage(string packageName)
		{
			if (!Phone.IsInstalled(packageName))
			{
				return null;
			}
			// Android's launch intent also carries the launcher category and the component of the
			// main activity, but this one has only the action and the package.
			var intent = new Intent();
			intent.setAction(Intent.ACTION_MAIN);
			intent.package = packageName;
			return intent;
		}
	}
}
