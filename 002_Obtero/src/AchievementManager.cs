/*
 * Wraps Google Play Games sign-in and achievement unlocking behind a singleton. Init activates the
 * Play Games platform and must run before Authenticate, SignOut or ShowAchievementsUI use it. A
 * PlayerPrefs flag records whether the last sign-in succeeded. Sign-out, a failed attempt and an
 * unauthorized achievements screen each clear it. CheckRankAchievement works out a rank from the
 * stored players and unlocks, through GalleTec.API, each rank threshold that rank reaches.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using GalleTec;
using UnityEngine;
using Beltelio;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AchievementManager : Singleton<AchievementManager>
{
	/// <summary>
	/// Maps a minimum rank to the achievement ID unlocked once that rank is reached. It is filled
	/// once, in the constructor.
	/// </summary>
	readonly Dictionary<int, string> _rankAchievementIds = new Dictionary<int, string>();
    
    public AchievementManager()
    {
        _rankAchievementIds.Add(5, "YOUR_ACHIEVEMENT_ID_LEVEL_5");
        _rankAchievementIds.Add(10, "YOUR_ACHIEVEMENT_ID_LEVEL_10");
        _rankAchievementIds.Add(20, "YOUR_ACHIEVEMENT_ID_LEVEL_20");
        _rankAchievementIds.Add(30, "YOUR_ACHIEVEMENT_ID_LEVEL_30");
        _rankAchievementIds.Add(40, "YOUR_ACHIEVEMENT_ID_LEVEL_40");
        _rankAchievementIds.Add(50, "YOUR_ACHIEVEMENT_ID_LEVEL_50");
    }

    public bool canAuthenticateAutomatically
    {
        get
        {
            // PlayerPrefs.GetInt yields 0 for a missing key, so the flag reads false until a
            // sign-in has succeeded.
            return (PlayerPrefs.GetInt("kwt_google_plus_auto_authentication") != 0);
        }
        private set
        {
            // Writes and saves only on a real change, so setting the same value again causes no
            // PlayerPrefs write.
            if (value != canAuthenticateAutomatically)
            {
                int intValue = value ? 1 : 0;
                PlayerPrefs.SetInt("kwt_google_plus_auto_authentication", intValue);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// PlayGamesPlatform.Activate makes Play Games the active Social platform, which SignOut's cast
    /// of Social.Active relies on.
    /// </summary>
    public override void Init()
    {
        PlayGamesPlatform.Activate();
    }
    
    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }
    
    public delegate void OnAuthenticateComplete(bool success);
    
    public void Authenticate(OnAuthenticateComplete callback)
    {
        // Cleared before the attempt so the flag ends up true only when the callback reports
        // success. The callback is invoked without a null check, so it must be non-null.
        canAuthenticateAutomatically = false;

        LoadingManager.Instance.DisplayLoading();
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Google+ authentication succeeded: " + success);
            LoadingManager.Instance.HideLoading();
            canAuthenticateAutomatically = success;
            callback.Invoke(success);
        });
    }

    public void SignOut()
    {
        canAuthenticateAutomatically = false;
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
    
    public delegate void OnCloseAchivementUi(UIStatus uiStatus);
    
    public void ShowAchievementsUI(OnCloseAchivementUi onClose)
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI((status) =>
        {
            // Turns off automatic sign-in when the achievements screen reports NotAuthorized.
            // onClose is optional and is skipped when null.
            if (status == UIStatus.NotAuthorized)
            {
                canAuthenticateAutomatically = false;
            }
            if (onClose != null)
            {
                onClose.Invoke(status);
            }
        });
    }
    
    /// <summary>
    /// With no player, uses the highest rank among MyUserData's players. Example: ranks 12, 8 and
    /// 21 give 21, which unlocks the 5, 10 and 20 thresholds. With a player, uses that player's
    /// rank but returns before unlocking if any other player has an equal or higher rank. Example:
    /// a player at 12 with another player at 12 unlocks nothing.
    /// </summary>
    public void CheckRankAchievement(PlayerNormalData player = null)
    {
        // Nothing is unlocked while GalleTec reports an empty avatar URL.
        if (GalleTec.API.GetUserInfo().avatarURL == string.Empty)
        {
            Debug.Log("Achivement requires Google+ authentication");
            return;
        }

        var highestRank = 0;
        
        if (player != null)
        {
            highestRank = player.rank;
        }
        
        foreach(PlayerLargeData _player in MyUserData.Instance.players)
        {
            if (highestRank <= _player.rank)
            {
                if (player == null)
                {
                    highestRank = _player.rank;
                }
                else if (player.id != _player.id)
                {
                    return;
                }
            }
        }
        
		// Every threshold at or below highestRank is unlocked on each call, including ones
		// unlocked earlier.
		foreach(var rankAchievement in _rankAchievementIds)
		{
			if (highestRank >= rankAchievement.Key)
			{
				UnlockAchievement(rankAchievement.Value);
			}
		}
    }
    
    void UnlockAchievement(string achievementId)
    {
        GalleTec.API.AchievementUnlock(achievementId, -1);
    }
}
