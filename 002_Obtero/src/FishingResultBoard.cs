/*
 * Builds and plays the fishing result board. Setup reads the fishing state once to fill the two
 * rankings, the gained BP and ability, the ability gauge, the next-reward panel and the game item
 * XP gauge. Play then runs CoPlay through up to three stages: the reward animation (only when a
 * reward applies), the ability fly-in and gauge rise, and the game item XP rise. _animationStatus
 * marks the current stage so Skip can finish it early, and _requireSkip is a flag the coroutines
 * poll between waits. Setup must run before Play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero;
using Beltelio.Util;
using Obtero.Common;
using static Obtero.Const;
using Beltelio;
using Beltelio.Scene;

public class FishingResultBoard : BaseScript
{
    /// <summary>
    /// True from Play until OnCompleteAnimation; callers such as FishingResultBpAndBoard poll it to
    /// know when the board has finished.
    /// </summary>
    public bool isPlaying
    {
        get;
        private set;
    }

    /// <summary>
    /// Stage CoPlay is in, read by Skip to decide what to jump to its end; BoardInfo has no case in
    /// Skip and relies on CoShowBoardInfo polling _requireSkip.
    /// </summary>
    public enum AnimationStatus
    {
        None = 0,
        Incentive = 2,
        BoardInfo = 3,
        GameItem = 4,
    }

    [SerializeField]
    private FishingResultRankingViewer _userRanking;
    [SerializeField]
    private FishingResultRankingViewer _teamRanking;
    [SerializeField]
    private FishingResultIncentiveItem _nextIncentive;

    [SerializeField]
    private FishingGotIncentiveAnimation _gotIncentiveAnimation;

    /// <summary>
    /// 獲得BP値
    /// </summary>
    [SerializeField]
    private NumberImage _gotBattlePoint;

    /// <summary>
    /// 獲得アビリティアイコン
    /// </summary>
    [SerializeField]
    private SpriteResizer _abilityIcon;
    /// <summary>
    /// 獲得アビリティ値
    /// </summary>
    [SerializeField]
    private NumberImage _gotAbilityNumber;
    [SerializeField]
    private UILabel _gotAbilityNumberForEffect;
    /// <summary>
    /// 獲得アビリティ飛翔アニメーション
    /// </summary>
    [SerializeField]
    private FlyObjectAnimation _gotAbilityFlyAnimation;
    /// <summary>
    /// 修行アビリティビュワー
    /// </summary>
    [SerializeField]
    private PracticeAbilityViewer _abilityViewer;
    /// <summary>
    /// 修行アビリティゲージモーション
    /// </summary>
    [SerializeField]
    private MotionObject _abilityGaugeMotion;

    /// <summary>
    /// ゲームアイテム 現在の経験値
    /// </summary>
    [SerializeField]
    private NumberImageTweener _gameItemCurrentXp;
    /// <summary>
    /// ゲームアイテム 最大の経験値
    /// </summary>
    [SerializeField]
    private NumberImage _gameItemMaxXp;
    [SerializeField]
    private GameObject _gameItemXpFullEffect;
    [SerializeField]
    private UISlider _gameItemXpMeter;
    [SerializeField]
    private GameObject _gameItemXpMeterThumb;
    [SerializeField]
    private GameObject _gameItemXpMaxIcon;
    /// <summary>
    /// ゲームアイテムを装備してない時
    /// </summary>
    [SerializeField]
    private GameObject _noSelectGameItem;
    [SerializeField]
    private ItemIcon _gameItemIcon;

    [SerializeField]
    private GameObject _skipButton;

    public delegate void CompleteDelegate();

    /// <summary>
    /// Set by Skip; each stage clears it when it starts, so a tap shortens only the stage that is
    /// running.
    /// </summary>
    private bool _requireSkip;
    private bool _hasIncentive = false;
    private AnimationStatus _animationStatus = AnimationStatus.None;
    /// <summary>
    /// Meter tween started by CoShowGameItemUpgrade, kept so SetGameItemXpResult can kill it before
    /// its OnComplete runs.
    /// </summary>
    private Tweener _gameItemTweener = null;
    private const float NumberAnimTime = 0.5f;

    private CompleteDelegate _onComplete;

    /// <summary>
    /// Prepares every widget from the current fishing state without animating; Play depends on the
    /// _hasIncentive value set here.
    /// </summary>
    public void Setup()
    {
        var state = FishingService.New().GetState();
        var abilityType = state.abilityType.Value;

        // prevIncentive is the reward that was next at the pre-game point total; the reward
        // animation is only prepared when it carries products.
        var prevIncentive = GetPrevIncentive();
        var gotIncentiveList = GetIncentiveList();
        var nextIncentive = GetNextIncentive();

        _hasIncentive = SetupIncentiveAnimation(prevIncentive, gotIncentiveList, nextIncentive);

        // The next-reward panel starts at pre-game progress; CoShowIncentive moves it to the
        // post-game total after the reward animation.
        SetupNextIncentive(prevIncentive, state.miniGame.initUserPoint);

        var upperAbility = state.beforePlayer.GetUpperAbility(abilityType) + state.beforePlayer.GetUpperAbilityBonus();
        var beforeAbility = state.beforePlayer.GetAbilityValue(abilityType);
        var beforePercent = state.beforePlayer.GetAbilityGaugePercent(abilityType);
        var afterAbility = state.player.GetAbilityValue(abilityType);
        // Whole ability steps gained are added to the new gauge percent, e.g. before 10 at 0.4 and
        // after 12 at 0.3 gives afterPercent 2.3 against beforePercent 0.4.
        var afterPercent = (afterAbility - beforeAbility) + state.player.GetAbilityGaugePercent(abilityType);
        _abilityViewer.Set(abilityType, beforeAbility, afterAbility, upperAbility, beforePercent, afterPercent);
        _gotAbilityFlyAnimation.Setup();

        // One term number serves both ranking titles.
        var eventTermNumber = GetEventTermNumber();
        // ランキング
        if(state.miniGame.rankingAfter != null)
        {
            _userRanking.Setup(eventTermNumber, state.fishingInfo.rankingAfter.rank, state.fishingInfo.rankingAfter.point);
        }
        else
        {
            Debug.LogError("沒有排名的結算畫面很奇怪");
        }

        if (state.fishingInfo.teamRankingAfter != null)
        {
            _teamRanking.Setup(eventTermNumber, state.fishingInfo.teamRankingAfter.rank, state.fishingInfo.teamRankingAfter.GetPoint(EventPointType.BP));
        }
        else
        {
            Debug.LogError("沒有排名的結算畫面很奇怪");
        }

        // BP加分
        if (_gotBattlePoint != null)
        {
            _gotBattlePoint.number = state.miniGame.gotUserPoint;
        }

        // 獲得ステータス
        if (_abilityIcon != null)
        {
            _abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(abilityType);
        }
        if (_gotAbilityNumber != null)
        {
            _gotAbilityNumber.number = state.additionalAbilityPoint;
        }
        if (_gotAbilityNumberForEffect != null)
        {
            _gotAbilityNumberForEffect.text = state.additionalAbilityPoint.ToString();
        }

        SetupGameItemGauge();

        // Stays hidden until Play shows it.
        _skipButton.SetActive(false);
    }

    /// <summary>
    /// Picks the term number for the ranking titles: an Open term gives its own number, an End term
    /// gives the highest term number of the event, any other type gives 1. Without term data the
    /// term whose start or end lies nearest to now is used, or 1 when the event has no terms.
    /// </summary>
    private int GetEventTermNumber()
    {
        var state = FishingService.New().GetState();
        var term = state.miniGame.GetTermData();
        var eventId = state.miniGame.eventId;
        if (term != null)
        {
            var termNumber = term.termNumber;
            if (term.termType == EventTermLargeData.TermType.Open)
            {
                return termNumber;
            }
            else if (term.termType == EventTermLargeData.TermType.End)
            {
                // For terms numbered 1, 2 and 3 this returns 3, whatever order they are listed in.
                var terms = MasterDataManager.GetEventTerms(eventId);
                var maxTermNumber = 0;
                foreach (var t in terms)
                {
                    if (maxTermNumber < t.termNumber)
                    {
                        maxTermNumber = t.termNumber;
                    }
                }
                return maxTermNumber;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            var terms = MasterDataManager.GetEventTerms(eventId);
            if (terms == null)
            {
                return 1;
            }
            // Example: term 1 ends two days before now and term 2 starts one day after now, so
            // term 2 is nearer and is returned.
            var now = DateTimeUtil.Now;
            var dist = double.MaxValue;
            var termNumber = 1;
            foreach (var t in terms)
            {
                var startDist = System.Math.Abs((now - t.startAt).TotalSeconds);
                var endDist = System.Math.Abs((now - t.endAt).TotalSeconds);
                var d = System.Math.Min(startDist, endDist);
                // Strict comparison, so on a tie the earlier term in the list is kept.
                if (dist > d)
                {
                    dist = d;
                    termNumber = t.termNumber;
                }
            }

            return termNumber;
        }
    }

    /// <summary>
    /// Returns whether a reward animation was set up; it targets the next-reward panel's transform
    /// so the animation can run toward it.
    /// </summary>
    private bool SetupIncentiveAnimation(MiniGameResultController.GotItemParam prevIncentive, List<MiniGameResultController.GotItemParam> gotIncentive,
                                         MiniGameResultController.GotItemParam nextIncentive)
    {
        if (prevIncentive != null && prevIncentive.products.Count > 0)
        {
            _gotIncentiveAnimation.Setup(prevIncentive, gotIncentive, nextIncentive, _nextIncentive.transform);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Restarts from the None stage and runs CoPlay; onComplete is stored and invoked once when the
    /// run ends.
    /// </summary>
    public void Play(CompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        _skipButton.SetActive(true);
        _animationStatus = AnimationStatus.None;
        isPlaying = true;
        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        if (_hasIncentive)
        {
            _animationStatus = AnimationStatus.Incentive;
            yield return StartCoroutine(CoShowIncentive());
            // Cleared here so a tap made during the reward animation does not also cut the pause
            // after it. The first 0.1 s always runs; the next two are dropped once a skip arrives,
            // so the pause is 0.1 to 0.3 s.
            _requireSkip = false;
            yield return new WaitForSeconds(0.1f);
            if (!_requireSkip)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (!_requireSkip)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Board and game item stages run whether or not a reward applied.
        _animationStatus = AnimationStatus.BoardInfo;
        yield return StartCoroutine(CoShowBoardInfo());

        _animationStatus = AnimationStatus.GameItem;
        yield return StartCoroutine(CoShowGameItemUpgrade());

        OnCompleteAnimation();
    }

    /// <summary>
    /// Plays the reward animation, waits until it stops, then points the next-reward panel at the
    /// reward after the post-game total.
    /// </summary>
    private IEnumerator CoShowIncentive()
    {
        if (_hasIncentive)
        {
            _gotIncentiveAnimation.Play();
            
            // 次の報酬どうにするか
            yield return new WaitForEndOfFrame();
            // Hidden one frame after the animation starts; it becomes active again only if
            // SetupNextIncentive finds a next reward with a product.
            _nextIncentive.gameObject.SetActive(false);

            while (_gotIncentiveAnimation.isPlaying)
            {
                yield return 0;
            }
            
            var nextIncentive = GetNextIncentive();
            var state = FishingService.New().GetState();

            SetupNextIncentive(nextIncentive, state.miniGame.totalUserPoint);
        }
    }

    /// <summary>
    /// Runs the ability fly animation to its end, then the gauge rise, which a skip replaces by the
    /// final gauge state.
    /// </summary>
    private IEnumerator CoShowBoardInfo()
    {
        _requireSkip = false;

        if (_gotAbilityFlyAnimation != null)
        {
            _gotAbilityFlyAnimation.Play();
            // This wait is not cut short by _requireSkip; the flag is only checked once the flight
            // ends.
            while (_gotAbilityFlyAnimation.isFlying)
            {
                yield return 0;
            }
        }

        if (_requireSkip)
        {
            _abilityViewer.SetResult(false);
        }
        else
        {
            bool waiting = true;
            // The loop ends either when the gauge rise calls back or when a skip is requested,
            // which then snaps the viewer to its result.
            _abilityViewer.PlayAbilityUp(null, () => { waiting = false; });
            while (waiting && !_requireSkip)
            {
                yield return 0;
            }

            if (_requireSkip)
            {
                _abilityViewer.SetResult(false);
            }
        }
    }

    /// <summary>
    /// Shows the equipped game item's current XP, maximum and fill ratio, or zeros and the "none
    /// equipped" object when no item is selected.
    /// </summary>
    private void SetupGameItemGauge()
    {
        // 文言 弓の経験値
        var state = FishingLogic.GetState();
        if (state.selectedGameItem == null)
        {
            // ゲームアイテム装備していない
            _noSelectGameItem.SetActive(true);
            _gameItemIcon.gameObject.SetActive(false);
            _gameItemCurrentXp.SetNumber(0);
            _gameItemMaxXp.SetNumber(0);
            _gameItemXpMeter.value = 0;
            _gameItemXpMaxIcon.SetActive(false);
        }
        else
        {
            _noSelectGameItem.SetActive(false);
            _gameItemIcon.gameObject.SetActive(true);
            _gameItemIcon.SetGameItemData(state.selectedGameItem);
            var current = state.selectedGameItem.experiencePoint;
            var max = state.selectedGameItem.gameItem.maxExperiencePoint;
            _gameItemCurrentXp.SetNumber(current);
            _gameItemMaxXp.SetNumber(max);
            _gameItemXpMeter.value = (float)current / (float)max;
            _gameItemXpMaxIcon.SetActive(state.selectedGameItem.isMaxExperiencePoint);
        }

        // Thumb and full effect stay off until CoShowGameItemUpgrade animates the gain.
        _gameItemXpMeterThumb.SetActive(false);
        _gameItemXpFullEffect.SetActive(false);
    }

    /// <summary>
    /// Animates the XP number and meter from the current XP to the gained total, capped at the
    /// maximum.
    /// </summary>
    private IEnumerator CoShowGameItemUpgrade()
    {
        var state = FishingLogic.GetState();

        // Nothing to animate without an item, without gained XP, or when the item is already at
        // maximum XP.
        if (state.selectedGameItem == null
            || state.gameItemExperience == null
            || state.selectedGameItem.isMaxExperiencePoint)
        {
            yield break;
        }

        _gameItemXpFullEffect.SetActive(false);
        _gameItemXpMeterThumb.SetActive(true);

        // 現在のユーザーゲームアイテム情報
        var current = state.selectedGameItem.experiencePoint;
        // 加算後経験値
        var upExp = state.gameItemExperience.experiencePoint;
        // 上限
        var max = state.selectedGameItem.gameItem.maxExperiencePoint;
        // Example: current 80, gain 50, max 100 gives endExp 100, so the meter tweens to 1.0.
        var endExp = current + upExp;
        if (endExp > max)
        {
            endExp = max;
        }
        Debug.LogFormat("current exp:{0}, up exp:{1}", current, upExp);

        // Both tweens run on their own; the coroutine ends right after starting them, so CoPlay
        // finishes while the meter is still moving.
        _gameItemCurrentXp.TweenTo(endExp, NumberAnimTime, EaseType.Linear, NumberImageTweener.ResetType.Complete);
        _gameItemTweener = HOTween.To(_gameItemXpMeter, NumberAnimTime, new TweenParms().Prop("value", (float)endExp / (float)max)
                                      .Ease(EaseType.Linear).OnComplete(() =>
                                      {
                                          // ゲーアイテム経験値更新
                                          state.selectedGameItem = MyUserData.Instance.GetUserGameItem(state.gameItemExperience.userGameItemId);
                                          // Item data is fetched again from the user data by its
                                          // id so the max icon and full effect reflect the stored
                                          // XP after the gain.
                                          var isFull = state.selectedGameItem.isMaxExperiencePoint;
                                          _gameItemXpMaxIcon.SetActive(isFull);
                                          _gameItemXpMeterThumb.SetActive(false);
                                          _gameItemXpFullEffect.SetActive(isFull);
                                      }));
    }

    /// <summary>
    /// Skip path for the game item stage: stops the meter tween and shows the stored post-gain XP
    /// at once.
    /// </summary>
    private void SetGameItemXpResult()
    {
        //经验条
        _gameItemXpMeterThumb.SetActive(false);
        _gameItemXpFullEffect.SetActive(false);

        // 文言 弓の経験値
        var state = FishingLogic.GetState();
        if (state.selectedGameItem == null || state.gameItemExperience == null)
        {
            return;
        }

        // Killed before the data refresh so the tween's OnComplete cannot later change the icons
        // again.
        if (_gameItemTweener != null)
        {
            _gameItemTweener.Kill();
            _gameItemTweener = null;
        }

        // ゲーアイテム経験値更新
        state.selectedGameItem = MyUserData.Instance.GetUserGameItem(state.gameItemExperience.userGameItemId);
        var current = state.selectedGameItem.experiencePoint;
        var max = state.selectedGameItem.gameItem.maxExperiencePoint;
        _gameItemCurrentXp.SetNumber(current);
        _gameItemMaxXp.SetNumber(max);
        _gameItemXpMaxIcon.SetActive(state.selectedGameItem.isMaxExperiencePoint);
        _gameItemXpMeter.value = (float)current / (float)max;
    }
    
    /// <summary>
    /// Sets the flag for the coroutines; only the reward and game item stages also get an immediate
    /// finish here.
    /// </summary>
    public void Skip()
    {
        _requireSkip = true;
        switch (_animationStatus)
        {
            case AnimationStatus.Incentive:
                _gotIncentiveAnimation.Skip();
                break;
            case AnimationStatus.GameItem:
                SetGameItemXpResult();
                break;
        }
    }

    private void Complete()
    {
        StopAllCoroutines();
        if (_gotAbilityFlyAnimation != null)
        {
            _gotAbilityFlyAnimation.Complete();
        }
        _abilityViewer.SetResult(false);

        OnCompleteAnimation();
    }

    /// <summary>
    /// Ends a run: clears the playing state and stage, hides the skip button, then invokes the
    /// stored callback.
    /// </summary>
    private void OnCompleteAnimation()
    {
        isPlaying = false;
        _skipButton.SetActive(false);
        _animationStatus = AnimationStatus.None;
        
        if (_onComplete != null)
        {
            _onComplete();
            // Cleared after the call so the callback fires at most once per Play.
            _onComplete = null;
        }
    }

    /// <summary>
    /// Measures progress from the previous reward threshold: prevPoint 1000, point 1500 and
    /// currentPoint 1200 give need 500 and got 200, so 300 remain.
    /// </summary>
    private void SetupNextIncentive(MiniGameResultController.GotItemParam incentive, long currentPoint)
    {
        if (incentive != null && incentive.firstProduct != null)
        {
            long needPoint = incentive.point - incentive.prevPoint;
            long gotPoint = currentPoint - incentive.prevPoint;
            _nextIncentive.SetupNextItem(incentive.firstProduct, needPoint, gotPoint);
            _nextIncentive.gameObject.SetActive(true);
        }
        else
        {
            // Without a next reward or product the panel switches to its "no reward" display.
            _nextIncentive.SetNoIncentive();
        }
    }

    #region Scene

    /// <summary>
    /// Drops any pending callback before the base reset so it is not invoked later.
    /// </summary>
    public override void Format()
    {
        _onComplete = null;
        base.Format();
    }

    #endregion

    #region EventState

    /// <summary>
    /// The reward that was next at the pre-game point total, looked up with the event id, raid type
    /// and BP point type.
    /// </summary>
    private MiniGameResultController.GotItemParam GetPrevIncentive()
    {
        var state = FishingService.New().GetState();
        return GetNextIncentive(state.eventId.Value, state.miniGame.eventRaidType, EventPointType.BP, state.miniGame.initUserPoint);
    }

    private List<MiniGameResultController.GotItemParam> GetIncentiveList()
    {
        var state = FishingService.New().GetState();
        return state.miniGame.GetIncentiveList();
    }

    private MiniGameResultController.GotItemParam GetNextIncentive()
    {
        var state = FishingService.New().GetState();
        return state.miniGame.GetNextIncentive();
    }

    /// <summary>
    /// Asks the mini-game state for the next reward above currentPoint for the given event, raid
    /// type and point type.
    /// </summary>
    public MiniGameResultController.GotItemParam GetNextIncentive(int eventId, EventRaidType eventRaidType, EventPointType eventPointType, long currentPoint)
    {
        var state = FishingService.New().GetState();
        return state.miniGame.GetNextIncentive(eventId, eventRaidType, eventPointType, currentPoint);
    }

    #endregion
}
