/*
 * A list row for an external reward offer. It shows a banner sprite for its reward type, today's
 * remaining view count and a total, and plays a rewarded video when its button is tapped. SetUp
 * stores the type from the Param and fills the labels. OnTapDetail routes by type to the matching
 * Open method, which re-checks ExternalRewardManager before showing the video. A successful view
 * requests one reward from the server; the reply updates the user's remaining count and, once OK
 * is pressed, the row's label and mask.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// ExternalRewardのリストアイテム
/// </summary>
//UITableの子孫に指定
public class ExternalRewardListItem : ListItemBase
{
    /// <summary>
    /// None is the default value of _rewardType. With it, taps do nothing and the banner keeps the
    /// prefab's sprite.
    /// </summary>
    public enum RewardType
    {
        None,
        CAR, AppDriver
    }
    #region Params

    public class Param : ListItemParam
    {
        public RewardType rewardType;

        /// <summary>
        /// Passes null for both base arguments, so the row carries only the reward type.
        /// </summary>
        public Param(RewardType rewardType)
            : base(null, null)
        {
            this.rewardType = rewardType;
        }
    }

    #endregion

    #region UnityField

    [SerializeField]
    private UISprite _banner;

    [SerializeField]
    private Button _button;

    [SerializeField]
    private UILabel _countLabel;

    [SerializeField]
    private UILabel _totalLabel;

    [SerializeField]
    private GameObject _mask;

    #endregion

    #region Fields

    private RewardType _rewardType;

    #endregion

    
    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the banner's button opens the reward's wall
        WireTaps(new GameObject[] { _button.gameObject }, new string[] { "OnTapDetail" });
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // Other parameter types get only the base setup, and the labels and sprite stay as they
        // were.
        if (!(listItemParam is Param))
        {
            return;
        }

        var param = (Param)listItemParam;

        _rewardType = param.rewardType;

        CheckCount();

        // GetAdTotal and GetAdCount are read once here. Afterwards only the count label changes,
        // after a reward.
        _totalLabel.text = MyUserData.Instance.GetAdTotal.ToString();
        _mask.SetActive(false);

        switch (_rewardType)
        {
            case RewardType.CAR:
                _banner.spriteName = "banner_reward_2";
                break;
            case RewardType.AppDriver:
                _banner.spriteName = "banner_reward_2b";
                break;

                
        }
    }

    private void CheckCount()
    {
        _countLabel.text = MyUserData.Instance.GetAdCount.ToString();
    }

    private void OnTapDetail()
    {
        switch (_rewardType)
        {
            case RewardType.CAR:
                OpenCARWall();
                break;
            case RewardType.AppDriver:
                OpenAppDriverWall();
                break;
        }
    }

    private void OpenCARWall()
    {
        if (ExternalRewardManager.IsUserShownCAR())
        {
            GalleTec.Utilities.DebugLog("ExternalRewardListItem.OpenCARWall");
            GalleTec.ADAPI.ShowVideoAd("ca-app-pub-0000000000000000/0000000000", OnAdCallBack, GalleTec.ADAPI.CallbackType.ExternalRewardListItem);
        }

    }

    private void OpenAppDriverWall()
    {
        if (ExternalRewardManager.IsUserShownAppDriver())
        {
            GalleTec.Utilities.DebugLog("ExternalRewardListItem.OpenAppDriverWall");
            GalleTec.ADAPI.ShowVideoAd("ca-app-pub-0000000000000000/0000000000", OnAdCallBack, GalleTec.ADAPI.CallbackType.ExternalRewardListItem);
        }

    }

    private void OnAdCallBack(bool isSuccess, object userdata)
    {
        if (isSuccess)
        {
            GalleTec.Utilities.DebugLog("Show AdVideo Success");
            // Success requests one reward from the server; failure opens the reward-failure
            // dialog.
            AdServiceGenerated.New().SendReward(1, OnSuccessSendReward,
                meta =>
                {
                    DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_fail_message"));
                });
        }
        else
        {
            string error = GalleTec.ADAPI.GetVideoAdRewardInfo().error;

            // Both branches only log. "Ad Close" marks an ad the user closed.
            if (error == "Ad Close")
            {
                //ADの機能でボタンでClose
                GalleTec.Utilities.DebugLog("Close Ad By MySelf");
                
            }
            else
            {
                GalleTec.Utilities.DebugLog("Show AdVideo failed");
            }
        }
    }

    private void OnSuccessSendReward(string message, int todayRemainingTimes)
    {
        //ミニアド成功
        MyUserData.Instance.GetAdCount = todayRemainingTimes;

        string windowMessage = string.Empty;

        // For example, 2 remaining appends the formatted count line. 0 appends the shop-close
        // message, not the window-close message that CoinGoldShortageWindow uses.
        if (todayRemainingTimes > 0)
        {
            windowMessage = message + "\n" + string.Format(Localization.instance.Get("ad_reward_message"), todayRemainingTimes.ToString());

        }
        else
        {
            windowMessage = message + "\n" + Localization.instance.Get("ad_shop_close_message");
        }

        DialogWindow.Open(
            Localization.instance.Get("ad_reward_title"),
            windowMessage,
            new Button.ButtonParams(
                buttonSpriteName: Button.CommonButtonSpriteName.Ok,
                onClicked: () =>
                {
                    // Updated only when OK is tapped. At 0 the mask covers the row.
                    _countLabel.text = todayRemainingTimes.ToString();
                    if (todayRemainingTimes == 0)
                    {
                        _mask.SetActive(true);
                    }
                }));
    }

}
