/*
 * Drives the team showdown result screen. Setup reads TeamShowdownLogic state, turns the before
 * and after term data into points, ranks and ability values, and configures every widget. Show
 * keeps the coroutine handle so ShowComplete can stop the animated sequence at any point.
 * _progression and _isProgressComplete decide whether Skip is accepted. ShowComplete snaps
 * everything to its final state and opens the rank-up popup if it has not been opened yet.
 * DoAfterSkipPlayRankup then finishes the ranks and fires _onComplete once.
 */
using System.Collections;
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;

public class MiniGameTeamShowdownResult : MiniGameResultBase {

    /// <summary>
    /// 進捗
    /// </summary>
    enum Progression {
        /// <summary>
        /// 表示開始前
        /// </summary>
        BeforeShow,
        /// <summary>
        /// ランクアップ演出前
        /// </summary>
        BeforePlayRankup,
        /// <summary>
        /// ランクアップ後
        /// </summary>
        AfterPlayRankup,
    };

    [SerializeField]
    private MiniGameResultTitle _title;

    [SerializeField]
    private MiniGameHitPointGaugeResult _gauge;

    [SerializeField]
    private MiniGameResultWinBonus _winBonus;

    [SerializeField]
    private MiniGameResultTotalBattlePoint _totalPersonalBattlePoint;

    [SerializeField]
    private MiniGameResultTotalBattlePoint _totalTeamBattlePoint;

    [SerializeField]
    private MiniGameResultGetBattlePoint _getBattlePoint;

    [SerializeField]
    private MiniGameResultRank _userRank;

    [SerializeField]
    private MiniGameResultRank _teamRank;

    [SerializeField]
    private PracticeAbilityViewer _abilityViewer;

    [SerializeField]
    private MiniGameResultGetAbilityAnimation _gotAbilityAnimation;
    // 色をグレー色にするオブジェクト
    [SerializeField]
    private ColorObject _alphaShield;

    /// <summary>
    /// Setup resets this to BeforeShow, and CoShow moves it to BeforePlayRankup. It becomes
    /// AfterPlayRankup once a rank-up popup has been opened or closed, which blocks Skip and stops
    /// ShowComplete from opening a second popup.
    /// </summary>
    private Progression _progression = Progression.BeforeShow;
    private TeamShowdownState _state;
    private Tweener _tweener;
    private Coroutine _showCoroutine;
    private IEnumerator _winBonusShowPoint;
    private IEnumerator _winBonusShootPoint;

    private int _remainLife;
    private int _pointBonus;
    private bool _skipAbility = false;
    /// <summary>
    /// Set at the start of ShowComplete so that further Skip calls return while completion or its
    /// popup is running, and cleared at the end of DoAfterSkipPlayRankup.
    /// </summary>
    private bool _isProgressComplete = false;

    public override void Awake() {
        base.Awake();
        // as the prefab held it: the ability viewer with its gauge (deeper than the placeholders reach)
        _abilityViewer = Instantiate(Resources.Load<PracticeAbilityViewer>("PracticeAbilityViewer"), transform);
    }

    public override void Setup() {
        _progression = Progression.BeforeShow;
        base.Setup();

        _state = TeamShowdownLogic.GetState();
        // Without mini-game data, Setup stops here after logging, and the widgets keep their
        // previous setup.
        if (_state.miniGame == null) {
            Debug.LogError("state.minigame is null");
            return;
        }

        ShowdownLevelData level = null;
        // Prefers the player rival's data and falls back to the NPC rival. Both supply the level,
        // which holds the finishing bonus, and the remaining life.
        if( _state.teamShowdownInfo.rivalDataAfter != null ) {
            ShowdownOpponentData opponentData = _state.teamShowdownInfo.rivalDataAfter;
            level = opponentData.GetLevelData();
            _remainLife = opponentData.remainLife;
        } else {
            ShowdownNpcOpponentData opponentData = _state.teamShowdownInfo.npcIdRivalDataAfter;
            level = opponentData.GetLevelData();
            _remainLife = opponentData.remainLife;
        }
        
        if (level != null) {
            _pointBonus = level.bonusPoint;
        } else {
            _pointBonus = 0;
            // 死んでなければレベルデータnullで正常
            Debug.LogError("level Data is null");
        }

        // ゲージ
        var largestLifeData = MasterDataManager.GetStrongestShowdownOpponent(_state.eventId.Value, _state.opponentType);
        // If no strongest-opponent data exists, the gauge keeps its existing maximum.
        if( largestLifeData != null ) {
            _gauge.largestHitPoint = largestLifeData.life;
        }
        _gauge.Setup();

        // 勝利ボーナス
        long pointWinBonus = 0;
        // The win BP bonus counts only when every opponent in the group is destroyed, and its
        // amount depends on whether the time attack was cleared.
        if (_state.userShowdown != null && _state.userShowdown.showdownOpponentGroup != null && _state.userShowdown.showdownOpponentGroup.IsAllDetroyed()) {
            pointWinBonus = _state.userShowdown.showdownOpponentGroup.GetWinBpBonus( _state.isClearTimeAttack );
        }
        var before = _state.teamShowdownInfo.termInfoBefore;
        var after = _state.teamShowdownInfo.termInfoAfter;

        // 合計戦力
        var eventData = after.GetTermData(_state.teamShowdownInfo);
        _totalPersonalBattlePoint.SetTitle(string.Format(Localization.instance.Get("minigame_result_term_personal_point"), eventData.name));
        // Both totals are set up without the win bonus. With before 10000, after 12500 and a bonus
        // of 500, the second argument is 12000.
        _totalPersonalBattlePoint.Setup(before.totalPoint, after.totalPoint - pointWinBonus);
        _totalTeamBattlePoint.Setup(before.teamDailyTotalPoint, after.teamDailyTotalPoint - pointWinBonus);

        // 獲得戦力
        // とどめを刺したら賞賛ボーナス (最後に加算)
        var pointEarned = after.totalPoint - before.totalPoint - pointWinBonus;
        // Using the same numbers, pointEarned is 2000. When the opponent is dead and bonusPoint is
        // 300, the widget starts at 1700, and CoShow adds the 300 later.
        if (_remainLife <= 0) {
            _getBattlePoint.Setup(pointEarned - _pointBonus);
        } else {
            _getBattlePoint.Setup(pointEarned);
        }

        var rankUpColor = new Color(1, 0.258f, 0);
        var normalColor = new Color(0.0f, 0.0f, 0.0f);

        // 個人順位
        string userRankLabel = string.Format(Localization.instance.Get("minigame_result_ranking_team_battle"), eventData.name);
        _userRank.SetTitle(userRankLabel);
        if (after.userRanking != null) {
            if (before.userRanking != null) {
                _userRank.Setup((int)before.userRanking.rank, (int)after.userRanking.rank ,false);
                // A smaller rank number is better, so moving from 15 to 9 is shown in rankUpColor.
                // An unchanged or worse rank is shown in black.
                if (before.userRanking.rank > after.userRanking.rank) {
                    _userRank.SetCurrentRankColor(rankUpColor);
                } else {
                    _userRank.SetCurrentRankColor(normalColor);
                }
            } else {
                // A player with no earlier ranking starts from 0 with the flag set, and is always
                // coloured as a rank-up.
                _userRank.Setup(0, (int)after.userRanking.rank ,true);
                _userRank.SetCurrentRankColor(rankUpColor);
            }
        } else {
            _userRank.SetupNoRank();
        }

        // チームデイリー順位
        string teamRankLabel = Localization.instance.Get("minigame_result_team_daily_ranking_title");
        _teamRank.SetTitle(teamRankLabel);
        if (after.teamDailyRanking != null) {
            if (before.teamDailyRanking != null) {
                _teamRank.Setup((int)before.teamDailyRanking.rank, (int)after.teamDailyRanking.rank, false);
                if (before.teamDailyRanking.rank > after.teamDailyRanking.rank) {
                    _teamRank.SetCurrentRankColor(rankUpColor);
                } else {
                    _teamRank.SetCurrentRankColor(normalColor);
                }
            } else {
                _teamRank.Setup(0, (int)after.teamDailyRanking.rank, true);
                _teamRank.SetCurrentRankColor(rankUpColor);
            }
        } else {
            _teamRank.SetupNoRank();
        }

        // 評価
        var abilityType = _state.abilityType.Value;
        // The cap passed to the viewer is the ability's upper limit plus the bonus to that limit,
        // both taken from the player before this game.
        int upperAbility = _state.beforePlayer.GetUpperAbility(abilityType) + _state.beforePlayer.GetUpperAbilityBonus();
        var before_value = _state.beforePlayer.GetAbilityValue(abilityType);
        var after_value = _state.player.GetAbilityValue(abilityType);
        var before_gauge = _state.beforePlayer.GetAbilityGaugePercent(abilityType);
        // Each whole level gained counts as one full gauge. Going from value 5 to 6 with 0.4 of
        // the new gauge filled gives 1.4.
        var after_gauge = (float)(after_value - before_value) + _state.player.GetAbilityGaugePercent(abilityType);
        // 上限突破で演出をスキップできるように
        _skipAbility = false;
        _abilityViewer.Set(abilityType, before_value, after_value, upperAbility, before_gauge, after_gauge);
        // 獲得評価ポイントの設定、練習でも必ず獲得できる
        _gotAbilityAnimation.Setup(abilityType, _state.teamShowdownInfo.additionalAbilityPoint);

        // The grey shield stays hidden until a rank-up popup needs it.
        _alphaShield.gameObject.SetActive(false);
    }

    public override Coroutine Show(MiniGameResultController.OnCompleteDelegate onComplete) {
        // The handle is kept so that ShowComplete can stop this exact coroutine.
        _showCoroutine = StartCoroutine(CoShow(onComplete));
        return _showCoroutine;
    }

    protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete) {
        _onComplete = onComplete;
        // From this point, Skip is accepted.
        _progression = Progression.BeforePlayRankup;

        // 演出開始
        float showTime = 0.3f;
        _title.Play();
        while (_title.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        // 獲得戦力
        _getBattlePoint.Play(showTime);
        while (_getBattlePoint.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.3f);

        // HPゲージ
        _gauge.UseSlowSlider(true);
        // The returned tweener is polled by the loop below, and ShowComplete kills it.
        _tweener = _gauge.To(_remainLife, showTime);

        // ゲージが動いている間SEを再生する
        {
            float pitch = SeIdExt.GetMinPitch(SeId.GaugeUp);
            float pitchMax = SeIdExt.GetMaxPitch(SeId.GaugeUp);
            float pitchUp = SeIdExt.GetUpPitch(SeId.GaugeUp);

            // While the gauge moves, the sound effect plays every 0.02 seconds. Its pitch is
            // raised by pitchUp each tick while it is still below pitchMax.
            while (_tweener != null && !_tweener.isComplete) {
                SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, pitch);
                if (pitch < pitchMax) {
                    pitch += pitchUp;
                }
                yield return new WaitForSeconds(0.02f); // 0.02秒ごとにSEの再生チェック
            }
        }
        yield return new WaitForSeconds(0.3f);

        // とどめを刺した場合
        if (_remainLife <= 0) {
            // The opponent is down. The bonus number appears over the gauge, flies to the
            // earned-points widget and is added to it.
            yield return new WaitForSeconds(0.1f);
            _gauge.ShowCover();

            _winBonus.ShowTxtWin(true);
            yield return new WaitForSeconds(0.1f);

            _gauge.HidePointNumber();
            _winBonus.Setup(_pointBonus);
            yield return StartCoroutine(_winBonus.coShowBonusPoint());
            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(_winBonus.CoShootPoint(_getBattlePoint.transform.position));
            SoundManager.Instance.PlaySE(SeId.GaugeUp);
            // Adds back the _pointBonus that Setup held out of the earned points.
            _getBattlePoint.AddPoint(_pointBonus);

            yield return new WaitForSeconds(0.3f);
        }

        // 個人デイリー戦力
        _totalPersonalBattlePoint.Play(showTime);
        while (_totalPersonalBattlePoint.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        // チームデイリー戦力
        _totalTeamBattlePoint.Play(showTime);
        while (_totalTeamBattlePoint.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.3f);

        // 評価
        {
            // Plays the gained-ability animation first, then waits until the viewer's level-up
            // callback clears waiting.
            yield return StartCoroutine(_gotAbilityAnimation.CoPlay());

            bool waiting = true;
            _abilityViewer.PlayAbilityUp(null, delegate() {
                waiting = false;
            });

            while (waiting && !_skipAbility) {
                yield return null;
            }
        }

        if (_state.isRankup) {
            ShowAlphaShield();

            // ランクアップ演出
            bool isPlayingRankup = true;
            // Once the rank-up popup has been opened, Skip is ignored, so the popup is never opened
            // a second time.
            _progression = Progression.AfterPlayRankup;
            PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, delegate() {
                isPlayingRankup = false;
            }, new Vector3(-1000, -1000, 0));
            // Waits until the popup's close callback clears the flag before fading out the shield
            // and moving on to the ranks.
            while (isPlayingRankup) {
                yield return null;
            }

            yield return new WaitForSeconds(0.2f);

            HideAlphaShield();
        }
        
        // 個人順位
        _userRank.Play();
        while (_userRank.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);

        // チームデイリー順位
        _teamRank.Play();
        while (_teamRank.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);

        // 完了
        ShowComplete();
    }

    /// <summary>
    /// Ignored in three cases: while a completion is already running, before CoShow has started,
    /// and once the rank-up popup has been opened.
    /// </summary>
    public override void Skip() {
        if(_isProgressComplete) {
            return;
        }
        if(_progression == Progression.BeforeShow || _progression == Progression.AfterPlayRankup) {
            return;
        }
        ShowComplete();
    }

    public override void ShowComplete() {
        // Set before anything else, so a Skip arriving during completion or during the popup
        // opened below returns.
        _isProgressComplete = true;
        base.ShowComplete();
        if (_showCoroutine != null) {
            StopCoroutine(_showCoroutine);
            _showCoroutine = null;
        }
        if (_winBonusShowPoint != null) {
            StopCoroutine(_winBonusShowPoint);
            _winBonusShowPoint = null;
        }
        if (_winBonusShootPoint != null) {
            StopCoroutine(_winBonusShootPoint);
            _winBonusShootPoint = null;
        }
        if (_tweener != null) {
            _tweener.Kill();
            _tweener = null;
        }

        _gauge.currentPoint = _remainLife;
        // The gauge jumps straight to the remaining life, and the slow gauge is set to 0.
        _gauge.SetSlowGaugeValue(0);

        // タイトル
        _title.PlayComplete();

        // 獲得戦力
        if (_remainLife <= 0) {
            // Passes the held-back finishing bonus only when the opponent is dead; otherwise it
            // passes 0.
            _getBattlePoint.PlayComplete(_pointBonus);
            _winBonus.ShowTxtWin(false);
        } else {
            _getBattlePoint.PlayComplete(0);
        }

        // 合計戦力
        _totalPersonalBattlePoint.PlayComplete(0);
        _totalTeamBattlePoint.PlayComplete(0);

        // 評価
        _abilityViewer.SetResult(false);

        // When a rank-up was reached but its popup was never opened, the popup is opened now, and
        // the ranks and callback finish only after it closes. In every other case they finish
        // immediately.
        if (_progression != Progression.AfterPlayRankup && _state.isRankup) {
            ShowAlphaShield();

            // ランクアップ演出
            PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, delegate () {
                _progression = Progression.AfterPlayRankup;
                DoAfterSkipPlayRankup();
                HideAlphaShield();
            }, new Vector3(-1000, -1000, 0));
        } else {
            DoAfterSkipPlayRankup();
        }
    }

    /// <summary>
    /// The shared last step of both ShowComplete paths. It sets the ranks to their final values and
    /// fires _onComplete at most once.
    /// </summary>
    private void DoAfterSkipPlayRankup() {
        // 個人順位
        _userRank.PlayComplete();

        // チームデイリー順位
        _teamRank.PlayComplete();

        // 完了
        if (_onComplete != null) {
            _onComplete();
            _onComplete = null;
        }

        // Clearing the flag lets Skip reach ShowComplete again, subject to the _progression check.
        _isProgressComplete = false;
    }

    // 色だけ変更するシールド表示
    public void ShowAlphaShield() {
        // Starts fully transparent and fades to 0.8 alpha over 0.3 seconds.
        _alphaShield.alpha = 0.0f;
        _alphaShield.ChangeAlpha(0.8f, 0.3f);
        _alphaShield.gameObject.SetActive(true);
    }

    public void HideAlphaShield() {
        // Deactivates the shield only after the fade to 0 finishes, inside the completion
        // callback.
        _alphaShield.ChangeAlpha(0.0f, 0.3f, () => {
            if (_alphaShield.gameObject != null) {
                _alphaShield.gameObject.SetActive(false);
            }
        });
    }

    public override void Format() {
        base.Format();
        // Drops the callback and all coroutine and tween handles, so the next cycle does not act
        // on old ones.
        _onComplete = null;
        _showCoroutine = null;
        _winBonusShowPoint = null;
        _winBonusShootPoint = null;
        _tweener = null;
    }
}
