/*
 * Fills one mission panel from a MissionInfoData: the title, the colour scheme, the expiry text, a
 * progress or plain condition display, the difficulty stars and the first reward item. SetUp
 * stores the data and its mission content, and the later calls work from that stored data.
 * UpdateDifficulty and UpdateItem run at the end of SetUp, and OnTapItem opens the reward's detail
 * window from the same data. StartSlideText plays the condition text only once SetUp has stored
 * the content. Init blanks the item labels and icon before any data is shown.
 */
using UnityEngine;

using Beltelio;

using Obtero;
using Obtero.Logic;
using Obtero.Common;
using Obtero.Models.Data;

public class MissionInformation : Beltelio.Scene.BaseScript {

    [SerializeField]
    private UISprite _background;

    [SerializeField]
    private UISprite _missionTypeLabel;

    [SerializeField]
    private UISlider _progressBar;
    [SerializeField]
    private NumberImage _progressMax;
    [SerializeField]
    private NumberImage _progressCurrent;

    [SerializeField]
    private UILabel _itemName;
    [SerializeField]
    private UILabel _descriptionLabel;
    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private UILabel _missionTitleLabel;
    [SerializeField]
    private UILabel _missionExpiredAtLabel;
    [SerializeField]
    private GameObject _missionExpiredSuffix;

    [SerializeField]
    private GameObject _typeProgress;
    [SerializeField]
    private GameObject _typeBool;

    [SerializeField]
    private UISprite[] _difficultyStars;
    [SerializeField]
    private SlideAnimatingText _conditionText;

    public override void Awake ()
    {
        base.Awake ();
        // as the scene file wired: the reward item
        WireTaps (new GameObject[] { _itemIcon.gameObject }, new string[] { "OnTapItem" });
    }

    /// <summary>
    /// Clears the reward name, the description and the icon, so a panel that gets no reward item in
    /// SetUp shows nothing there.
    /// </summary>
    public override void Init ()
    {
        base.Init ();

        _descriptionLabel.text = string.Empty;
        _itemName.text = string.Empty;

        _itemIcon.FormatData ();
    }

    /// <summary>
    /// Both fields are set only by SetUp; until then StartSlideText does nothing and OnTapItem
    /// would have no data to read.
    /// </summary>
    private MissionInfoData _missionInfoData;
    private MissionContentLargeData _missionContent;

    /// <summary>
    /// Order matters here: the content must be stored before the sprites are chosen, and
    /// UpdateDifficulty and UpdateItem must run last because they read the stored data.
    /// </summary>
    public void SetUp (MissionInfoData missionInfoData)
    {
        _missionInfoData = missionInfoData;
        _missionContent = _missionInfoData.mission.missionContent;

        _missionTitleLabel.text = _missionInfoData.explanation;
        _conditionText.Reset ();

        // With bulk completion enabled, cumulative missions get the blue board and the others the
        // green one. With it disabled, the board is brown and the type label is hidden.
        if (ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Bulk_Mission_Complete))
        {
            if (MasterDataManager.IsCumulateMission (_missionContent.id))
            {
                _background.spriteName = "board_bg_blue";
                _missionTypeLabel.spriteName = "challenge_type_blue";
            }
            else
            {

                _background.spriteName = "board_bg_green";
                _missionTypeLabel.spriteName = "challenge_type_green";
            }
        }
        else
        {
            _background.spriteName = "board_bg_brown";
            _missionTypeLabel.gameObject.SetActive (false);
        }

        // A progress with an expiry shows the remaining time followed by the suffix object; a
        // progress without one shows the localized no-expiry text and hides the suffix.
        if (_missionInfoData.userMissionProgress.expiredAt.HasValue)
        {
            _missionExpiredAtLabel.text = Beltelio.Util.DateTimeUtil.RemainingTime(_missionInfoData.userMissionProgress.expiredAt.Value);
            _missionExpiredSuffix.SetActive (true);
        }
        else
        {
            _missionExpiredAtLabel.text = Localization.instance.Get ("mission_has_no_expiry_date");
            _missionExpiredSuffix.SetActive (false);
        }


        // Every condition type except 1 shows the numeric progress panel; type 1 shows the plain
        // panel with no numbers.
        if (_missionContent.conditionType != 1)
        {
            _typeProgress.SetActive (true);
            _typeBool.SetActive (false);

            _progressMax.number = _missionInfoData.mission.threshold;

            // The shown count is capped at the threshold. For example, a value of 7 with a
            // threshold of 5 shows 5 over 5, and a value of 3 shows 3 over 5 with the bar at 0.6.
            var tempMissionValue = _missionInfoData.userMissionProgress.missionValue > _missionInfoData.mission.threshold ?
                _missionInfoData.mission.threshold : _missionInfoData.userMissionProgress.missionValue;
            _progressCurrent.number = tempMissionValue;

            _progressBar.value = _missionInfoData.userMissionProgress.missionValue / (float)_missionInfoData.mission.threshold;
        }
        else
        {
            _typeProgress.SetActive (false);
            _typeBool.SetActive (true);
        }


        UpdateDifficulty ();
        UpdateItem ();
    }

    /// <summary>
    /// Lights as many stars as the difficulty and greys the rest. For example, difficulty 3 on five
    /// stars gives three white stars and two gray ones.
    /// </summary>
    private void UpdateDifficulty ()
    {
        for (var i = 0; i < _difficultyStars.Length; i++)
        {
            if (i < _missionInfoData.mission.difficulty)
            {
                _difficultyStars[i].color = Color.white;
            }
            else
            {
                _difficultyStars[i].color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Only the first award item is shown. When there is none, the icon and labels are left as they
    /// were.
    /// </summary>
    private void UpdateItem ()
    {
        var reward = _missionInfoData.GetFirstAwardItem ();
        if (reward != null)
        {
            _itemIcon.SetData (reward);
            _itemName.text = reward.GetProductName ();
            var productBase = reward.GetItemBase ();
            // Prefers the short explanation and falls back to the full one when it is null or
            // empty. Without an item base the description is empty.
            _descriptionLabel.text = productBase != null ?
                !string.IsNullOrEmpty (productBase.shortExplanation) ? productBase.shortExplanation : productBase.explanation
                : string.Empty;
        }
    }

    /// <summary>
    /// Looks the reward up again from the stored data and ignores the tap when the mission has no
    /// award item.
    /// </summary>
    private void OnTapItem ()
    {
        var reward = _missionInfoData.GetFirstAwardItem ();
        if (reward == null)
        {
            return;
        }

        ProductProcess.OpenProductDetailWindow (reward);
    }

    public void StartSlideText ()
    {
        if (_missionContent != null)
        {
            _conditionText.Play ();
        }
    }
}
