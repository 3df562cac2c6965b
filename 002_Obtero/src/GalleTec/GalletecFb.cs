using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;
using Obtero.Models.State;

/// <summary>
/// Facebook sharing (five-star draws, game reports) and friend invites for the GalleTec release,
/// through GalleTec.FBAPI. Each share kind may be shared a limited number of times a day.
/// </summary>
public class GalletecFb : Beltelio.Singleton<GalletecFb>
{
	public enum EShareKind
	{
		none,
		DrawFiveStar,
		RequestFriend,
		// R1..R4 are the game reports of game index 1..4 and must stay consecutive.
		R1,
		R2,
		R3,
		R4,
	}

	const int SharesPerDay = 1;
	const string ShareCountKeyFormat = "kwt_fb_share_count_{0}";

	static readonly int[] inviteRange = { 1, 5, 10 };

	/// <summary>Draws of this grade or higher can be shared.</summary>
	public int ShareDrawStar
	{
		get { return 5; }
	}

	/// <summary>Invite counts that earn a reward, lowest first.</summary>
	public int[] Invite_Range
	{
		get { return inviteRange; }
	}

	/// <summary>Takes the invite count as {0}.</summary>
	public string Invite_Num_Message
	{
		get { return "已邀請 {0} 位好友"; }
	}

	public string NoticeMessage
	{
		get { return string.Format("邀請Facebook好友一起遊玩！累積邀請人數達到{0}人時可獲得獎勵。", string.Join("、", Array.ConvertAll(inviteRange, n => n.ToString()))); }
	}

	/// <summary>Time of day after which a game's report can be shared; Zero means no such time.</summary>
	public TimeSpan ShareReportOpenTime
	{
		get { return TimeSpan.Zero; }
	}

	/// <summary>Set while a Facebook login started from My Page is pending, so a resume goes to GalletecFBScene.</summary>
	public bool ISFblogin { get; set; }

	readonly Dictionary<EShareKind, Button> _buttons = new Dictionary<EShareKind, Button>();
	readonly Dictionary<EShareKind, GalleTec.FBAPI.FeedContent> _contents = new Dictionary<EShareKind, GalleTec.FBAPI.FeedContent>();
	EShareKind _reportKind = EShareKind.none;
	GameState.GameDetailData _gameData;

	/// <summary>
	/// Made once at start: creates the instance and initialises the Facebook SDK.
	/// </summary>
	public static void Create()
	{
		if (Instance != null)
		{
			GalleTec.FBAPI.Init();
		}
	}

	/// <summary>
	/// Prepares the message shared for the kind.
	/// </summary>
	public void ShareInit(EShareKind kind)
	{
		var content = new GalleTec.FBAPI.FeedContent();
		content.link = new Uri(Obtero.Config.SITE_URL);
		if (kind == EShareKind.DrawFiveStar)
		{
			content.linkName = "抽到★" + ShareDrawStar + "球員了！";
		}
		else if (kind >= EShareKind.R1)
		{
			content.linkName = "比賽戰報";
			_reportKind = kind;
		}
		_contents[kind] = content;
	}

	public string GetRemainText(EShareKind kind)
	{
		return string.Format("分享（今日剩餘{0}次）", GetRemainCount(kind));
	}

	/// <summary>
	/// Keeps the button for the kind and enables it when sharing is allowed and shares remain today.
	/// </summary>
	public void SetShareButton(EShareKind kind, bool enable, Button button)
	{
		_buttons[kind] = button;
		if (button != null)
		{
			button.IsEnabled = enable && (kind == EShareKind.RequestFriend || GetRemainCount(kind) > 0);
		}
	}

	public Button GetButton(EShareKind kind)
	{
		Button button;
		_buttons.TryGetValue(kind, out button);
		return button;
	}

	public void OnShareFiveStarButtonClick(EShareKind kind, int grade, string name)
	{
		if (grade < ShareDrawStar)
		{
			return;
		}
		GalleTec.FBAPI.FeedContent content = GetContent(kind);
		content.linkDescription = string.Format("我抽到了★{0}「{1}」！", grade, name);
		Share(kind, content);
	}

	public void SetGameData(GameState.GameDetailData detail)
	{
		_gameData = detail;
	}

	public void OnShareReportButtonClick()
	{
		if (_reportKind == EShareKind.none)
		{
			return;
		}
		GalleTec.FBAPI.FeedContent content = GetContent(_reportKind);
		if (_gameData != null && _gameData.data != null)
		{
			content.linkDescription = string.Format("第{0}場比賽戰報", _gameData.data.gameIndex);
		}
		Share(_reportKind, content);
	}

	/// <summary>
	/// From My Page: logs in to Facebook, then opens the invite screen.
	/// </summary>
	public void OnFbLogin()
	{
		if (GalleTec.FBAPI.GetFBLoginInfo().isLoggedIn)
		{
			SceneManager.Instance.ChangeScene<GalletecFBScene>();
			return;
		}
		ISFblogin = true;
		GalleTec.FBAPI.Login((bool isSuccess, object userData) => {
			// The resume from the Facebook app may already have opened the invite screen, which
			// clears ISFblogin.
			bool isWaiting = ISFblogin;
			ISFblogin = false;
			if (isSuccess && isWaiting)
			{
				SceneManager.Instance.ChangeScene<GalletecFBScene>();
			}
		});
	}

	public void OnFbLogOut()
	{
		ISFblogin = false;
		GalleTec.FBAPI.Logout(null);
	}

	/// <summary>
	/// Sends a friend invite; the request carries the app id that the invite screen's query looks for.
	/// </summary>
	public void onFbRequestClick()
	{
		var content = new GalleTec.FBAPI.FBAppRequestContent();
		content.title = "邀請好友";
		content.message = "一起來玩吧！";
		content.data = GalleTec.CONST.APP_ID;
		GalleTec.FBAPI.AppRequest(content, (bool isSuccess, object userData) => {
			if (isSuccess)
			{
				DialogWindow.Open(Localization.instance.Get("FB_RequestFriend"), "邀請已送出。");
			}
		});
	}

	GalleTec.FBAPI.FeedContent GetContent(EShareKind kind)
	{
		GalleTec.FBAPI.FeedContent content;
		if (!_contents.TryGetValue(kind, out content))
		{
			ShareInit(kind);
			content = _contents[kind];
		}
		return content;
	}

	void Share(EShareKind kind, GalleTec.FBAPI.FeedContent content)
	{
		if (GetRemainCount(kind) <= 0)
		{
			return;
		}
		GalleTec.FBAPI.FeedShare(content, (bool isSuccess, object userData) => {
			if (isSuccess)
			{
				AddShareCount(kind);
				Button button = GetButton(kind);
				if (button != null)
				{
					button.IsEnabled = GetRemainCount(kind) > 0;
				}
			}
		});
	}

	int GetRemainCount(EShareKind kind)
	{
		return Math.Max(0, SharesPerDay - GetShareCountToday(kind));
	}

	// Stored as "yyyyMMdd:count"; a count from another day is 0.
	int GetShareCountToday(EShareKind kind)
	{
		string stored = PlayerPrefs.GetString(string.Format(ShareCountKeyFormat, kind), string.Empty);
		string[] parts = stored.Split(':');
		int count;
		if (parts.Length == 2 && parts[0] == Today() && int.TryParse(parts[1], out count))
		{
			return count;
		}
		return 0;
	}

	void AddShareCount(EShareKind kind)
	{
		PlayerPrefs.SetString(string.Format(ShareCountKeyFormat, kind), Today() + ":" + (GetShareCountToday(kind) + 1));
		PlayerPrefs.Save();
	}

	static string Today()
	{
		return DateTimeUtil.Now.ToString("yyyyMMdd");
	}
}
