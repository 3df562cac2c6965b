/*
 * Shows the dungeon training area as a list entry and keeps its countdowns current. SetUp reads
 * the dungeon practice data from the practice state and stores it in _dungeonPracticeData. It then
 * fills the area image, name, max floor and teammate count, and runs one refresh. Init starts a
 * refresh every second and Format stops it, so the timers run only between those two calls. Each
 * refresh updates the event end countdown, shows either the BP gauge or the fever countdown, and
 * shows either the max floor or the hero time cheer.
 */
using System;
using UnityEngine;

/// <summary>
/// 修練場ダンジョンアイテム.
/// </summary>
public class PracticeDungeonListItem : PracticeListEventAreaItem
{
    [SerializeField] private UILabel _areaName;             // エリア名.
    [SerializeField] private UISprite _areaImage;           // エリア画像.
    [SerializeField] private UILabel _eventRemainTime;      // 残り時間.
    [SerializeField] private GameObject _playingTeammateRoot;   // プレイング中の仲間数.
    [SerializeField] private NumberImage _playingTeammateNum;   // プレイング中の仲間数.
    [SerializeField] private GameObject _maxFloorRoot;      // マアックス到達フロア.
    [SerializeField] private NumberImage _maxFloor;         // マアックス到達フロア.
    [SerializeField] private GameObject _heroTimeRoot;      // 応援: 英雄の時.
    [SerializeField] private UISprite _heroTimeBackground;  // 応援: 英雄の時.
    [SerializeField] private NumberImage _remainHeroTime;   // 応援: 英雄の時.
    [SerializeField] private GameObject _bpBreakGaugeRoot;  // BP効率UPゲージルート.
    [SerializeField] private UISlider _bpBreakGauge;        // BP効率UPゲージ.
    [SerializeField] private GameObject _bpBreakRemainRoot; // フィーバー中の残り時間ルート.
    [SerializeField] private NumberImage _bpBreakRemainTime;// フィーバー中の残り時間.

    /// <summary>
    /// Set in SetUp and read by the refresh methods on every tick; if the state has no dungeon
    /// data, SetUp cancels the repeating refresh.
    /// </summary>
    private Obtero.Models.Data.DungeonPracticeData _dungeonPracticeData = null;

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // The first call comes after one second and then repeats every second. The method is found
        // by its string name, so renaming RefreshRemainTime would quietly stop the updates.
        InvokeRepeating("RefreshRemainTime", 1f, 1f);
    }

    /// <summary>
    /// 後処理.
    /// </summary>
    public override void Format()
    {
        base.Format();

        // Cancels the timer started in Init, by the same method name, so the item stops refreshing
        // once it is formatted.
        CancelInvoke("RefreshRemainTime");
    }

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="listItemParam"></param>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // Takes the current practice state from a new service instance.
        // RefreshEventCheerRemainTime does the same, so the cheer state is read fresh on each
        // tick.
        Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();
        _dungeonPracticeData = practiceState.dungeonPracticeData;

        if (_dungeonPracticeData == null)
        {
            // 無いはずあり得ないので無効化しておく.
            CancelInvoke("RefreshRemainTime");
            // Returns before any label is set, so the widgets keep whatever they showed before.
            return;
        }

        {
            // エリアイベント設定.
            int eventId = _dungeonPracticeData.eventId;
            // Hands the event id to the base class; RefreshEventRemainTime later looks up the
            // event end time by _eventId.
            SetEventId(eventId);
        }

        {
            // エリア画像.
            string uiName = "map_thumb_dungeon";
            var areaInfo = Obtero.Assets.AssetInfo.FromEventUniqueUIAtlas(_dungeonPracticeData.eventId);
            // The event's own atlas is used only if its asset bundle is already cached; otherwise
            // the default dungeon atlas is used, with the same sprite name.
            bool isAssetExists = Beltelio.Assets.AssetBundleDatabase.IsCached(areaInfo.AssetBundleName, Beltelio.Assets.AssetBundleLoadOptions.Default);

            if (!isAssetExists)
            {
                // アセットが存在しない場合はフォールバック.
                areaInfo = Obtero.Assets.AssetInfo.GetDefaultDungeonUniqueUIAtlas();
            }
            Obtero.Assets.UIAssetBundleExtensions.Show(_areaImage, areaInfo.AssetBundleName, areaInfo.AssetName, uiName);
        }

        {
            // エリア名.
            Obtero.Models.Data.EventLargeData eventData = Obtero.Common.MasterDataManager.GetEvent(_dungeonPracticeData.eventId);
            // The name is left empty when the event is not found in master data.
            _areaName.text = (eventData != null) ? eventData.name : string.Empty;
        }

        {
            // マックス到達フロア数.
            _maxFloor.SetNumber(_dungeonPracticeData.maxFloorNum);
        }

        {
            // プレイング中の仲間.
            if (_dungeonPracticeData.teammateCountInDungeon <= 0)
            {
                // A count of zero or less hides the teammate counter altogether.
                _playingTeammateRoot.SetActive(false);
            }
            else
            {
                _playingTeammateRoot.SetActive(true);
                _playingTeammateNum.SetNumber(_dungeonPracticeData.teammateCountInDungeon);
            }
        }

        // 残り時間を更新.
        RefreshRemainTime();
    }

    /// <summary>
    /// イベント残り時間を再更新.
    /// </summary>
    private void RefreshEventRemainTime()
    {
        // If the event is not in master data, the label keeps its previous text.
        Obtero.Models.Data.EventLargeData eventLargeData = Obtero.Common.MasterDataManager.GetEvent(_eventId);
        if (eventLargeData != null)
        {
            _eventRemainTime.text = Beltelio.Util.DateTimeUtil.RemainingTime(eventLargeData.endAt);
        }
    }

    /// <summary>
    /// BPブレイクゲージ再更新.
    /// </summary>
    private void RefreshBPBreakGauge()
    {
        Obtero.Models.Data.TeamEventFeverPointDetailData feverPointDetailData = _dungeonPracticeData.teamEventFeverPoint;

        // Fever mode applies when the fever point is at LevelMax and has not expired. Then the
        // countdown replaces the gauge; at any lower level, or after expiry, the gauge is shown
        // instead.
        if (feverPointDetailData.level == Obtero.Models.Data.TeamEventFeverPointDetailData.Level.LevelMax &&
            !feverPointDetailData.IsExpired())
        {
            _bpBreakGaugeRoot.SetActive(false);
            _bpBreakRemainRoot.SetActive(true);
            _bpBreakRemainTime.SetNumberFormat(feverPointDetailData.GetRemainTimeText());
        }
        else
        {
            _bpBreakGaugeRoot.SetActive(true);
            _bpBreakRemainRoot.SetActive(false);
            // The gauge fill is taken straight from percent, with no scaling.
            _bpBreakGauge.value = feverPointDetailData.percent;
        }
    }

    /// <summary>
    /// 英雄の時残り時間再更新.
    /// </summary>
    private void RefreshEventCheerRemainTime()
    {
        Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();
        // Asks for an enabled DungeonHeroTime cheer; a null result means none is active.
        Obtero.Models.Data.TeamEventCheerDetailData cheerData = practiceState.GetEnableTeamEventCheer(Obtero.Models.Data.TeamEventCheerLargeData.Type.DungeonHeroTime, false);

        if (cheerData == null)
        {
            // 英雄の時応援無し.
            _heroTimeRoot.SetActive(false);
            // The hero time and max floor roots are always switched opposite to each other, so
            // exactly one of them shows.
            _maxFloorRoot.SetActive(true);
            return;
        }

        // 英雄の時応援中.
        _heroTimeRoot.SetActive(true);
        _maxFloorRoot.SetActive(false);
        _remainHeroTime.SetNumberFormat(cheerData.GetRemainTimeText());

        {
            // アセットロード.
            var areaInfo = Obtero.Assets.AssetInfo.FromEventUniqueUIAtlas(_dungeonPracticeData.eventId);
            // Same choice as in SetUp, cached event atlas or the default dungeon atlas, here for
            // the practice_list_cheer sprite. It runs on every tick while hero time is active.
            bool isAssetExists = Beltelio.Assets.AssetBundleDatabase.IsCached(areaInfo.AssetBundleName, Beltelio.Assets.AssetBundleLoadOptions.Default);

            if (!isAssetExists)
            {
                // アセットが存在しない場合はフォールバック.
                areaInfo = Obtero.Assets.AssetInfo.GetDefaultDungeonUniqueUIAtlas();
            }

            // 英雄の時 背景ロード.
            Obtero.Assets.UIAssetBundleExtensions.Show(_heroTimeBackground, areaInfo.AssetBundleName, areaInfo.AssetName, "practice_list_cheer").OnCompleted((op) =>
            {
                // Resizes the sprite to its native pixel size only after the load completes, since
                // the size is not known before then.
                _heroTimeBackground.MakePixelPerfect();
            });
        }
    }

    /// <summary>
    /// 残り時間を再更新.
    /// </summary>
    private void RefreshRemainTime()
    {
        // イベント残り時間再更新.
        RefreshEventRemainTime();

        // BPブレイクゲージ再更新.
        RefreshBPBreakGauge();

        // 英雄の時残り時間再更新.
        RefreshEventCheerRemainTime();
    }
}
