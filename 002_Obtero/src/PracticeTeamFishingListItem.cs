/*
 * Draws one practice-list entry for team fishing, taking a FishingPracticeData from the list
 * parameter and laying out either the boss (raid) or normal look before passing the event id to
 * the base item. Init starts a repeating RefreshRemainTime, and Format cancels it. Each tick
 * updates the raid's remaining time in boss mode, or the rank-improvement banner and fever gauge
 * in normal mode. RefreshAssetBundleImages reloads the area image and banner.
 */
using Beltelio.Util;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using UnityEngine;

public class PracticeTeamFishingListItem : PracticeListEventAreaItem
{
    [SerializeField]
    private UISprite _background;

    [SerializeField]
    private UILabel _areaName;

    [SerializeField]
    private UISprite _areaImage;

    [SerializeField]
    private UISprite _mark;

    [SerializeField]
    private FishingFeverLevelGauge _feverGauge;

    [SerializeField]
    private GameObject _rankImprovementRoot;

    [SerializeField]
    private NumberImage _rankImprovementRemainTime;

    [SerializeField]
    private UISprite _rankImprovementBg;

    [SerializeField]
    private MiniGameHitPointMultiLayerGauge _nushiHitPointGauge;

    [SerializeField]
    private GameObject _nushiRemainTimeRoot;

    [SerializeField]
    private NumberImage _nushiRemainTime;

    FishingPracticeData _fishingPracticeData;

    /// <summary>
    /// Fetched from the practice state only while still null; once found it is kept for later
    /// ticks.
    /// </summary>
    TeamEventCheerDetailData _rankImprovementData;

    /// <summary>
    /// Boss mode needs both the data and its userFishingRaid; SetUp and RefreshAssetBundleImages
    /// branch on it.
    /// </summary>
    private bool isBoss
    {
        get
        {
            return (_fishingPracticeData != null && _fishingPracticeData.userFishingRaid != null);
        }
    }

    public override void Init()
    {
        base.Init();
        InvokeRepeating("RefreshRemainTime", 0.1f, 1f);
    }

    public override void Format()
    {
        base.Format();
        CancelInvoke("RefreshRemainTime");
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // A null or wrongly typed value logs an error and returns before SetEventId; the timer
        // then does nothing because the data is null.
        _fishingPracticeData = listItemParam.val as FishingPracticeData;
        if (_fishingPracticeData == null)
        {
            Debug.LogError("received parameter is not expected.");
            return;
        }

        // Both branches overwrite the -1.
        var eventId = -1;
        if (isBoss)
        {
            SetUpAsBossAppared();
            eventId = _fishingPracticeData.userFishingRaid.eventId;
        }
        else
        {
            SetUpAsNormal();
            eventId = _fishingPracticeData.teamEventFeverPoint.eventId;
        }

        SetEventId(eventId);
    }

    private void SetUpAsBossAppared()
    {
        _background.spriteName = @"list_base_nushi";
        _mark.spriteName = "list_boss_nushi_icon";
        SetAreaImage(true);
        _areaName.text = Localization.instance.Get("practice_list_team_fishing_boss_name");

        _nushiHitPointGauge.gameObject.SetActive(true);
        _nushiHitPointGauge.Setup(_fishingPracticeData.userFishingRaid.remainLife, _fishingPracticeData.userFishingRaid.maxLife, _fishingPracticeData.userFishingRaid.maxLife, 1);

        // The remaining-time text is not filled here; RefreshNushiRemainTime writes it on the
        // timer's first tick.
        _nushiRemainTimeRoot.gameObject.SetActive(true);
    }

    private void SetUpAsNormal()
    {
        _background.spriteName = @"list_base_normal_fishing";
        _mark.spriteName = "icon_event";
        SetAreaImage(false);
        _areaName.text = Localization.instance.Get("practice_list_team_fishing_name");

        // The fever gauge is not set up here; RefreshFeverLevelGauge turns it on at the first
        // timer tick.
        _nushiHitPointGauge.gameObject.SetActive(false);
        _nushiRemainTimeRoot.gameObject.SetActive(false);

    }

    public override void RefreshAssetBundleImages()
    {
        base.RefreshAssetBundleImages();

        SetAreaImage(isBoss);

        RefreshRankImprovement();
    }

    private void SetAreaImage(bool isBoss)
    {
        var assetInfo = AssetInfo.FromPracticeListThumbnail();
        var spriteName = SpriteNameUtil.GetFishingStageIconName(isBoss);
        _areaImage.Show(assetInfo.AssetBundleName, assetInfo.AssetName, spriteName);
    }

    /// <summary>
    /// Shows the banner only while the cheer data reports IsEnable, with its remaining time and an
    /// event-specific background; otherwise the banner root is hidden.
    /// </summary>
    private void RefreshRankImprovement()
    {
        if (_rankImprovementData == null)
        {
            var practiceState = PracticeServiceGenerated.New().GetState();
            _rankImprovementData = practiceState.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.RankImprovement, false);
        }
        if (_rankImprovementData != null && _rankImprovementData.IsEnable())
        {
            _rankImprovementRoot.SetActive(true);
            _rankImprovementRemainTime.SetNumberFormat(_rankImprovementData.GetRemainTimeText());

            var bookData = MasterDataManager.GetEventAssetBundleBook(_rankImprovementData.eventId, EventAssetBundleBookData.AssetBundleType.RankImprovement);
            var assetInfo = AssetInfo.GetRankImprovementAssetInfo(bookData);
            // The sprite loads asynchronously, so MakePixelPerfect waits for completion to size it
            // from the loaded image.
            _rankImprovementBg.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.rankImprovementPracticeList)
                .OnCompleted(operation =>
                {
                    _rankImprovementBg.MakePixelPerfect();
                });

        }
        else
        {
            _rankImprovementRoot.SetActive(false);
        }
    }

    private void RefreshFeverLevelGauge()
    {
        // Stays null once expiredAt has passed, so the gauge shows no time; e.g. 45 s left prints
        // "00:45".
        string remainText = null;

        if (_fishingPracticeData.teamEventFeverPoint.expiredAt >= DateTimeUtil.Now)
        {
            var remainTime = _fishingPracticeData.teamEventFeverPoint.expiredAt - DateTimeUtil.Now;
            remainText = new DateTime(0).Add(remainTime).ToString("mm:ss");
        }
        _feverGauge.gameObject.SetActive(true);
        _feverGauge.SetupWithRemainText(_fishingPracticeData.teamEventFeverPoint.percent, _fishingPracticeData.teamEventFeverPoint.level, remainText);
    }

    private void RefreshNushiRemainTime()
    {
        _nushiRemainTime.SetNumberFormat(_fishingPracticeData.userFishingRaid.GetRemainTimeText());
    }

    /// <summary>
    /// Every second: boss items refresh only the raid timer, while normal items refresh the banner
    /// and then the fever gauge.
    /// </summary>
    private void RefreshRemainTime()
    {
        if (_fishingPracticeData == null)
        {
            return;
        }

        if (_fishingPracticeData.userFishingRaid != null)
        {
            RefreshNushiRemainTime();
        }
        else
        {
            RefreshRankImprovement();
            RefreshFeverLevelGauge();
        }
    }
}
