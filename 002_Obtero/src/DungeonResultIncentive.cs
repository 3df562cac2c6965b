/*
 * Drives a dungeon result screen. Setup fills the widgets with their before-run values from the
 * lazily cached DungeonState. ShowResult then plays the gains one phase at a time, and
 * SkipResultAnimation jumps the widgets to their final values. CoShowResult runs its phases in a
 * fixed order: earned BP, personal rank, incentive gauge, team rank, chests, coin, ability, game
 * item and fever gauge. Each phase waits on a local flag that the phase's completion callback
 * clears. Chest rows are child objects whose layout finishes later, so both playback coroutines
 * wait for _isRepositionComplete, and two flags shared with the skip path record whether the
 * rank-up popup and the fever gauge were already reached.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class DungeonResultIncentive : MonoBehaviour
{
  public delegate void CompleteDelegate();

  [SerializeField]
  private UISprite _background;

  [SerializeField]
  private UISprite _resultSprite;

  [SerializeField]
  private NumberImage _grade1ChestCount;

  [SerializeField]
  private NumberImage _grade2ChestCount;

  [SerializeField]
  private NumberImage _grade3ChestCount;

  [SerializeField]
  private DungeonResultChestListItem _chestPrefab;

  [SerializeField]
  private UITable _chestListRoot;

  [SerializeField]
  private DungeonResultAbilityMeter _abilityMeter;

  [SerializeField]
  private GameObject _noSelectGameItem;

  [SerializeField]
  private ItemIcon _gameItemIcon;

  [SerializeField]
  private NumberImageTweener _gameItemCurrentExperience;

  [SerializeField]
  private NumberImage _gameItemMaxExperience;

  [SerializeField]
  private UISlider _gameItemExperienceMeter;

  [SerializeField]
  private GameObject _gameItemExperienceMeterThumb;

  [SerializeField]
  private GameObject _gameItemExperienceFullEffect;

  [SerializeField]
  private GameObject _gameItemExperienceMaxIcon;

  [SerializeField]
  private NumberImageTweener _coin;

  [SerializeField]
  private NumberImageTweener _gotBP;

  [SerializeField]
  private DungeonResultBPIncentiveItem _incentiveItem;

  [SerializeField]
  private DungeonResultRankingInfo _personalBPRanking;

  [SerializeField]
  private DungeonResultRankingInfo _teamBPRanking;

  [SerializeField]
  private DungeonResultRankingInfo _floorRanking;

  [SerializeField]
  private DungeonBPBreakMeter _breakMeter;

  /// <summary>
  /// Result state, filled on the first read of the state property and reused afterwards.
  /// </summary>
  private DungeonState _state;

  private List<DungeonResultChestListItem> _chestListItems;

  /// <summary>
  /// False from the moment chest rows are added until the table's reposition callback fires, and
  /// set at once when there are no drops; both playback coroutines wait on it.
  /// </summary>
  private bool _isRepositionComplete;

  private bool _isGameItemSelected;

  /// <summary>
  /// Duration in seconds of every number and meter tween started by this class.
  /// </summary>
  private float _numberAnimTime = 0.5f;

  private CompleteDelegate _onComplete;

  /// <summary>
  /// Set once the ability phase has either found no rank-up or seen the rank-up popup close; the
  /// skip coroutine reads it to decide whether it must still open the popup.
  /// </summary>
  private bool _isFinishedRankUpAnimation;

  /// <summary>
  /// True while the fever gauge animation runs in either path; the skip coroutine snaps the gauge
  /// to its result when this is set, and otherwise starts the animation itself.
  /// </summary>
  private bool _isPlayingSmashGauge;

  /// <summary>
  /// Meter tween started by PlayGameItemExperienceAnimation, kept so Setup and SetGameItemExpResult
  /// can kill it before writing the meter directly.
  /// </summary>
  private Holoville.HOTween.Tweener _gameItemTweener;

  /// <summary>
  /// DungeonLogic is asked only on first access, so changes made through this property, such as
  /// replacing selectedGameItem, persist for later calls.
  /// </summary>
  private DungeonState state
  {
    get
    {
      if (this._state == null)
      {
        this._state = DungeonLogic.GetState();
      }
      return this._state;
    }
  }

  public bool isPlayingChestAnim
  {
    get
    {
      // A null or empty list counts as not playing, so waits on this property end at once.
      if (this._chestListItems is not {Count: > 0})
      {
        return false;
      }

      foreach (var chestListItem in this._chestListItems)
      {
        if (chestListItem.isPlaying)
        {
          return true;
        }
      }
      return false;
    }
  }

  public void Setup()
  {
    this.UpdateFloorResultSprite();
    this.UpdateChestCount();
    this.SetChestList();
    this.UpdateAbility();
    this.UpdateGameItem();
    this.SetupCoin();
    this.SetupGotBP();
    this.UpdateIncentiveItem();
    this.UpdatePersonalBPRanking();
    this.UpdateTeamBPRanking();
    this.UpdateFloorRanking();
    // Fever gauge start values: point and max are clamped to int.MaxValue before narrowing, so a
    // value of 3,000,000,000 shows as 2,147,483,647 instead of wrapping to a negative int.
    var beforeFever = this.state.dungeonInfo.beforeTeamFever;
    var afterFever = this.state.teamEventFever;
    var beforeValue = beforeFever != null ? beforeFever.point : 0;
    var maxValue = beforeFever != null ? beforeFever.maxPoint : 0;
    var afterValue = afterFever != null ? afterFever.point : 0;
    var currentValue = (int) (beforeValue > (long) int.MaxValue ? int.MaxValue : beforeValue);
    var max = (int) (maxValue > (long) int.MaxValue ? int.MaxValue : maxValue);
    // If the point fell during the run (before 80, after 20) the gauge starts empty; otherwise it
    // starts at the before value. Both cases use the before max.
    if (beforeValue <= afterValue)
    {
      this.UpdateBPBreakMeter(currentValue, max);
    }
    else
    {
      this.UpdateBPBreakMeter(0, max);
    }

    // Kills an experience tween left from an earlier showing so it cannot overwrite the meter
    // value that UpdateGameItem just set.
    if (this._gameItemTweener != null)
    {
      this._gameItemTweener.Kill();
      this._gameItemTweener = null;
    }
  }

  /// <summary>
  /// Resets the BP, ranking and coin numbers so their tweens start from the initial values. The
  /// playback is started by name, which lets SkipResultAnimation stop it with
  /// StopCoroutine("CoShowResult").
  /// </summary>
  public void ShowResult(CompleteDelegate onComplete)
  {
    this._onComplete = onComplete;
    this.SetupGotBP();
    this.UpdatePersonalBPRanking();
    this.UpdateTeamBPRanking();
    this.SetupCoin();
    this.StartCoroutine("CoShowResult");
  }

  public IEnumerator CoShowResult()
  {
    // Chest rows must be laid out and hidden before any phase runs.
    while (!this._isRepositionComplete)
    {
      yield return 0;
    }
    // The last open term selects which term's BP totals the ranking phases tween to.
    var term = this.state.dungeonInfo.GetLastOpenTermData();

    // Resets the flags the skip path reads, so a skip taken before the ability or fever phase
    // treats both steps as not yet done.
    this._isFinishedRankUpAnimation = false;
    this._isPlayingSmashGauge = false;
    var isWaiting = true;
    this.PlayGotBPAnimation(() =>
    {
      isWaiting = false;
    });

    while (isWaiting)
    {
      yield return 0;
    }

    // BPランキング
    isWaiting = true;
    this._personalBPRanking.PlayPointAnimation(
      this.state.dungeonInfo.GetTermTotalPoint(EventPointType.BP, term.termNumber),
      this._numberAnimTime,
      (() =>
      {
        isWaiting = false;
      }));

    while (isWaiting)
    {
      yield return 0;
    }

    // インセンティブゲージ
    isWaiting = true;
    this._incentiveItem.PlayNeedBPGaugeAnimation(() =>
    {
      isWaiting = false;
    });

    while (isWaiting)
    {
      yield return 0;
    }

    // BPチーム全体順位
    isWaiting = true;
    this._teamBPRanking.PlayPointAnimation(
      this.state.dungeonInfo.GetTeamTermTotalPoint(EventPointType.BP, term.termNumber),
      this._numberAnimTime,
      (() =>
      {
        isWaiting = false;
      }));

    while (isWaiting)
    {
      yield return 0;
    }

    // ドロップアイテム
    isWaiting = true;
    var chestComplete = new CompleteDelegate(() =>
    {
      isWaiting = false;
    });

    // Started by name with the callback as its argument, so SkipResultAnimation can stop it by
    // name as well.
    this.StartCoroutine("CoPlayChestOpen", chestComplete);

    while (isWaiting)
    {
      yield return 0;
    }

    // 戦費
    isWaiting = true;
    this.PlayCoinAnimation(() =>
    {
      isWaiting = false;
    });

    while (isWaiting)
    {
      yield return 0;
    }

    // 総合ステータス
    isWaiting = true;
    this.PlayAbilityUpAnimation(() =>
    {
      // Without a rank-up, both flags end the wait at once. With a rank-up, the wait lasts until
      // the popup's close callback sets them.
      isWaiting = this.state.isRankup;
      this._isFinishedRankUpAnimation = !this.state.isRankup;
      if (this.state.isRankup)
      {
        PlayerRankupPopupWindow.Open(
          this.state.beforePlayer,
          this.state.player,
          (() =>
          {
            this._isFinishedRankUpAnimation = true;
            isWaiting = false;
          }),
          null
        );
      }
    });

    while (isWaiting && !this._isFinishedRankUpAnimation)
    {
      yield return 0;
    }

    // ゲームアイテム
    isWaiting = true;
    this.PlayGameItemExperienceAnimation(() =>
    {
      isWaiting = false;
    });

    while (isWaiting)
    {
      yield return 0;
    }

    // FEゲージ
    isWaiting = true;
    this._isPlayingSmashGauge = true;
    this.PlayBPBreakMeterAnimation(() =>
    {
      isWaiting = false;
      this._isPlayingSmashGauge = false;
    });

    while (isWaiting)
    {
      yield return 0;
    }

    // Cleared after the call, so the callback runs once for each time it is assigned.
    if (this._onComplete != null)
    {
      this._onComplete();
      this._onComplete = null;
    }
  }

  public void UpdateFloorResultSprite()
  {
    // Chooses the clear or failure pair; for example, a cleared floor uses bkg_clear and
    // result_ttl_clear.
    var isClear = this.state.isFloorClear;
    var fileName = isClear ? "clear" : "failure";
    this._background.spriteName = "bkg_" + fileName;
    this._resultSprite.spriteName = "result_ttl_" + fileName;
    this._resultSprite.MakePixelPerfect();
  }

  public void SetChestList()
  {
    if (this._chestListItems == null)
    {
      this._chestListItems = new List<DungeonResultChestListItem>();
    }
    // The list is emptied here, but earlier row objects are destroyed only by ClearChestList.
    this._chestListItems.Clear();

    // With no drops there is nothing to lay out, so the flag is set at once and the waiting
    // coroutines are not held up.
    if (this.state.dropItemList is not {Count: > 0})
    {
      this._isRepositionComplete = true;
      return;
    }

    for (int i = 0; i < this.state.dropItemList.Count; i++)
    {
      GameObject gameObject = NGUITools.AddChild(this._chestListRoot.gameObject, this._chestPrefab.gameObject);
      DungeonResultChestListItem chestItem = gameObject.GetComponent<DungeonResultChestListItem>();
      chestItem.SetUp(this.state.dropItemList[i]);
      // Rows get zero-padded names, the prefab name followed by _000, _001 and so on.
      chestItem.name = string.Format(this._chestPrefab.name + "_{0:000}", i);
      this._chestListItems.Add(chestItem);
    }
    this._chestListRoot.repositionNow = true;
    // Clear is where this handler is removed again.
    this._chestListRoot.onReposition += this.OnRepositionChestList;

    // Reset before Reposition, so the waiting coroutines block until OnRepositionChestList runs.
    this._isRepositionComplete = false;
    this._chestListRoot.Reposition();
  }

  /// <summary>
  /// Rows are hidden only after the table has placed them, so each keeps its laid-out position and
  /// CoPlayChestOpen can reveal them one at a time.
  /// </summary>
  private void OnRepositionChestList()
  {
    for (int i = 0; i < this._chestListItems.Count; i++)
    {
      this._chestListItems[i].gameObject.SetActive(false);
    }
    this._isRepositionComplete = true;
  }

  public void PlayChestOpen(CompleteDelegate onComplete = null)
  {
    this.StartCoroutine(this.CoPlayChestOpen(onComplete));
  }

  /// <summary>
  /// With no rows the callback fires at once. Otherwise the rows are shown and animated 0.1 s
  /// apart, so five rows start over 0.5 s, and the coroutine then waits until no row reports
  /// isPlaying before calling back.
  /// </summary>
  private IEnumerator CoPlayChestOpen(CompleteDelegate onComplete)
  {
    if (this._chestListItems is not {Count: > 0})
    {
      if (onComplete != null)
      {
        onComplete();
      }
      yield break;
    }

    while (!this._isRepositionComplete)
    {
      yield return new WaitForEndOfFrame();
    }

    for (int i = 0; i < this._chestListItems.Count; i++)
    {
      this._chestListItems[i].gameObject.SetActive(true);
      this._chestListItems[i].PlayAnimation();

      yield return new WaitForSeconds(0.1f);
    }

    while (this.isPlayingChestAnim)
    {
      yield return new WaitForEndOfFrame();
    }

    if (onComplete != null)
    {
      onComplete();
    }
  }

  /// <summary>
  /// Chest counts per grade 1, 2 and 3, read from the drop list.
  /// </summary>
  public void UpdateChestCount()
  {
    this._grade1ChestCount.SetNumber(this.state.GetDropItemCount(1));
    this._grade2ChestCount.SetNumber(this.state.GetDropItemCount(2));
    this._grade3ChestCount.SetNumber(this.state.GetDropItemCount(3));
  }

  public void UpdateAbility()
  {
    // Both player snapshots are needed; if either is missing, the meter keeps its previous setup.
    if (this.state.beforePlayer == null || this.state.player == null)
    {
      return;
    }

    var abilityType = (AbilityType) this.state.abilityType;
    var prevValue = this.state.beforePlayer.GetAbilityValue(abilityType);
    var value = this.state.player.GetAbilityValue(abilityType);
    // The cap is the player's upper ability plus the upper ability bonus.
    var maxValue = this.state.player.GetUpperAbility(abilityType) + this.state.player.GetUpperAbilityBonus();
    var prevAnimValue = this.state.beforePlayer.GetAbilityGaugePercent(abilityType);
    // The meter starts at the before snapshot's gauge percent and animates by the ability gained
    // (after minus before) plus the after snapshot's gauge percent.
    var animAddValue = (value - prevValue) + this.state.player.GetAbilityGaugePercent(abilityType);
    this._abilityMeter.Setup(abilityType, prevValue, value, maxValue, prevAnimValue, animAddValue);
  }

  public void PlayAbilityUpAnimation(DungeonResultAbilityMeter.OnComplete onComplete = null)
  {
    this._abilityMeter.PlayAbilityUp(onComplete);
  }

  public void UpdateGameItem()
  {
    // With no selected item, the placeholder is shown, numbers and meter are zeroed, and
    // _isGameItemSelected is cleared so no experience animation plays.
    if (this.state.selectedGameItem == null)
    {
      this._noSelectGameItem.SetActive(true);
      this._gameItemIcon.gameObject.SetActive(false);
      this._gameItemCurrentExperience.SetNumber(0L);
      this._gameItemMaxExperience.SetNumber(0L);
      this._gameItemExperienceMeter.value = 0.0f;
      this._isGameItemSelected = false;
      this._gameItemExperienceMaxIcon.SetActive(false);
    }
    else
    {
      this._noSelectGameItem.SetActive(false);
      this._gameItemIcon.gameObject.SetActive(true);
      this._gameItemIcon.SetGameItemData(this.state.selectedGameItem, 1);
      var currentValue = this.state.selectedGameItem.experiencePoint;
      var maxValue = this.state.selectedGameItem.gameItem.maxExperiencePoint;
      this._gameItemCurrentExperience.SetNumber(currentValue);
      this._gameItemMaxExperience.SetNumber(maxValue);
      // The meter fraction is current over max; for example, 30 of 120 gives 0.25.
      this._gameItemExperienceMeter.value = (float) currentValue / (float) maxValue;
      this._isGameItemSelected = true;
      this._gameItemExperienceMaxIcon.SetActive(this.state.selectedGameItem.isMaxExperiencePoint);
    }

    // The thumb and full effect stay hidden until an animation runs.
    this._gameItemExperienceMeterThumb.SetActive(false);
    this._gameItemExperienceFullEffect.SetActive(false);
  }

  public void PlayGameItemExperienceAnimation(CompleteDelegate gameItemComplete = null)
  {
    // A missing piece, or an item already at max experience, completes at once without animating.
    if (this.state.selectedGameItem == null ||
        this.state.gameItemExperience == null ||
        !this._isGameItemSelected ||
        this.state.selectedGameItem.isMaxExperiencePoint)
    {
      if (gameItemComplete != null)
      {
        gameItemComplete();
      }
      return;
    }

    this._gameItemExperienceFullEffect.SetActive(false);
    this._gameItemExperienceMeterThumb.SetActive(true);
    var beforeExp = this.state.selectedGameItem.experiencePoint;
    var afterExp = this.state.gameItemExperience.experiencePoint;
    var maxExp = this.state.selectedGameItem.gameItem.maxExperiencePoint;
    // gameItemExperience's points are added to the before value and capped at the max: before 80,
    // gained 50, max 100 gives 100 and a full meter.
    var value = beforeExp + afterExp;
    if (value > maxExp)
    {
      value = maxExp;
    }
    this._gameItemCurrentExperience.TweenTo(value, this._numberAnimTime, EaseType.Linear, NumberImageTweener.ResetType.Complete, null, null);
    // The number and the meter tween over the same duration, and the meter tween's completion ends
    // the phase.
    this._gameItemTweener = Holoville.HOTween.HOTween.To(this._gameItemExperienceMeter, this._numberAnimTime,
          new Holoville.HOTween.TweenParms()
            .Prop("value", (float) value / (float) maxExp)
            .Ease(EaseType.Linear)
            .OnComplete(() => {
              // After the tween the item is reloaded from MyUserData by id, so the max icon and
              // full effect follow the stored record, not the animated value.
              this.state.selectedGameItem = MyUserData.Instance.GetUserGameItem(this.state.gameItemExperience.userGameItemId);
              var max = this.state.selectedGameItem.isMaxExperiencePoint;
              this._gameItemExperienceMaxIcon.SetActive(max);
              this._gameItemExperienceMeterThumb.SetActive(false);
              this._gameItemExperienceFullEffect.SetActive(max);
              if (gameItemComplete != null)
              {
                gameItemComplete();
              }
            }));
  }

  /// <summary>
  /// Jumps straight to the stored experience. It hides the effects, kills the running tween,
  /// reloads the item and writes number, max and meter directly; when there is nothing to show, it
  /// returns after hiding the effects.
  /// </summary>
  public void SetGameItemExpResult()
  {
    this._gameItemExperienceMeterThumb.SetActive(false);
    this._gameItemExperienceFullEffect.SetActive(false);
    if (this.state.selectedGameItem == null || this.state.gameItemExperience == null || !this._isGameItemSelected)
    {
      return;
    }

    if (this._gameItemTweener != null)
    {
      this._gameItemTweener.Kill();
      this._gameItemTweener = null;
    }

    this.state.selectedGameItem = MyUserData.Instance.GetUserGameItem(this.state.gameItemExperience.userGameItemId);
    var currentValue = this.state.selectedGameItem.experiencePoint;
    var maxValue = this.state.selectedGameItem.gameItem.maxExperiencePoint;
    this._gameItemCurrentExperience.SetNumber(currentValue);
    this._gameItemMaxExperience.SetNumber(maxValue);
    this._gameItemExperienceMaxIcon.SetActive(this.state.selectedGameItem.isMaxExperiencePoint);
    this._gameItemExperienceMeter.value =(float) currentValue / (float) maxValue;
  }

  /// <summary>
  /// Zeroes the tweener's number and display so PlayCoinAnimation counts up from 0.
  /// </summary>
  public void SetupCoin()
  {
    this._coin.Clear();
    this._coin.number = 0L;
    this._coin.SetNumber(0L);
  }

  public void PlayCoinAnimation(CompleteDelegate coinComplete = null)
  {
    // Counts from the shown number up to getCoin over _numberAnimTime, then calls back.
    this._coin.TweenTo(this.state.getCoin, this._numberAnimTime, EaseType.Linear, NumberImageTweener.ResetType.Complete, () =>
    {
      if (coinComplete != null)
      {
        coinComplete();
      }
    }, null);
  }

  /// <summary>
  /// Stops the coin tween and shows getCoin directly.
  /// </summary>
  private void SetCoinResult()
  {
    this._coin.Stop();
    this._coin.SetNumber((long)this.state.getCoin);
  }

  public void UpdateIncentiveItem()
  {
    // The gauge receives the event id and the user's total point before and after the run.
    this._incentiveItem.Setup(this.state.eventId.Value, this.state.dungeonInfo.initTotalUserPoint, this.state.dungeonInfo.totalUserPoint);
  }

  /// <summary>
  /// Zeroes the earned-BP display so PlayGotBPAnimation counts up from 0.
  /// </summary>
  public void SetupGotBP()
  {
    this._gotBP.Clear();
    this._gotBP.number = 0L;
    this._gotBP.SetNumber(0L);
  }

  public void PlayGotBPAnimation(CompleteDelegate gotBPComplete = null)
  {
    var term = this.state.dungeonInfo.GetLastOpenTermData();
    // Earned BP is the term's total minus the point held before the run; a total of 1500 with 1200
    // before shows 300.
    var value = this.state.dungeonInfo.GetTermTotalPoint(EventPointType.BP, term.termNumber) -
                this.state.dungeonInfo.initUserPoint;
    this._gotBP.TweenTo(value, this._numberAnimTime, EaseType.Linear, NumberImageTweener.ResetType.Complete, () =>
    {
      if (gotBPComplete != null)
      {
        gotBPComplete();
      }
    }, null);
  }

  private void SetGotBPResult()
  {
    this._gotBP.Stop();
    // Stops the tween and shows gotUserPoint as the final value.
    this._gotBP.SetNumber(this.state.dungeonInfo.gotUserPoint);
  }

  public void UpdatePersonalBPRanking()
  {
    // Without dungeon info the widget shows zeros, and a missing before or after ranking shows
    // rank 0.
    if (this.state.dungeonInfo == null)
    {
      this._personalBPRanking.SetUp(0L, 0L, 0L);
      return;
    }
    var prevRanking = this.state.dungeonInfo.rankingBefore;
    var ranking = this.state.dungeonInfo.rankingAfter;
    var prevRank = prevRanking != null ? prevRanking.rank : 0;
    var rank = ranking != null ? ranking.rank : 0;
    // The point starts at initUserPoint, and CoShowResult later tweens it to the term total.
    var point = this.state.dungeonInfo.initUserPoint;
    this._personalBPRanking.SetUp(prevRank, rank, point);
  }

  public void UpdateTeamBPRanking()
  {
    if (this.state.dungeonInfo == null)
    {
      this._teamBPRanking.SetUp(0L, 0L, 0L);
      return;
    }
    var prevRanking = this.state.dungeonInfo.teamRanking;
    var ranking = this.state.dungeonInfo.teamRankingAfter;
    var prevRank = prevRanking != null ? prevRanking.rank : 0;
    var rank = ranking != null ? ranking.rank : 0;
    // The team point likewise starts at initTeamPoint and is later tweened to the team term total.
    var point = this.state.dungeonInfo.initTeamPoint;
    this._teamBPRanking.SetUp(prevRank, rank, point);
  }

  public void UpdateFloorRanking()
  {
    if (this.state.dungeonInfo == null)
    {
      this._floorRanking.SetUp(0L, 0L, 0L);
      return;
    }
    var prevRanking = this.state.dungeonInfo.beforeFloorRanking;
    var ranking = this.state.dungeonInfo.afterFloorRanking;
    var prevRank = prevRanking != null ? prevRanking.rank : 0;
    var rank = ranking != null ? ranking.rank : 0;
    // The floor point comes from the after ranking, and CoShowResult does not animate it.
    var point = ranking != null ? ranking.point : 0;
    this._floorRanking.SetUp(prevRank, rank, point);
  }

  public void UpdateBPBreakMeter(int currentValue, int maxValue)
  {
    this._breakMeter.Setup(currentValue, maxValue);
  }

  public void PlayBPBreakMeterAnimation(CompleteDelegate breakGaugeComplete = null)
  {
    // With no fever data after the run, the phase finishes at once.
    if (this.state.teamEventFever == null)
    {
      if (breakGaugeComplete != null)
      {
        breakGaugeComplete();
      }
      return;
    }
    // The gauge animates if the fever has expired, or if it was below full before the run. It
    // is skipped when it was already full before and after.
    var isFinishAnimation = !this.state.teamEventFever.IsExpired();
    var beforeFeverPercent = this.GetFeverGagePercentFromData(this.state.dungeonInfo.beforeTeamFever);
    var afterFeverPercent = this.GetFeverGagePercentFromData(this.state.teamEventFever);
    // Traces: expired with before 1.0 and after 0.3 plays; not expired with the same values skips;
    // a before value of 0.4 plays in either case; both values at or above 1.0 skip.
    if (beforeFeverPercent >= 1.0f && afterFeverPercent >= 1.0f)
    {
      isFinishAnimation = true;
    }
    var needPlayAnimation = beforeFeverPercent < 1.0f;
    if (!isFinishAnimation || isFinishAnimation && needPlayAnimation)
    {
      this._breakMeter.PlayGaugeAnimationInSpeed((int)this.state.teamEventFever.point, () =>
      {
        if (breakGaugeComplete != null)
        {
          breakGaugeComplete();
        }
      }, 100f);
    }
    else
    {
      if (breakGaugeComplete != null)
      {
        breakGaugeComplete();
      }
    }
  }

  /// <summary>
  /// Replaces any callback from ShowResult and stops both playback coroutines by name. It writes
  /// final values into earned BP, both rank totals, the incentive gauge, coin, chest rows, the
  /// ability meter and the game item. The rank-up popup and the fever gauge are left to
  /// CoSkipResultAnimation.
  /// </summary>
  public void SkipResultAnimation(CompleteDelegate onComplete)
  {
    this._onComplete = onComplete;
    this.StopCoroutine("CoShowResult");
    this.StopCoroutine("CoPlayChestOpen");
    var term = this.state.dungeonInfo.GetLastOpenTermData();
    var value = this.state.dungeonInfo.GetTermTotalPoint(EventPointType.BP, term.termNumber) -
                this.state.dungeonInfo.initUserPoint;
    this._gotBP.Stop();
    this._gotBP.SetNumber(value);

    this._personalBPRanking.SetResult(this.state.dungeonInfo.GetTermTotalPoint(EventPointType.BP, term.termNumber));
    this._teamBPRanking.SetResult(this.state.dungeonInfo.GetTeamTermTotalPoint(EventPointType.BP, term.termNumber));
    this._incentiveItem.SetResult();

    this._coin.Stop();
    this._coin.SetNumber((long)this.state.getCoin);

    foreach (var item in this._chestListItems)
    {
      if (item != null)
      {
        item.SetResult();
      }
    }

    this._abilityMeter.SetResult();
    this.SetGameItemExpResult();
    this.StartCoroutine("CoSkipResultAnimation");
  }

  private IEnumerator CoSkipResultAnimation()
  {
    yield return new WaitForSeconds(0.1f);

    // The popup opens here only if the ability phase had not already finished it; with no rank-up,
    // the flag is simply set.
    if (!this._isFinishedRankUpAnimation && this.state.isRankup)
    {
      PlayerRankupPopupWindow.Open(
        this.state.beforePlayer,
        this.state.player,
        (() =>
        {
          this._isFinishedRankUpAnimation = true;
        }),
        null
      );
    }
    else
    {
      this._isFinishedRankUpAnimation = true;
    }

    while (!this._isFinishedRankUpAnimation)
    {
      yield return 0;
    }

    yield return new WaitForSeconds(0.5f);

    // If the fever gauge was mid-animation it snaps to its result; otherwise the animation is
    // started here and waited on.
    if (this._isPlayingSmashGauge)
    {
      this._breakMeter.SetResult((int)this.state.teamEventFever.point, (int)this.state.teamEventFever.maxPoint);
      this._isPlayingSmashGauge = false;
    }
    else
    {
      this._isPlayingSmashGauge = true;
      this.PlayBPBreakMeterAnimation(() =>
      {
        this._isPlayingSmashGauge = false;
      });
    }

    while (this._isPlayingSmashGauge)
    {
      yield return 0;
    }

    // A short pause before the callback, which is then cleared so it runs once.
    yield return new WaitForSeconds(0.2f);

    if (this._onComplete != null)
    {
      this._onComplete();
      this._onComplete = null;
    }
  }

  /// <summary>
  /// Unsubscribes from the table's reposition event before destroying the rows.
  /// </summary>
  public void Clear()
  {
    this._chestListRoot.onReposition -= this.OnRepositionChestList;
    this.ClearChestList();
  }

  public void ClearChestList()
  {
    if (this._chestListItems is not {Count: > 0})
    {
      return;
    }

    for (int i = 0; i < this._chestListItems.Count; i++)
    {
      // Destroys each row object, then empties the list; a null or empty list is left alone.
      Destroy(this._chestListItems[i].gameObject);
    }
    this._chestListItems.Clear();
  }

  /// <summary>
  /// Returns the fill fraction of a fever gauge, point over max; for example, 30 of 120 gives 0.25.
  /// Null data or a max of 0 or less gives 0, so such a gauge counts as not full.
  /// </summary>
  private float GetFeverGagePercentFromData(TeamEventFeverPointDetailData data)
  {
    if (data == null)
    {
      return 0.0f;
    }

    if (data.maxPoint <= 0)
    {
      return 0.0f;
    }

    return (float)data.point / (float)data.maxPoint;
  }
}
