/*
 * Shows the detail screen for a team fishing practice event, in boss form when the practice state
 * holds a userFishingRaid and in normal fever form otherwise. Init resets the navigation fields,
 * starts a repeating RefreshRemainTime timer and fills the view from the shared practice state
 * through SetData. The start button checks for expiry and then asks FishingLogic to enter, which
 * leads either to FishingScene or to OnStartFailure. Every route back goes through
 * BackToPracticeList, which stores the target area type and next scene before removing the scene.
 * OnFadeOutComplete then reads those fields to add PracticeListScene.
 */
using Beltelio.Util;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PracticeTeamFishingDetailScene : CanFadeSceneRoot
{
    /// <summary>
    /// Where to go once the fade-out ends; OnFadeOutComplete switches on it.
    /// </summary>
    private enum NextScene
    {
        None,
        PracticeList,
    }

    /// <summary>
    /// Error ids, compared with error.id, that OnStartFailure answers with its own dialog and a
    /// return to the list; any other id goes to SystemMessageManager.HandleError.
    /// </summary>
    private static readonly HashSet<int> _handlingDataErrors = new HashSet<int>()
    {
        28001,
        38001,
        39001,
        39002,
    };

    [SerializeField]
    private UISprite _areaImage;

    [SerializeField]
    private UILabel _areaName;

    [SerializeField]
    private Fukidashi _kantokuFukidashi;

    [SerializeField]
    private GameObject _remainTimeRoot;

    [SerializeField]
    private NumberImage _remainTime;

    [SerializeField]
    private MiniGameHitPointMultiLayerGauge _hitPointGauge;

    [SerializeField]
    private FishingFeverLevelGauge _fishingFeverLevelGauge;

    [SerializeField]
    private FixedImageNumber _teamRanking;

    [SerializeField]
    private FixedImageNumber _userRanking;

    [SerializeField]
    private NumberImage _teamSize;

    [SerializeField]
    private NumberImage _userSize;

    [SerializeField]
    private NumberImage _amuletAmount;

    [SerializeField]
    private NumberImage _cheerCardAmount;

    [SerializeField]
    private GameObject _startButton;

    [SerializeField]
    private MiniGameGameItemEffect _bonusItemEnabledRoot;

    [SerializeField]
    private GameObject _bonusItemDisabledRoot;

    /// <summary>
    /// Reset to None in Init and set only by BackToPracticeList.
    /// </summary>
    private NextScene _nextScene;

    /// <summary>
    /// Area type handed to PracticeListScene; Special by default, Normal after an EventOutOfDate
    /// error.
    /// </summary>
    private AreaLargeData.AreaType _areaType;

    /// <summary>
    /// Looked up in StartScene and cleared in Format, so BackToPracticeList depends on StartScene
    /// having run first.
    /// </summary>
    private PracticeSelectScene _practiceSelectScene;

    /// <summary>
    /// Cached by SetData; RefreshRemainTime returns early while it is null.
    /// </summary>
    private FishingPracticeData _fishingPracticeData;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // as the scene file wired
        UIButtonMessage start = _startButton.AddComponent<UIButtonMessage>(); start.target = gameObject; start.functionName = "OnStartButtonClick";
        base.Awake();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Practice;
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override void Init()
    {
        _nextScene = NextScene.None;
        _areaType = AreaLargeData.AreaType.Special;

        base.Init();

        // The first tick comes 0.1 s later and then one follows each second until Format cancels
        // it by the same method name.
        InvokeRepeating("RefreshRemainTime", 0.1f, 1f);

        SetData();
    }

    /// <summary>
    /// Reads the practice service state once and fills every widget from it; the raid check picks
    /// boss or normal texts, gauge and event id.
    /// </summary>
    private void SetData()
    {
        var state = PracticeServiceGenerated.New().GetState();
        _fishingPracticeData = state.fishingPracticeData;

        if (_fishingPracticeData.userFishingRaid != null)
        {
            // The eventId stored on the shared state is read back below and by OnStartButtonClick
            // through .Value, so each branch must set it.
            state.eventId = _fishingPracticeData.userFishingRaid.eventId;
            SetAreaImage(true);
            _areaName.text = Localization.instance.Get("practice_list_team_fishing_boss_detail");

            _remainTimeRoot.SetActive(true);
            _remainTime.SetNumberFormat(_fishingPracticeData.userFishingRaid.GetRemainTimeText());

            _hitPointGauge.gameObject.SetActive(true);
            _hitPointGauge.Setup(_fishingPracticeData.userFishingRaid.remainLife, _fishingPracticeData.userFishingRaid.maxLife, _fishingPracticeData.userFishingRaid.maxLife, 1);
        }
        else
        {
            state.eventId = _fishingPracticeData.teamEventFeverPoint.eventId;
            SetAreaImage(false);
            _areaName.text = Localization.instance.Get("practice_list_team_fishing_detail");
        }

        // A rank of 0 counts as unranked, so the widgets show dashes. Otherwise the point uses the
        // "F" format, e.g. 12.5 prints as 12.50 under a culture with two decimal digits.
        if (_fishingPracticeData.eventTeamDailyRanking != null && _fishingPracticeData.eventTeamDailyRanking.rank != 0)
        {
            _teamRanking.Set(_fishingPracticeData.eventTeamDailyRanking.rank);
            _teamSize.SetNumberFormat(_fishingPracticeData.eventTeamDailyRanking.point.ToString("F"));

        }
        else
        {
            _teamRanking.SetSpecifiedToAll("dash");
            _teamSize.SetNumberFormat("------");

        }

        if (_fishingPracticeData.eventUserDailyRanking != null && _fishingPracticeData.eventUserDailyRanking.rank != 0)
        {
            _userRanking.Set(_fishingPracticeData.eventUserDailyRanking.rank);
            _userSize.SetNumberFormat(_fishingPracticeData.eventUserDailyRanking.point.ToString("F"));
        }
        else
        {
            _userRanking.SetSpecifiedToAll("dash");
            _userSize.SetNumberFormat("------");
        }

        _amuletAmount.SetNumber(state.GetChanceAmuletAmount());
        _cheerCardAmount.SetNumber(state.GetTeamEventCheerAmount());

        // Only bestGameItemData and ratio are used below; they decide which bonus-item panel is
        // shown.
        MyUserData.Instance.GetBestGameItemAndRatio(state.eventId.Value, MinigameType.None, out GameItemData bestGameItemData, out var eventGameItemData, out var ratio);

        // 釣り場に出てくるアイテムは全て時間限定アイテム想定なので、EnableItemかをチェックする必要がない（Miniと異なる）
        if (bestGameItemData != null)
        {
            _bonusItemEnabledRoot.gameObject.SetActive(true);
            _bonusItemDisabledRoot.gameObject.SetActive(false);

            _bonusItemEnabledRoot.Setup(ratio, bestGameItemData);
        }
        else
        {
            _bonusItemEnabledRoot.gameObject.SetActive(false);
            _bonusItemDisabledRoot.gameObject.SetActive(true);
        }

        // With a fade-in the start button stays hidden until OnFadeInComplete shows it, so it
        // can't be pressed mid-fade.
        if (_isUseFadeIn)
        {
            _startButton.gameObject.SetActive(false);
            _fadeObject.Prewarm();
        }
    }

    private void SetAreaImage(bool isBoss)
    {
        var assetInfo = AssetInfo.FromPracticeListThumbnail();
        var spriteName = SpriteNameUtil.GetFishingStageIconName(isBoss);
        _areaImage.Show(assetInfo.AssetBundleName, assetInfo.AssetName, spriteName);
    }

    private void OnStartButtonClick()
    {
        var state = PracticeServiceGenerated.New().GetState();

        // When CheckExpired returns true the click ends here; its callback sends the user to the
        // list with Normal on EventOutOfDate, or with Special for any other result.
        var isExpired = FishingLogic.CheckExpired(state.fishingPracticeData, (meta) =>
        {
            if (meta.error != null && meta.error.errorId == ErrorData.ErrorId.EventOutOfDate)
            {
                BackToPracticeList(AreaLargeData.AreaType.Normal);
                return;
            }
            BackToPracticeList(AreaLargeData.AreaType.Special);
        });
        if (isExpired)
        {
            return;
        }

        // Success runs GoToFishingScene and failure runs OnStartFailure with the response
        // metadata.
        FishingLogic.Enter(state.eventId.Value, MyUserData.Instance.practicePlayer, () => GoToFishingScene(), OnStartFailure);
    }

    private void GoToFishingScene()
    {
        var scene = SceneManager.Instance.GetActiveScene<CommonScene>();
        // The scene change happens inside the CommonScene transition callback.
        scene.StartTransition(() =>
        {
            SceneManager.Instance.ChangeScene<FishingScene>();
        });
    }

    private void OnStartFailure(Metadata meta)
    {
        var error = meta.error;
        // Only ids in _handlingDataErrors get the dialog. EventOutOfDate picks Normal and any
        // other listed error picks Special. The dialog's close callback then returns to the list
        // with that area type.
        if (error != null && _handlingDataErrors.Contains(error.id))
        {
            switch (error.errorId)
            {
                case ErrorData.ErrorId.EventOutOfDate:
                    _areaType = AreaLargeData.AreaType.Normal;
                    break;
                default:
                    _areaType = AreaLargeData.AreaType.Special;
                    break;
            }
            SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("error_title"), meta.message,
                                                     SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
                                                     SystemMessageManager.DialogButtonType.None, null, SeId.Button, () => BackToPracticeList(_areaType));
        }
        else
        {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }

    public void OnBackButtonClick()
    {
        BackToPracticeList(AreaLargeData.AreaType.Special);
    }

    /// <summary>
    /// The fields must be set before Remove, because with _isUseFadeOut on, OnFadeOutComplete reads
    /// _nextScene and _areaType. It also unhooks the back handler that StartScene registered.
    /// </summary>
    private void BackToPracticeList(AreaLargeData.AreaType areaType)
    {
        _areaType = areaType;
        _nextScene = NextScene.PracticeList;
        _practiceSelectScene.SetBackButtonEvent(null);
        _isUseFadeOut = true;

        _practiceSelectScene.ChangeCutieAvatar();
        Remove(false);
    }

    protected override void OnFadeInComplete()
    {
        // Clears the bubble first, then types the boss or normal description at 0.02 s per step.
        _kantokuFukidashi.text = string.Empty;
        var fukidashiStr = _fishingPracticeData.userFishingRaid != null ? Localization.instance.Get("practice_list_team_fishing_boss_description") : Localization.instance.Get("practice_list_team_fishing_description");
        _kantokuFukidashi.Play(fukidashiStr, string.Empty, 0.02f, false, Fukidashi.FukidashiColor.Brown);

        _startButton.gameObject.SetActive(true);

        base.OnFadeInComplete();
    }

    protected override void OnFadeOutComplete()
    {
        // Only PracticeList adds a scene, a reset list showing _areaType; None just finishes the
        // fade.
        switch (_nextScene)
        {
            case NextScene.PracticeList:
                var param = new PracticeListScene.SceneParam();
                param.isResetList = true;
                param.areaType = _areaType;
                SceneManager.Instance.AddScene<PracticeListScene>(null, param, false);
                break;

            default:
                break;
        }
        base.OnFadeOutComplete();
    }

    public override void StartScene()
    {
        _practiceSelectScene = SceneManager.Instance.GetScene<PracticeSelectScene>();
        _practiceSelectScene.SetBackButtonEvent(OnBackButtonClick);

        base.StartScene();
    }

    public override void Format()
    {
        // Undoes StartScene and Init: drops the select scene and stops the timer.
        _practiceSelectScene = null;

        CancelInvoke("RefreshRemainTime");

        base.Format();
    }

    /// <summary>
    /// Runs about once a second. In boss mode it rewrites the raid's remaining time; otherwise it
    /// redraws the fever gauge from teamEventFeverPoint.
    /// </summary>
    private void RefreshRemainTime()
    {
        if(_fishingPracticeData == null)
        {
            return;
        }

        if (_fishingPracticeData.userFishingRaid != null)
        {
            _remainTime.SetNumberFormat(_fishingPracticeData.userFishingRaid.GetRemainTimeText());
        }
        else if(_fishingPracticeData.userFishingRaid == null && _fishingPracticeData.teamEventFeverPoint != null)
        {
            string remainText = null;
            // Once expired, remainText stays null and the gauge is shown with no remaining-time text. The
            // fever gauge first appears on the first tick, not in SetData.
            if (_fishingPracticeData.teamEventFeverPoint.expiredAt >= DateTimeUtil.Now)
            {
                var remainTime = _fishingPracticeData.teamEventFeverPoint.expiredAt - DateTimeUtil.Now;
                // Turns the span into a clock string, e.g. 90 s left gives a 00:01:30 span, shown
                // as "01:30".
                remainText = new DateTime(0).Add(remainTime).ToString("mm:ss");
            }
            _fishingFeverLevelGauge.gameObject.SetActive(true);
            _fishingFeverLevelGauge.SetupWithRemainText(_fishingPracticeData.teamEventFeverPoint.percent, _fishingPracticeData.teamEventFeverPoint.level, remainText);
        }
    }

}
