/*
 * Shows a popup that plays a player's rank-up animation and then may lead to a rating prompt with
 * a reward. Open packs the before and after players, the close callback and an optional UI
 * position into a Param and adds the window as a scene. InitWithParam keeps that Param, places the
 * UI and dresses a pooled avatar, and StartPopUp hands both players to the rank-up controller.
 * When the animation completes, the close button is enabled. If the stored prompt status is below
 * 2, an ad count request then runs through OnSuccessCheckCount and CheckRankRating to a rating
 * call, whose callback may request a reward. Format invokes onClose, drops the Param and returns
 * the avatar to the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero;
using Obtero.Logic;
using Obtero.Service;
using Obtero.Models.Data;

public class PlayerRankupPopupWindow : WindowSceneRoot
{
    public delegate void CloseDelegate();

    /// <summary>
    /// SceneManager passes this back as a plain object to InitWithParam; a null uiPosition keeps
    /// the prefab's own position.
    /// </summary>
    private class Param
    {
        public PlayerLargeData beforePlayer = null;
        public PlayerLargeData afterPlayer = null;
        public CloseDelegate onClose = null;
        public Vector3?  uiPosition = null;
    }

    [SerializeField]
    PracticeRankupController _rankupController;

    [SerializeField]
    PlayerAvatarAnimation _playerAvatarPrefab;

    [SerializeField]
    Transform _uiRoot;

    private int ratingCount;
    PlayerAvatarAnimation _playerAvatar;
    /// <summary>
    /// This flag is set when the rank-up animation ends, and the close button is ignored until
    /// then.
    /// </summary>
    bool isComplete = false;
    Param _param;

    /// <summary>
    /// A static entry point: the window is created by SceneManager, and this Param reaches it
    /// through InitWithParam.
    /// </summary>
    static public void Open(PlayerLargeData beforePlayer, PlayerLargeData afterPlayer, CloseDelegate onClose, Vector3? _uiPosition = null)
    {
        Param param = new Param();
        param.beforePlayer = beforePlayer;
        param.afterPlayer = afterPlayer;
        param.onClose = onClose;
        param.uiPosition = _uiPosition;
        Beltelio.Singleton<SceneManager>.Instance.AddScene<PlayerRankupPopupWindow>(null, param);
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the close button
        WireTaps("OnCloseButtonClick");
    }

    public override void InitWithParam(object sceneParam)
    {
        // The cast assumes the parameter was built by Open; any other object type throws here.
        _param = (Param)sceneParam;

        if (_param.uiPosition != null)
        {
            _uiRoot.localPosition = (Vector3)(_param.uiPosition);
        }

        SetupAvatar();

        base.InitWithParam(sceneParam);
    }

    private void SetupAvatar()
    {
        // The avatar pool is created on first use with one instance and is shared from then on.
        if (!Beltelio.Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
        {
            Beltelio.Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerAvatarPrefab, 1);
        }

        // Format sets the avatar to null, so each new window takes a fresh instance from the pool.
        if (_playerAvatar == null)
        {
            _playerAvatar = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        // The avatar is dressed from the before-player's data in the Normal costume; with no
        // before-player it is left as pooled.
        if (_param.beforePlayer != null)
        {
            PlayerAvatarAnimationData.CostumeType costume = PlayerAvatarAnimationData.CostumeType.Normal;
            _playerAvatar.SetUp(PlayerAvatarAnimationData.Create(_param.beforePlayer, costume));
        }
    }



    protected override void StartPopUp()
    {
        base.StartPopUp();

        // Without both players the controller is never set up, OnRankupCompleted never runs, and
        // the close button stays disabled.
        if ((_param == null) || (_param.beforePlayer == null) || (_param.afterPlayer == null)) { Debug.LogError("_param is null"); return; }
        _rankupController.Setup(_param.beforePlayer, _param.afterPlayer, _playerAvatar);
        _rankupController.Play(OnRankupCompleted, _param.beforePlayer.rank, _param.afterPlayer.rank);
    }

    void OnRankupCompleted()
    {
        // The flag is set before the parameter check, so closing works even if the parameters are
        // missing.
        isComplete = true;
        if ((_param == null) || (_param.beforePlayer == null) || (_param.afterPlayer == null)) { Debug.LogError("_param is null"); return ; }

        //ns_rating_five=0 未認証　=1 ランク5未満認証済　=2 ランク5以上認証済
        int ratingPromptStatus = StickyPlayerPrefs.GetInt("ns_rating_five", 0);
        // A status of 2 skips any further prompt; 0 or 1 goes on to the ad count request for id 8.
        if (ratingPromptStatus < 2)
        {
			AdServiceGenerated.New()
				.AdCount(8,
      				OnSuccessCheckCount,
			        failMeta => {
                        DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_count_error"));
                    });
        }
    }
    
    void OnCloseButtonClick()
    {
        // Taps that come before the rank-up animation completes do nothing.
        if (isComplete)
        {
            Close();
        }
    }
    
    public override void Format()
    {
        // onClose runs before _param is cleared; any reply arriving later sees null and returns
        // early.
        if ((_param != null) && (_param.onClose != null)) { _param.onClose(); }
        _param = null;

        if(_playerAvatar != null)
        {
            Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatar);
        }
        _playerAvatar = null;

        base.Format();
    }

    /// <summary>
    /// If the players list has more than one entry and any player other than the before-player
    /// already has a rank of at least checkRank, the status is simply advanced with no prompt: 1
    /// for checkRank 5, 2 otherwise. For example, checkRank 10 with another player at rank 12
    /// stores 2. Otherwise, unless isAppleGuard is set, a rating request is sent and the same
    /// status is stored. When isAppleGuard is set, the status is left unchanged.
    /// </summary>
    void CheckRankRating(List<PlayerLargeData> players, int checkRank)
    {
        if (players.Count > 1)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].rank >= checkRank &&
                    ((int)players[i].id) != _param.beforePlayer.id)
                {
                    if (checkRank == 5)
                    {
                        StickyPlayerPrefs.SetInt("ns_rating_five", 1);
                    }
                    else
                    {
                        StickyPlayerPrefs.SetInt("ns_rating_five", 2);
                    }
                    return;
                }
            }
        }


        if (!ApplicationLogic.Instance.isAppleGuard)
        {
            string uid = GalleTec.API.GetUserInfo().uid.ToString();
            // The user id is split on '_' and only its last segment is sent; an id with no '_' is
            // sent whole.
            string[] strArray = uid.Split("_"[0]);

            GalleTec.API.NewStarRating((int)1, "0", strArray[strArray.Length - 1], OnNewRatingCallback);

            if (checkRank == 5)
            {
                StickyPlayerPrefs.SetInt("ns_rating_five", 1);
            }
            else
            {
                StickyPlayerPrefs.SetInt("ns_rating_five", 2);
            }
        }
    }

    /// <summary>
    /// Only a successful call with a status of 1 changes state, setting RatingEventLog to 1 once;
    /// every other outcome only logs.
    /// </summary>
    private void OnRatingCallback(bool isSuccess, object userData)
    {
        if (isSuccess == true)
        {
            GalleTec.API.StarRatingInfo ratingInfo = GalleTec.API.GetStarRatingInfo();
            GalleTec.Utilities.DebugLog("StarRating status :" + ratingInfo.status);

            // 0:認証しない
            // 1:認証した
            if (ratingInfo.status == 1)
            {
                GalleTec.Utilities.DebugLog("StarRating success");

                if (StickyPlayerPrefs.GetInt("RatingEventLog", 0) == 0)
                {
                    StickyPlayerPrefs.SetInt("RatingEventLog", 1);
                }
            }
            else
            {
                GalleTec.Utilities.DebugLog("StarRating fail");
            }
        }
        else
        {
            GalleTec.Utilities.DebugLog("StarRating fail");
        }
    }

    /// <summary>
    /// NP新評価コールバック
    /// </summary>
    private void OnNewRatingCallback(bool isSuccess, object userData)
    {
        // A status of 1 requests the reward for id 8 and shows its message on success. A status of
        // -1 shows a failure tip. Any other status does nothing, and a failed call only logs.
        if (isSuccess == true)
        {
            GalleTec.API.NewStarRatingInfo ratingInfo = GalleTec.API.GetNewStarRatingInfo();
            GalleTec.Utilities.DebugLog("Status :" + ratingInfo.status + ", Selection :" + ratingInfo.selection + ", Message :" + ratingInfo.message);

            if (ratingInfo.status == 1)
            {
				AdServiceGenerated.New()
					.SendReward(8,
	          			OnSuccessSendReward,
				        failMeta => {
						DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_fail_message"));
					});
            }
            else if (ratingInfo.status == -1)
            {
                DialogWindow.Open(Localization.instance.Get("tip_title"), Localization.instance.Get("star_rating_fail"));
            }
        }
        else
        {
            GalleTec.Utilities.DebugLog("New StarRating fail");
        }
    }

    /// <summary>
    /// 広告視聴報酬を獲得したさいのコールバック
    /// </summary>
    void OnSuccessSendReward(string message, int todayRemainingTimes)
    {
        // Shows the reward message as a dialog; the remaining count is not used.
        DialogWindow.Open(Localization.instance.Get("tip_title"), message);
    }
    /// <summary>
    /// Branches on the before rank. Below 5, it prompts at threshold 5 if the after rank reached 5.
    /// From 5 to 9, it stores status 1 and prompts at threshold 10 if the after rank reached 10.
    /// From 10 up, it stores 2. With no remaining count it stores 2. For example, a before rank of
    /// 4, an after rank of 6 and 3 remaining call CheckRankRating with 5.
    /// </summary>
    void OnSuccessCheckCount(int todayTotalTimes, int todayRemainingTimes)
    {
        // The window closed while the count was on its way: Format has cleared _param.
        if (_param == null) { return; }
         if (todayRemainingTimes > 0)
        {
            // 1度もランクレビューを表示したことがない
            if (_param.beforePlayer.rank < 5)
            {
                // ランク5以上になっていたらレビューを表示する
                if (_param.afterPlayer.rank >= 5)
                {
                    CheckRankRating(MyUserData.Instance.players, 5);
                }
            }
            // すでにランク5以上確認済みでランク10未満確認済み
            else if (_param.beforePlayer.rank >= 5 && _param.beforePlayer.rank < 10)
            {
                // フラグを確実に立てるため念のためこちらでも立てる
                StickyPlayerPrefs.SetInt("ns_rating_five", 1);

                // ランク10以上になっていたらレビューを表示する
                if (_param.afterPlayer.rank >= 10)
                {
                    CheckRankRating(MyUserData.Instance.players, 10);
                }
            }
            // ランク5以上かつランク10以上なのでスルー
            else
            {
                StickyPlayerPrefs.SetInt("ns_rating_five", 2);
            }
        }
        // 本日分のリワードを受け取ったことがある
        else
        {
            StickyPlayerPrefs.SetInt("ns_rating_five", 2);
        }
    }
}
