// Stand-in for the Google Play Games plugin (a sign-in service that can't be had here): the player is never signed in to Play Games.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		PlayGamesPlatform()
		{
		}

		/// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void SignOut()
		{
		}

		/// <summary>The achievements screen can't open without a signed-in player: answers NotAuthorized on a later frame.</summary>
		public void ShowAchievementsUI(Action<UIStatus> callback)
		{
			if (callback != null)
			{
				AndroidDevice.Phone.Later(() => callback(UIStatus.NotAuthorized));
			}
		}
	}

	/// <summary>The player, never signed in: Authenticate answers false on a later frame.</summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
			{
				AndroidDevice.Phone.Later(() => callback(false));
			}
		}

		public string userName
		{
			get { return string.Empty; }
		}

		public string id
		{
			get { return string.Empty; }
		}

		public class PlayerStats
		{
		}
	}

	public interface IPlayGamesClient
	{
	}

	public class TokenClient
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum UIStatus
	{
		Valid,
		NotAuthorized,
		UserClosedUI,
	}

	public enum CommonStatusCodes
	{
		Success,
		SignInRequired,
	}

	public class PlayGamesClientConfiguration
	{
	}

	/// <summary>A client that is never signed in.</summary>
	public class DummyClient : IPlayGamesClient
	{
	}
}

namespace GooglePlayGames.Native
{
	/// <summary>A client that is never signed in.</summary>
	public class NativeClient : IPlayGamesClient
	{
		public NativeClient(PlayGamesClientConfiguration configuration, GooglePlayGames.Android.AndroidClient clientImpl)
		{
		}
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace GooglePlayGames.Android
{
	public class AndroidClient
	{
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static bool DebugLogEnabled = false;

		public static void d(string msg)
		{
			if (DebugLogEnabled)
			{
				UnityEngine.Debug.Log("[Play Games] " + msg);
			}
		}
	}
}
