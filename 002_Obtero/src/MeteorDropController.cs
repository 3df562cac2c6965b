/*
 * Builds pooled drop items from the drop data in MeteorState, keeps them in _drops, and on
 * collection flies them onto UI counters. Setup must come before any drop is made, because
 * CreateDrop reads _controller.itemAtlas and the collect path reads _controller.uiController. Boss
 * hits and destroyed bricks go through CreateDropItems, then CreateDrop. ShowDrops rebuilds the
 * drops from saved state. CollectDrops calls MeteorLogic.CollectDrops, whose success callback runs
 * the grouped-by-mk animation in CoCollectDrops. _collectingCount is the shared busy flag:
 * CollectDrops raises it, and every finishing path lowers it through ReleaseCollecting.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ドロップアイテムの作成・管理を行うクラス
/// </summary>
public class MeteorDropController : BaseScript, IMeteorSubController
{
    /// <summary>
    /// Pool sizes passed to the pooling manager in CheckPoolingObject: 30 drop items and a single
    /// point-sum UI, since one collection pass uses at most one sum display.
    /// </summary>
    private static readonly int DropItemPoolingCount = 30;
    private static readonly int DropPointSumPoolingCount = 1;

    #region プロパティ / フィールド

    /// <summary>
    /// ブリックの表示エリアの左上の座標
    /// </summary>
    [SerializeField]
    private Transform _topLeft = null;

    /// <summary>
    /// ブリックの表示エリアの右下座標
    /// </summary>
    [SerializeField]
    private Transform _bottomRight = null;

    /// <summary>
    /// ドロップアイテムのプレハブ
    /// </summary>
    [SerializeField]
    private MeteorDropItem _meteorDropItemPrefab = null;

    /// <summary>
    /// BP合算表示プレハブ
    /// </summary>
    [SerializeField]
    private MeteorPointSumUI _meteorPointSumPrefab = null;

    /// <summary>
    /// 収集中かどうか
    /// </summary>
    public bool isCollecting { get { return _collectingCount > 0; } }

    /// <summary>
    /// ドロップアイテムを発射させるパネル
    /// </summary>
    [SerializeField]
    private UIPanel _shootingPanel = null;

    /// <summary>
    /// コントローラ
    /// </summary>
    private MeteorController _controller = null;

    /// <summary>
    /// ドロップアイテム
    /// </summary>
    private List<MeteorDropItem> _drops = new List<MeteorDropItem>();

    /// <summary>
    /// 収集中カウンタ
    /// </summary>
    private int _collectingCount = 0;

    #endregion

    #region 初期化処理

    /// <summary>
    /// プールチェック
    /// </summary>
    public void CheckPoolingObject()
    {
        // CreateDrop and CoCollectDrops take instances of these two prefabs from the pool through
        // GetPoolingObject, so this check belongs before any drops are shown or collected.
        Singleton<PoolingManager>.Instance.CheckAndAddPoolingObject<MeteorDropItem>(_meteorDropItemPrefab, DropItemPoolingCount);
        Singleton<PoolingManager>.Instance.CheckAndAddPoolingObject<MeteorPointSumUI>(_meteorPointSumPrefab, DropPointSumPoolingCount);
    }

    /// <summary>
    /// ロード成功時処理
    /// </summary>
    public void Setup(MeteorController controller)
    {
        // Kept for itemAtlas when drops are set up and for uiController targets when they are
        // shot.
        _controller = controller;
    }

    /// <summary>
    /// ドロップアイテム表示
    /// </summary>
    public void ShowDrops()
    {
        // Restores every drop still held in state, both current and already-collected ones, with
        // showImmediate true. Vector3.zero is only used when a drop has no stored position;
        // CreateDrop otherwise reuses the saved local position.
        MeteorState state = MeteorLogic.GetState();
        foreach (MeteorDropData dropData in state.meteorInfo.currentDrops)
        {
            _drops.Add(CreateDrop(true, Vector3.zero, dropData));
        }
        foreach (MeteorDropData dropData in state.meteorInfo.collectedDrops)
        {
            _drops.Add(CreateDrop(true, Vector3.zero, dropData));
        }
    }
    #endregion

    #region ドロップアイテム作成処理

    /// <summary>
    /// ボスを倒したときのドロップアイテムを作成する
    /// </summary>
    /// <param name="x">Xブロック数</param>
    /// <param name="y">Yブロック数</param>
    public void CreateBossDrop(int damage, int x, int y, Vector3 position)
    {
        // All three objects are checked first; with no boss, user boss or shot status, no drop is
        // made.
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo info = state.meteorInfo;
        MeteorBossInfo boss = info.boss;
        MeteorInfo.CurrentShotStatus currentShotStatus = info.shotStatus;
        if (boss == null || boss.userBoss == null || currentShotStatus == null)
        {
            return;
        }

        // Both scalings compute ceil(value × damage ÷ defaultProbabilityDenominator), so any
        // positive fraction rounds up to at least 1. For example, 7 × 1 ÷ 10 = 0.7 gives 1. The
        // scaled values are written back into lotsData before it is passed on.
        MeteorDrawnLotsData lotsData = boss.userBoss.GetLotsData(currentShotStatus.isInUserFever);
        // BPはダメージに応じて増える
        lotsData.bonusPoint = Mathf.CeilToInt((float)lotsData.bonusPoint * (float)damage / MasterDataManager.defaultProbabilityDenominator);
        // 能力値もダメージに応じて増える
        lotsData.ability = Mathf.CeilToInt((float)lotsData.ability * (float)damage / MasterDataManager.defaultProbabilityDenominator);

        // 時間差で抽選したように表示するため、MK段数をちょっとずつずらす
        long mk = ++boss.bossBattleDummyMks;

        // ドロップアイテム作成
        CreateDropItems(mk, x, y, position, lotsData, boss.userBoss.GetMeteorSubType(currentShotStatus.isInUserFever));
    }

    /// <summary>
    /// ブリックを直接ドロップアイテムにしてしまうとき(レイドバトル時等)
    /// </summary>
    public void DestroyItem(MeteorItem item, bool isTrigger)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo info = state.meteorInfo;
        MeteorInfo.CurrentShotStatus currentShotStatus = info.shotStatus;
        Vector3 position = item.transform.position;
        // Unlike CreateBossDrop, this uses the brick's own mk and lots data, so all drops from one
        // brick share that brick's mk.
        MeteorDrawnLotsData lotsData = item.GetLotsData(currentShotStatus.isInUserFever);
        CreateDropItems(item.meteorBrickData.mk, item.x, item.y, position, lotsData, item.GetMeteorSubType(currentShotStatus.isInUserFever));

        // bossTriggerCount rises only when the caller marks this as a trigger and the brick has a
        // trigger type other than None.
        if (isTrigger && item.meteorBrickData.bossTriggerType != MeteorBrickData.BossTriggerType.None)
        {
            currentShotStatus.bossTriggerCount++;
        }
    }

    /// <summary>
    /// ドロップ情報から複数のドロップアイテムを作成する
    /// </summary>
    public void CreateDropItems(long mk, int x, int y, Vector3 position, MeteorDrawnLotsData lotsData, MeteorData.MeteorSubType meteorSubType)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo info = state.meteorInfo;
        MeteorInfo.CurrentShotStatus currentShotStatus = info.shotStatus;
        // One generator is shared by every SetAnimationName call in this invocation.
        System.Random random = new System.Random();
        MeteorDropData dropData = null;

        // BP is split into two drops. Ratios above 1 multiply the point, then it is rounded up and
        // halved. For example, bonusPoint 5 with cheerRatio 1.5 gives 7.5, which rounds to 8 and
        // makes drops of 4 and 4; a point of 7 gives 3 and 4. A null ratio fails the comparison
        // and is skipped.
        if (lotsData.bonusPoint > 0)
        {
            float point = lotsData.bonusPoint;
            // フィーバーのアイテム増加比率
            if (currentShotStatus.cheerRatio != null && currentShotStatus.cheerRatio > 1f)
            {
                point *= currentShotStatus.cheerRatio.Value;
            }
            // チームバトルのアイテム増加比率
            if (currentShotStatus.itemRatio != null && currentShotStatus.itemRatio > 1f)
            {
                point *= currentShotStatus.itemRatio.Value;
            }
            int ceilPoint = Mathf.CeilToInt(point);
            // Only the first half carries lotsData.bonusPoint in the last argument; the second
            // passes 0.
            dropData = MeteorLogic.CreateDropItem(mk, currentShotStatus.isInUserFever, currentShotStatus.cheerRatio, currentShotStatus.friendNum, meteorSubType, MeteorDropData.Type.BP, ceilPoint / 2, 0, lotsData.bonusPoint);
            // CreateDropItem may return null, in which case no object is taken from the pool.
            if (dropData != null)
            {
                dropData.SetAnimationName(random, x, y);
                _drops.Add(CreateDrop(false, position, dropData));
            }
            dropData = MeteorLogic.CreateDropItem(mk, currentShotStatus.isInUserFever, currentShotStatus.cheerRatio, currentShotStatus.friendNum, meteorSubType, MeteorDropData.Type.BP, ceilPoint - ceilPoint / 2, 0, 0);
            if (dropData != null)
            {
                dropData.SetAnimationName(random, x, y);
                _drops.Add(CreateDrop(false, position, dropData));
            }
        }

        // Which extra drops appear depends on the sub type. Ability, Ball, Coin and Goods give
        // only their own positive value. The four boss sub types give every positive value. Any
        // other sub type gives no extra drop.
        List<ExtraDropData> extraDrops = new List<ExtraDropData>();

        switch (meteorSubType)
        {
            case MeteorData.MeteorSubType.Ability:
                if (lotsData.ability > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Ability, lotsData.ability));
                }
                break;
            case MeteorData.MeteorSubType.Ball:
                if (lotsData.ball > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Ball, lotsData.ball));
                }
                break;
            case MeteorData.MeteorSubType.Coin:
                if (lotsData.coin > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Coin, lotsData.coin));
                }
                break;
            case MeteorData.MeteorSubType.Goods:
                if (lotsData.item != null && lotsData.item.id > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Goods, lotsData.item != null ? lotsData.item.id : 0));
                }
                break;
            case MeteorData.MeteorSubType.Boss:
            case MeteorData.MeteorSubType.BossFever:
            case MeteorData.MeteorSubType.SpecialBoss:
            case MeteorData.MeteorSubType.SpecialBossFever:
                if (lotsData.ability > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Ability, lotsData.ability));
                }
                if (lotsData.ball > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Ball, lotsData.ball));
                }
                if (lotsData.coin > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Coin, lotsData.coin));
                }
                if (lotsData.item != null && lotsData.item.id > 0)
                {
                    extraDrops.Add(new ExtraDropData(MeteorDropData.Type.Goods, lotsData.item.id));
                }
                break;
        }
        foreach (ExtraDropData extraDrop in extraDrops)
        {
            if (extraDrop.dropType != MeteorDropData.Type.BP)
            {
                // Extra drops pass their value in the second amount slot and 0 in the BP slots.
                dropData = MeteorLogic.CreateDropItem(mk, currentShotStatus.isInUserFever, currentShotStatus.cheerRatio, currentShotStatus.friendNum, meteorSubType, extraDrop.dropType, 0, extraDrop.dropValue, 0);
                if (dropData != null)
                {
                    dropData.SetAnimationName(random, x, y);
                    _drops.Add(CreateDrop(false, position, dropData));
                }
            }
        }
    }

    /// <summary>
    /// ドロップアイテム作成
    /// </summary>
    private MeteorDropItem CreateDrop(bool showImmediate, Vector3 position, MeteorDropData drop)
    {
        // Parenting comes first so the local positions below are relative to this controller.
        MeteorDropItem dropItem = Singleton<PoolingManager>.Instance.GetPoolingObject<MeteorDropItem>();
        dropItem.transform.parent = this.transform;
        dropItem.transform.localScale = Vector3.one;
        // A stored position is reused so restored drops reappear where they were.
        if (drop.position != null)
        {
            dropItem.transform.localPosition = drop.position.Value;
        }
        else
        {
            // On first placement, the world hit position gets a local jitter from the integer
            // Range: x from -50 to 49 and y from -30 to 29. The result is saved back to the drop
            // data.
            dropItem.transform.position = position;
            dropItem.transform.localPosition += new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-30, 30), 0f);
            drop.position = dropItem.transform.localPosition;
        }

        dropItem.SetUp(showImmediate, drop, _controller.itemAtlas);
        return dropItem;
    }
    #endregion

    #region ドロップアイテム取得処理

    /// <summary>
    /// Type and amount of a non-BP drop chosen in CreateDropItems.
    /// </summary>
    private class ExtraDropData
    {
        public MeteorDropData.Type dropType { get; private set; }

        public int dropValue { get; private set; }

        public ExtraDropData(MeteorDropData.Type dropType, int dropValue)
        {
            this.dropType = dropType;
            this.dropValue = dropValue;
        }
    }

    public Coroutine CollectDrops(bool collectImmediate)
    {
        // Incremented before either path so isCollecting is true at once.
        _collectingCount++;

        if (collectImmediate)
        {
            // The immediate path waits for the connection and runs the request in a coroutine that
            // also handles errors.
            return StartCoroutine(CoCollectDrops());
        }
        else
        {
            // This path passes no error callback and returns no coroutine to wait on.
            MeteorLogic.CollectDrops(OnCollectDrops, null, false);
            return null;
        }
    }

    private IEnumerator CoCollectDrops()
    {
        MeteorState state = MeteorLogic.GetState();
        // Polls once per frame until no request is in flight.
        while (state.isConnecting)
        {
            yield return null;
        }

        // The coroutine returned to the caller ends when the response arrives, not when the
        // animation ends, because OnCollectDrops starts the animation as a separate coroutine.
        bool isWaiting = true;
        MeteorLogic.CollectDrops((long beforePoint, bool reinitRequired, List<long> destroyed, bool isSkip) =>
        {
            isWaiting = false;
            OnCollectDrops(beforePoint, reinitRequired, destroyed, isSkip);
        }, (Metadata meta) =>
        {
            // The animation never runs on error, so the counter is released here instead.
            MeteorLogic.HandleError(meta);
            isWaiting = false;
            ReleaseCollecting();
        }, true);

        while (isWaiting)
        {
            yield return null;
        }
    }

    public Coroutine PlayCollectAnimation(long beforePoint, bool reinitRequired, List<long> destroyed, bool isSkip)
    {
        // Starts the animation without incrementing _collectingCount, while the animation still
        // calls ReleaseCollecting; the clamp there keeps the count from dropping below zero.
        return StartCoroutine(CoCollectDrops(beforePoint, reinitRequired, destroyed, isSkip));
    }

    /// <summary>
    /// ドロップアイテム取得処理
    /// </summary>
    private void OnCollectDrops(long beforePoint, bool reinitRequired, List<long> destroyed, bool isSkip)
    {
        StartCoroutine(CoCollectDrops(beforePoint, reinitRequired, destroyed, isSkip));
    }

    /// <summary>
    /// ドロップアイテム取得処理
    /// </summary>
    private IEnumerator CoCollectDrops(long beforePoint, bool reinitRequired, List<long> mks, bool isSkip)
    {
        // During a scene change or a skipped collection this returns early, releasing
        // _collectingCount first.
        if (Singleton<SceneManager>.Instance.isChanging || isSkip)
        {
            // Releasing before yield break keeps isCollecting from staying true.
            ReleaseCollecting();
            yield break;
        }

        MeteorState state = MeteorLogic.GetState();

        // With null or empty mks, no item moves, but the side UI still plays and the counter is
        // released.
        if (mks != null && mks.Count > 0)
        {
            // MK毎にドロップアイテムを移動させる
            bool isUpdateAbility = false;
            List<MeteorDropItem> dropList = new List<MeteorDropItem>();
            foreach (long mk in mks)
            {
                // Matches are removed from _drops so a later collection cannot pick them again.
                List<MeteorDropItem> dropItems = _drops.FindAll(m => m.dropData.mk == mk);
                foreach (MeteorDropItem drop in dropItems)
                {
                    if (drop != null)
                    {
                        _drops.Remove(drop);
                        drop.LightUp();
                        dropList.Add(drop);
                        if (drop.dropData.dropType == MeteorDropData.Type.Ability)
                        {
                            isUpdateAbility = true;
                        }
                    }
                }
            }
            // The ability target is set once, before any ability item is shot.
            if (isUpdateAbility)
            {
                _controller.uiController.ability.SetTargetValue();
            }

            MeteorPointSumUI pointSum = null;
            List<Coroutine> routines = new List<Coroutine>();
            // The first pass fires non-BP items without waiting on them. After each mk there is
            // about a 50% chance of a 0.02 s pause (UnityEngine.Random over 0 to 2), which
            // staggers the arrivals.
            foreach (long mk in mks)
            {
                List<MeteorDropItem> dropItems = dropList.FindAll(m => m.dropData.mk == mk && m.dropData.dropType != MeteorDropData.Type.BP);
                foreach (MeteorDropItem drop in dropItems)
                {
                    ShootItem(drop, null);
                }
                if (Random.Range(0f, 2f) < 1)
                {
                    yield return new WaitForSeconds(0.02f);
                }
            }
            if (mks.Count > 0)
            {
                // The pickup sound and a 0.2 s gap separate the non-BP wave from the BP wave.
                Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem, 0);
                yield return new WaitForSeconds(0.2f);
            }

            foreach (long mk in mks)
            {
                List<MeteorDropItem> dropItems = dropList.FindAll(m => m.dropData.mk == mk && m.dropData.dropType == MeteorDropData.Type.BP);
                // A single point-sum display is taken from the pool on the first mk that has BP
                // items, parented to the shooting panel and started at 0. Every BP item in this
                // pass aims at it.
                if (dropItems.Count > 0 && pointSum == null)
                {
                    pointSum = Singleton<PoolingManager>.Instance.GetPoolingObject<MeteorPointSumUI>();
                    pointSum.transform.parent = _shootingPanel.transform;
                    pointSum.transform.localScale = Vector3.one;
                    pointSum.SetUp(0);
                }
                foreach (MeteorDropItem drop in dropItems)
                {
                    routines.Add(ShootItem(drop, pointSum));
                }
                if (Random.Range(0f, 2f) < 1)
                {
                    yield return new WaitForSeconds(0.02f);
                }
            }

            // All BP flights finish before the summed display flies to the BP counter with the new
            // total.
            foreach (Coroutine routine in routines)
            {
                yield return routine;
            }
            if (pointSum != null)
            {
                pointSum.ShootItem(_controller.uiController.bp.transform, _controller.uiController.bp.HitValue, state.meteorInfo.GetTotalPoint(EventPointType.BP));
            }
            // Drop data for these mks is removed from state and saved, so ShowDrops will not
            // restore it on resume.
            state.meteorInfo.collectedDrops.RemoveAll(m => mks.Exists(n => m != null && n == m.mk));
            state.SaveResumeData();
        }

        // Runs whether or not any items moved, comparing the BP total from before the request with
        // the current total.
        long afterPoint = state.meteorInfo.GetTotalPoint(EventPointType.BP);
        _controller.uiController.PlaySide(beforePoint, afterPoint, state.meteorInfo.rankingBefore, state.meteorInfo.rankingAfter, state.meteorInfo.teamRankingBefore, state.meteorInfo.teamRankingAfter, state.beforePlayer, state.player);
        ReleaseCollecting();
    }

    private void ReleaseCollecting()
    {
        // Clamped at zero because PlayCollectAnimation can release without a matching increment.
        _collectingCount--;
        if (_collectingCount < 0)
        {
            _collectingCount = 0;
        }
    }

    private Coroutine ShootItem(MeteorDropItem drop, MeteorPointSumUI pointSum)
    {
        MeteorInfo info = MeteorLogic.GetState().meteorInfo;

        // The item moves to the shooting panel, and toggling it off and on fires its components'
        // OnDisable and OnEnable before the flight starts.
        drop.transform.SetParent(_shootingPanel.transform);
        drop.gameObject.SetActive(false);
        drop.gameObject.SetActive(true);
        switch (drop.dropData.dropType)
        {
            case MeteorDropData.Type.BP:
                // A BP item with no point-sum display is not shot and yields null.
                if (pointSum != null)
                {
                    return drop.ShootItem(pointSum.transform, pointSum.HitValue, null);
                }
                break;
            case MeteorDropData.Type.Coin:
                return drop.ShootItem(_controller.uiController.coin.transform, _controller.uiController.coin.HitValue, null);
            case MeteorDropData.Type.Ability:
                return drop.ShootItem(_controller.uiController.ability.transform, _controller.uiController.ability.HitValue, null);
            case MeteorDropData.Type.Ball:
                // Only ball drops pass a value to ShootItem, the current ball count from state.
                return drop.ShootItem(_controller.uiController.ballCount.transform, _controller.uiController.ballCount.HitValue, info.ballCount);
            case MeteorDropData.Type.Goods:
                return drop.ShootItem(_controller.uiController.item.transform, _controller.uiController.item.HitValue, null);
        }
        return null;
    }

    #endregion
}
