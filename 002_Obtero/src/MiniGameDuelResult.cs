/*
 * Plays the result screen after a duel mini-game. Setup reads the duel state once and primes every
 * widget with before and after values: the hit point gauge, battle points, team duel points,
 * ranking, reward items, and ability and game item growth. Show runs CoShow, a coroutine that
 * animates the widgets one by one and advances _progression as it goes. Skip and ShowComplete cut
 * the sequence short. ShowComplete stops the coroutine and tween, snaps each widget to its end
 * state, and still runs the reward and rank-up steps CoShow had not reached, through
 * DoAfterSkipReward then DoAfterSkipPlayRankup, which calls the completion callback.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio.Util;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections;
using UnityEngine;


public class MiniGameDuelResult : MiniGameResultBase
{
    /// <summary>
    /// Stages of the show in declared order; ShowComplete and DoAfterSkipReward compare them with
    /// &lt;, so the order matters: anything before PlayingReward means the reward has not played
    /// yet, and anything before AfterPlayRankup means the rank-up popup has not opened.
    /// </summary>
    private enum Progression { BeforeShow, BeforePlayReward, PlayingReward, AfterPlayReward, AfterPlayRankup }

    [SerializeField]
    private MiniGameResultTitle _title;
    [SerializeField]
    private MiniGameHitPointGaugeResult _gauge;
    [SerializeField]
    private MiniGameResultWinBonusWithTimeUp _winBonus;
    [SerializeField]
    private MiniGameResultGetBattlePoint _getBattlePoint;
    [SerializeField]
    private MiniGameResultTotalBattlePoint _totalPersonalBattlePoint;
    [SerializeField]
    private GameObject _hasValueGetDuelPointRoot;
    [SerializeField]
    private GameObject _noValueGetDuelPointRoot;
    [SerializeField]
    private GameObject _hasValueTotalDuelPointRoot;
    [SerializeField]
    private GameObject _noValueTotalDuelPointRoot;
    [SerializeField]
    private MiniGameResultPoint _getDuelGamePoint;
    [SerializeField]
    private UILabel _getDuelPointSuffix;
    [SerializeField]
    private UILabel _gameIndex;
    [SerializeField]
    private MiniGameResultPoint _totalBattingPoint;
    [SerializeField]
    private MiniGameResultPoint _totalPitchingPoint;
    [SerializeField]
    private MiniGameResultRewardItemAnimationController _resultRewardItem;
    [SerializeField]
    private PracticeAbilityViewer _abilityViewer;
    [SerializeField]
    private PracticeGameItemViewer _gameItemViewer;

    /// <summary>
    /// Replaces whatever the inspector assigned to the two viewers with copies loaded from
    /// Resources and parented under this object, so Setup and the show always drive those
    /// instances.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // as the prefab held them: the ability and game item viewers with their gauges (deeper than the placeholders reach)
        _abilityViewer = Instantiate(Resources.Load<PracticeAbilityViewer>("PracticeAbilityViewer"), transform);
        _gameItemViewer = Instantiate(Resources.Load<PracticeGameItemViewer>("PracticeGameItemViewer"), transform);
    }
    [SerializeField]
    private MiniGameResultRank _userRank;
    [SerializeField]
    private MiniGameResultGetAbilityAnimation _gotAbilityAnimation;
    [SerializeField]
    private GameObject _afterRewardItems;
    [SerializeField]
    private GameObject _abilityTarget;
    [SerializeField]
    private ColorObject _alphaShield;
    /// <summary>
    /// Read by Skip to refuse skipping before the show starts, while the reward animation plays,
    /// and once the rank-up stage is reached.
    /// </summary>
    private Progression _progression;
    private DuelState _state;
    /// <summary>
    /// The gauge tween started in CoShow; ShowComplete kills it so the gauge can be set to its
    /// final value directly.
    /// </summary>
    private Tweener _tweener;
    private Coroutine _showCoroutine;
    private IEnumerator _winBonusShowPoint;
    private IEnumerator _winBonusShootPoint;
    /// <summary>
    /// Rival life after the duel; zero or below means the rival was beaten, which turns on the win
    /// bonus in both CoShow and ShowComplete.
    /// </summary>
    private int _remainLife;
    /// <summary>
    /// Battle points granted for beating the rival, taken from the after-duel level's
    /// destroyBonusPoint; zero when that level data is missing.
    /// </summary>
    private int _pointBonus;
    /// <summary>
    /// Local position the ability target is reset to on every Setup.
    /// </summary>
    private Vector3 _abilityTargetPosition = new Vector3(22f, -40f, 0f);
    /// <summary>
    /// When true, CoShow stops waiting for the ability and game item gauges to finish; Setup clears
    /// it.
    /// </summary>
    private bool _skipAbility;
    /// <summary>
    /// Set while ShowComplete's completion chain runs so a repeated Skip does nothing; cleared
    /// again when the chain reaches DoAfterSkipPlayRankup.
    /// </summary>
    private bool _isProgressComplete;
    // ついで
    private MiniGameResultController.OnCompleteDelegate _onAllItemsGrewUp;
    public void SetAllItemsGrewUpCallback(MiniGameResultController.OnCompleteDelegate callback)
    {
        _onAllItemsGrewUp = callback;
    }

    /// <summary>
    /// Puts progression back to BeforeShow, then loads the duel state; if the state has no
    /// mini-game it logs and returns with the widgets left unprimed.
    /// </summary>
    public override void Setup()
    {
        _progression = Progression.BeforeShow;
        base.Setup();

        _state = DuelLogic.GetState();
        if (_state.miniGame == null)
        {
            Debug.LogError("state.minigame is null");
            return;
        }
        // The last open term selects which term's battle point totals are shown.
        EventTermLargeData lastTermData = _state.miniGame.GetLastOpenTermData();

        var duelInfo = _state.duelInfo;

        // The before-duel rival gives the gauge its starting level, life and remaining life; the
        // after-duel rival gives the target life and the reward level.
        var userRival = _state.duelInfo.beforeUserRival;
        var nextUserRival = _state.duelInfo.afterUserRival;

        var nextLevelData = _state.duelInfo.afterUserRival.levelData;
        _remainLife = nextUserRival.remainLife;
        if (nextLevelData != null)
        {
            _pointBonus = nextLevelData.destroyBonusPoint;
        }
        else
        {
            _pointBonus = 0;
            Debug.LogError("level Data is null");
        }

        // The strongest rival's life becomes the gauge's largest value; if none is found that
        // value is left untouched.
        var maxLifeRivalLevelData = MasterDataManager.GetStrongestRival(_state.eventId.Value);
        if (maxLifeRivalLevelData != null)
        {
            _gauge.largestHitPoint = maxLifeRivalLevelData.life;
        }
        // The last argument is true for every rival type except Bonus.
        _gauge.Setup(userRival.levelData.level, userRival.levelData.life, userRival.remainLife, userRival.rivalData.type != RivalData.Type.Bonus);

        // The starting total is the initial user points only if the mini-game began in this same
        // term, otherwise zero: initTermNumber 3 with 1200 points and last term 3 gives 1200,
        // while last term 4 gives 0.
        var initPoint = _state.miniGame.initTermNumber == lastTermData.termNumber ? _state.miniGame.initUserPoint : 0;
        _totalPersonalBattlePoint.Setup(initPoint, _state.miniGame.GetTermTotalPoint(EventPointType.BP, lastTermData.termNumber));
        long getPoint = _state.miniGame.GetTermTotalPoint(EventPointType.BP, lastTermData.termNumber) - initPoint;
        // On a win the bonus is taken out of the gained points here because CoShow adds it back
        // after the bonus animation: total 1500, start 1200, bonus 100 starts the counter at 200
        // and ends it at 300.
        if (_remainLife <= 0)
        {
            _getBattlePoint.Setup(getPoint - _pointBonus);
        }
        else
        {
            _getBattlePoint.Setup(getPoint);
        }

        // Only Batting and the two pitching types set the suffix; any other type leaves the
        // label's text as it was.
        if (duelInfo.miniGameType == MinigameType.Batting)
        {
            _getDuelPointSuffix.text = Localization.instance.Get("duel_minigame_result_get_batting");
        }
        else if (duelInfo.miniGameType == MinigameType.PitchingDuel || duelInfo.miniGameType == MinigameType.PitchingDuelLeft)
        {
            _getDuelPointSuffix.text = Localization.instance.Get("duel_minigame_result_get_pitching");
        }
        //デュエルポイントがない場合の表示切り替え
        if (duelInfo.teamEventDuelPoint != null)
        {
            _hasValueTotalDuelPointRoot.SetActive(true);
            _noValueTotalDuelPointRoot.SetActive(false);
            _hasValueGetDuelPointRoot.SetActive(true);
            _noValueGetDuelPointRoot.SetActive(false);

            // The game number goes through StrConvNumToWide before being placed into the localized
            // format.
            _gameIndex.text = string.Format(Localization.instance.Get("duel_minigame_result_game_index"), StringUtil.StrConvNumToWide(duelInfo.teamEventDuelPoint.gameNumber));

            //獲得ポイント計算 & setup
            long getTepPoint = System.Math.Max(duelInfo.additionalBattingPoint, duelInfo.additionalPitchingPoint);
            _getDuelGamePoint.Setup(0, getTepPoint);

            //獲得ポイント計算 & setup ここまで


            if (duelInfo.miniGameType == MinigameType.Batting)
            {
                _totalBattingPoint.Setup(duelInfo.teamEventDuelPoint.battingPoint - duelInfo.additionalBattingPoint, duelInfo.teamEventDuelPoint.battingPoint);
                _totalPitchingPoint.SetupStatic(duelInfo.teamEventDuelPoint.pitchingPoint, Color.black);

            }
            else if (duelInfo.miniGameType == MinigameType.PitchingDuel || duelInfo.miniGameType == MinigameType.PitchingDuelLeft)
            {
                _totalBattingPoint.SetupStatic(duelInfo.teamEventDuelPoint.battingPoint, Color.black);
                _totalPitchingPoint.Setup(duelInfo.teamEventDuelPoint.pitchingPoint - duelInfo.additionalPitchingPoint, duelInfo.teamEventDuelPoint.pitchingPoint);
            }
            else
            {
                _totalBattingPoint.SetupStatic(duelInfo.teamEventDuelPoint.battingPoint, Color.black);
                _totalPitchingPoint.SetupStatic(duelInfo.teamEventDuelPoint.pitchingPoint, Color.black);
            }

        }
        else
        {
            _hasValueTotalDuelPointRoot.SetActive(false);
            _noValueTotalDuelPointRoot.SetActive(true);
            _hasValueGetDuelPointRoot.SetActive(false);
            _noValueGetDuelPointRoot.SetActive(true);

        }

        //順位
        Color upRank = new Color(255f / 255f, 0.258f, 0f / 255f, 255f / 255f);
        Color holdRank = new Color(0f / 255f, 0f / 255f, 0f / 255f, 255f / 255f);
        _userRank.gameObject.SetActive(true);
        string title = string.Format(Localization.instance.Get("minigame_result_ranking_team_battle"), duelInfo.GetLastOpenTermName());
        _userRank.SetTitle(title);

        // Both ranking snapshots are needed to animate a change; if either is missing the widget
        // shows no rank.
        if (duelInfo.rankingBefore != null && duelInfo.rankingAfter != null)
        {
            _userRank.Setup((int)duelInfo.rankingBefore.rank, (int)duelInfo.rankingAfter.rank, false);

            // A smaller rank number after the duel is an improvement and gets upRank; an equal or
            // larger number uses the black holdRank.
            if (duelInfo.rankingBefore.rank > duelInfo.rankingAfter.rank)
            {
                _userRank.SetCurrentRankColor(upRank);
            }
            else
            {
                _userRank.SetCurrentRankColor(holdRank);
            }
        }
        else
        {
            _userRank.SetupNoRank();
        }


        // Normal rivals show the reward item panel at the default position; Bonus rivals hide it
        // and raise the items below it. Other types change neither.
        if (nextUserRival.rivalData.type == RivalData.Type.Normal)
        {
            _afterRewardItems.transform.localPosition = Vector3.zero;

            var itemObject = _resultRewardItem.gameObject;
            itemObject.SetActive(true);
            // Reward for the level after the new one; may be null, which the branches below
            // handle.
            var nextIncentive = MasterDataManager.GetNextRivalLevelIncentiveProducts(duelInfo.eventId, nextLevelData.rivalId, nextLevelData.level);

            // On a win the panel gets the reward just earned, marked as got, plus the next reward
            // and its condition text, empty when there is none.
            if (nextUserRival.remainLife <= 0)
            {
                var getData = MasterDataManager.GetBeforeRivalLevelIncentiveProducts(duelInfo.eventId, nextLevelData.rivalId, nextLevelData.level);
                _resultRewardItem.Setup(getData, getData.GetConditionText(), true, nextIncentive, nextIncentive != null ? nextIncentive.GetConditionText() : string.Empty);
            }
            else
            {
                // nextIncentive が未定義だったら報酬は表示しない.
                if (nextIncentive != null)
                {
                    var currentData = MasterDataManager.GetBeforeRivalLevelIncentiveProducts(duelInfo.eventId, nextLevelData.rivalId, nextLevelData.level);
                    _resultRewardItem.Setup(currentData, currentData.GetConditionText(), false, null, string.Empty);
                }
            }
        }
        else if (nextUserRival.rivalData.type == RivalData.Type.Bonus)
        {
            _afterRewardItems.transform.localPosition = new Vector3(0f, 90f, 0f);
            var itemObject = _resultRewardItem.gameObject;
            itemObject.SetActive(false);
        }

        // Values come from the before and after player snapshots; the cap is the upper ability
        // plus the upper ability bonus.
        var ability = _state.abilityType.Value;
        var upperAbility = _state.beforePlayer.GetUpperAbility(ability) + _state.beforePlayer.GetUpperAbilityBonus();
        var beforeAbility = _state.beforePlayer.GetAbilityValue(ability);
        var afterAbility = _state.player.GetAbilityValue(ability);
        var beforeTime = _state.beforePlayer.GetAbilityGaugePercent(ability);
        // afterTime adds the whole-level gain to the new gauge value, so a gain of 2 with new
        // gauge value g gives 2 + g, while beforeTime is the old gauge value alone.
        var afterTime = (afterAbility - beforeAbility) + _state.player.GetAbilityGaugePercent(ability);

        _skipAbility = false;

        _abilityViewer.Set(ability, beforeAbility, afterAbility, upperAbility, beforeTime, afterTime);

        _gotAbilityAnimation.Setup(ability, _state.additionalAbilityPoint);

        // Without grown item data both the id and the experience fall back to 0, and id 0 is what
        // gets looked up.
        var userGameItemId = _state.grewUpGameItemExperienceData != null ? _state.grewUpGameItemExperienceData.userGameItemId : 0;
        var addExperience = _state.grewUpGameItemExperienceData != null ? _state.grewUpGameItemExperienceData.experiencePoint : 0;
        var gameItem = MyUserData.Instance.GetUserGameItem(userGameItemId);

        _gameItemViewer.Set(gameItem, addExperience);

        // Restores the ability target position and hides the shield on each Setup, undoing what a
        // previous show may have left.
        _abilityTarget.transform.localPosition = _abilityTargetPosition;
        _alphaShield.gameObject.SetActive(false);
    }

    /// <summary>
    /// The handle is kept so ShowComplete can stop this run.
    /// </summary>
    public override Coroutine Show(MiniGameResultController.OnCompleteDelegate onComplete)
    {
        _showCoroutine = StartCoroutine(CoShow(onComplete));

        return _showCoroutine;
    }

    /// <summary>
    /// Each step starts a widget, waits until its isPlaying turns false, then pauses briefly:
    /// title, gained points, gauge, win bonus, personal total, duel points, reward, ability, game
    /// item, rank-up, ranking.
    /// </summary>
    protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;

        // From here Skip is accepted until the reward starts playing.
        _progression = Progression.BeforePlayReward;

        float showTime = 0.3f;
        _title.Play();
        while (_title.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        _getBattlePoint.Play(showTime);
        while (_getBattlePoint.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.3f);


        // The gauge tweens to _remainLife; while it runs the gauge sound repeats every 0.02 s, its
        // pitch rising by the step each time until it reaches the maximum.
        _gauge.UseSlowSlider(true);
        _tweener = _gauge.To(_remainLife, showTime, null);

        var pitch = SeId.GaugeUp.GetMinPitch();
        var pitchMax = SeId.GaugeUp.GetMaxPitch();
        var pitchUp = SeId.GaugeUp.GetUpPitch();
        while (_tweener != null && !_tweener.isComplete)
        {
            SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, pitch);
            if (pitch < pitchMax)
            {
                pitch += pitchUp;
            }
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(0.3f);


        //WIN表示
        if (_remainLife <= 0)
        {
            // Only on a win: cover the gauge, show the win text, play the bonus, fly it to the
            // gained points counter and add it there, restoring the amount Setup subtracted.
            yield return new WaitForSeconds(0.1f);

            _gauge.ShowCover();
            _winBonus.ShowTxtWin(true);

            yield return new WaitForSeconds(0.1f);

            /////////////////////////////////////
            //WinBonus
            /////////////////////////////////////
            _gauge.HidePointNumber();
            _winBonus.Setup(_pointBonus);
            yield return StartCoroutine(_winBonus.coShowBonusPoint());

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(_winBonus.CoShootPoint(_getBattlePoint.transform.position));

            SoundManager.Instance.PlaySE(SeId.GaugeUp, 0);
            _getBattlePoint.AddPoint(_pointBonus);
            yield return new WaitForSeconds(0.3f);

        }


        _totalPersonalBattlePoint.Play(showTime);
        while (_totalPersonalBattlePoint.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        // Duel point steps run only when team duel points exist, and only the total for the
        // matching mini-game type is animated, as Setup chose.
        var duelInfo = _state.duelInfo;
        if (duelInfo.teamEventDuelPoint != null)
        {

            _getDuelGamePoint.Play(showTime);
            while (_getDuelGamePoint.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.3f);


            if (duelInfo.miniGameType == MinigameType.Batting)
            {
                _totalBattingPoint.Play(showTime);
                while (_totalBattingPoint.isPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(0.3f);

            }
            else if (duelInfo.miniGameType == MinigameType.PitchingDuel || duelInfo.miniGameType == MinigameType.PitchingDuelLeft)
            {
                _totalPitchingPoint.Play(showTime);
                while (_totalPitchingPoint.isPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(0.3f);

            }

        }

        var afterRival = _state.duelInfo.afterUserRival;

        // 報酬再生中ならば、再生終了まで待つ。
        var skipping = (_progression == Progression.PlayingReward);
        if (skipping)
        {
            while (_progression == Progression.PlayingReward)
            {
                yield return 0;
            }
        }
        // * スキップ中でなく かつ
        // * レベルUP時 かつ
        // 報酬付与演出再生.
        else if (afterRival.rivalData.type == RivalData.Type.Normal
             && afterRival.remainLife <= 0)
        {
            // Marks the reward as playing so Skip is ignored until the item animation calls back.
            _progression = Progression.PlayingReward;
            var isPlayingGift = true;
            _resultRewardItem.Play(() =>
            {
                isPlayingGift = false;
            });

            while (isPlayingGift) { yield return null; }

            _progression = Progression.AfterPlayReward;

            yield return new WaitForSeconds(0.2f);
        }


        // The ability gain animation always plays through; the ability and game item gauges then
        // each wait for their callback unless _skipAbility is set.
        yield return StartCoroutine(_gotAbilityAnimation.CoPlay());
        bool abilityWaiting = true;
        _abilityViewer.PlayAbilityUp(null, () =>
        {
            abilityWaiting = false;
        });
        while (abilityWaiting && !_skipAbility)
        {
            yield return 0;
        }

        bool isPlayingGameItem = true;
        _gameItemViewer.PlayGaugeUp(null, () =>
        {
            isPlayingGameItem = false;
        });
        while (isPlayingGameItem && !_skipAbility)
        {
            yield return null;
        }


        //---ランクアップ
        if (_state.isRankup)
        {
            // Progression moves to AfterPlayRankup before the popup opens so Skip is ignored while
            // it is up; the shield dims the screen behind it.
            ShowAlphaShield();

            bool isPlayingRankup = true;
            _progression = Progression.AfterPlayRankup;
            PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, () =>
            {
                isPlayingRankup = false;
            }, new Vector3(-1000f, -1000f, 0));
            while (isPlayingRankup) { yield return null; }

            yield return new WaitForSeconds(0.2f);

            HideAlphaShield();
        }

        _userRank.Play();
        while (_userRank.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);

        // Ends through ShowComplete, the same path a skip takes, so final widget states and the
        // completion callback come from one place.
        ShowComplete();
    }

    /// <summary>
    /// Ignored while a completion chain is running, before the show starts, during the reward
    /// animation and at the rank-up stage; any other time it finishes at once.
    /// </summary>
    public override void Skip()
    {
        // すでにスキップ処理が呼ばれている時は何もしない
        if (_isProgressComplete)
        {
            return;
        }

        if (_progression == Progression.BeforeShow
            || _progression == Progression.PlayingReward
            || _progression == Progression.AfterPlayRankup)
        {
            return;
        }

        ShowComplete();
    }

    /// <summary>
    /// The flag goes up first so a Skip arriving while the reward or rank-up callbacks are pending
    /// does nothing.
    /// </summary>
    public override void ShowComplete()
    {
        // スキップ処理を実行したのでこのフラグを立てる。
        _isProgressComplete = true;

        base.ShowComplete();

        // Stops the coroutine, both win bonus coroutines and the tween before the widgets are
        // forced to their end states.
        if (_showCoroutine != null)
        {
            StopCoroutine(_showCoroutine);
            _showCoroutine = null;
        }
        if (_winBonusShowPoint != null)
        {
            StopCoroutine(_winBonusShowPoint);
            _winBonusShowPoint = null;
        }
        if (_winBonusShootPoint != null)
        {
            StopCoroutine(_winBonusShootPoint);
            _winBonusShootPoint = null;
        }
        if (_tweener != null)
        {
            _tweener.Kill();
            _tweener = null;
        }
        // The gauge jumps straight to the final life.
        _gauge.currentPoint = _remainLife;

        _gauge.SetSlowGaugeValue(0);

        _title.PlayComplete();

        // On a win the bonus is passed to the gained points counter, matching what CoShow would
        // have added.
        if (_remainLife <= 0)
        {
            _gauge.ShowCover();
            _winBonus.ShowTxtWin(false);
            _gauge.HidePointNumber();
            _getBattlePoint.PlayComplete(_pointBonus);
        }
        else
        {
            _getBattlePoint.PlayComplete(0);
        }
        _totalPersonalBattlePoint.PlayComplete(0);

        if (_state.duelInfo.teamEventDuelPoint != null)
        {
            _getDuelGamePoint.PlayComplete(0);

            var duelInfo = _state.duelInfo;
            if (duelInfo.miniGameType == MinigameType.Batting)
            {
                _totalBattingPoint.PlayComplete(0);
            }
            else if (duelInfo.miniGameType == MinigameType.PitchingDuel || duelInfo.miniGameType == MinigameType.PitchingDuelLeft)
            {
                _totalPitchingPoint.PlayComplete(0);
            }
        }

        // 報酬付与演出未再生、かつ * レベルが上がり かつ
        // * 報酬があった場合
        var afterRival = _state.duelInfo.afterUserRival;
        // The reward still plays if the stage is before PlayingReward and a Normal rival was
        // beaten; the rest of the chain then runs from its callback, so _onComplete fires only
        // after that animation.
        var willSkipReward = (_progression < Progression.PlayingReward
                           && afterRival.rivalData.type == RivalData.Type.Normal
                           && afterRival.remainLife <= 0);
        if (willSkipReward)
        {
            _progression = Progression.PlayingReward;
            _resultRewardItem.Play(() =>
            {
                _progression = Progression.AfterPlayReward;
                DoAfterSkipReward();
            });
        }
        else
        {
            DoAfterSkipReward();
        }

        // ファンは全て育ちきっている。
        var gameItem = _state.grewUpGameItemExperienceData != null ? MyUserData.Instance.GetUserGameItem(_state.grewUpGameItemExperienceData.userGameItemId) : null;
        // This check runs in the same call, so it can fire before the reward and rank-up callbacks
        // have finished.
        if (gameItem != null && gameItem.isMaxExperiencePoint)
        {
            // 選択中多重ファンガチャを送らない時のみコールバックを呼ぶ
            if (!_state.multiSelectionController.firstItem.HasValue)
            {
                _onAllItemsGrewUp();
            }
        }
    }

    /// <summary>
    /// Snaps both viewers to their results, then opens the rank-up popup if the player ranked up
    /// and the popup has not yet been shown; DoAfterSkipPlayRankup runs from the popup's close
    /// callback, or at once otherwise.
    /// </summary>
    private void DoAfterSkipReward()
    {
        _abilityViewer.SetResult(true);
        _gameItemViewer.SetResult();

        if (_progression < Progression.AfterPlayRankup && _state.isRankup)
        {
            ShowAlphaShield();
            PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, () =>
            {
                _progression = Progression.AfterPlayRankup;
                DoAfterSkipPlayRankup();
                HideAlphaShield();
            }, new Vector3(-1000f, -1000f, 0));
        }
        else
        {
            DoAfterSkipPlayRankup();
        }
    }

    /// <summary>
    /// Last step of the chain: finishes the ranking widget, calls _onComplete and clears it so it
    /// cannot fire twice, then lowers the skip guard.
    /// </summary>
    private void DoAfterSkipPlayRankup()
    {
        _progression = Progression.AfterPlayRankup;

        _userRank.PlayComplete();

        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }

        _isProgressComplete = false;
    }

    /// <summary>
    /// Starts the shield fully transparent and fades it to 0.8 alpha over 0.3 s.
    /// </summary>
    public void ShowAlphaShield()
    {
        _alphaShield.alpha = 0f;
        _alphaShield.ChangeAlpha(0.8f, 0.3f);
        _alphaShield.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fades to zero over 0.3 s and deactivates the object in the callback, after checking it still
    /// exists.
    /// </summary>
    public void HideAlphaShield()
    {
        _alphaShield.ChangeAlpha(0f, 0.3f, () =>
        {
            if (_alphaShield.gameObject != null)
            {
                _alphaShield.gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Clears the callback, coroutine handles and tween reference, and resets the gained points
    /// counter.
    /// </summary>
    public override void Format()
    {
        base.Format();

        _onComplete = null;
        _showCoroutine = null;
        _winBonusShowPoint = null;
        _winBonusShootPoint = null;
        _tweener = null;
        _getBattlePoint.Reset();
    }
}
