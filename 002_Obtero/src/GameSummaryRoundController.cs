using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using GameDetailData = Obtero.Models.State.GameState.GameDetailData;


/// <summary>
/// A MonoBehaviour so that it can host coroutines with StartCoroutine; every nested animation step
/// in this class runs on this component, and Unity stops them all if its GameObject is deactivated
/// while a round is playing.
/// </summary>
public class GameSummaryRoundController : MonoBehaviour
{
    private const float _defaultTimeScale = 1.0f;
    private const float _lastBallTimeScale = 0.25f;
    /// <summary>
    /// Uniform multiplier for the hit-effect scale on special ball lines: Vector3.one * 2.0 gives
    /// (2, 2, 2), while ordinary contact keeps Vector3.one.
    /// </summary>
    private const float _specialHitScale = 2.0f;

    /// <summary>
    /// Read-only access to the serialized GameAnimeController, so that other components can reach
    /// the same cut-in, banner and effect objects this class switches on and off.
    /// </summary>
    public GameAnimeController animeControler {
        get { return _animeController; }
    }
    /// <summary>
    /// These references are assigned in the inspector and dereferenced without null checks
    /// throughout, so each must be wired before CoPlayGameRound starts.
    /// </summary>
    [SerializeField]
    GameSummaryRoot _summaryRoot;
    [SerializeField]
    GameSummaryTimeScaleController _timeScaleController;
    [SerializeField]
    GameSummaryAvatarController _avatarController;
    [SerializeField]
    GameAnimeController _animeController;
    [SerializeField]	
    GameLineworkController _lineWork;
    /// <summary>
    /// A single Animation that is reused both as the error marker over a fielder and as the marker
    /// over the runner on third before a touch-up; it is moved, shown, played through the
    /// ErrorShock clip and hidden again each time.
    /// </summary>
    [SerializeField]
    Animation _errorShock;
    /// <summary>
    /// Seconds of real-time freeze at bat contact; the hit-stop block runs only while this is above
    /// zero, so at its default of 0 the freeze step is skipped entirely.
    /// </summary>
    float _hitStopTime;
    /// <summary>
    /// Last music track requested through SetCurrentBGM; comparing against it keeps PlayBGM from
    /// restarting the same track on every half or skip change.
    /// </summary>
    BgmId _currentBGM;
    /// <summary>
    /// Screen offsets for the error marker, indexed by course - 1, so the nine entries cover
    /// courses 1 through 9; course 3 maps to index 2, which is (0, 110, 0), and the touch-up marker
    /// always takes index 0, (40, 110, 0). A course outside 1 to 9 would index outside the array.
    /// </summary>
    readonly Vector3[] _errorImageOffset = new Vector3[] {
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(0.0f, 110.0f, 0.0f),
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(40.0f, 110.0f, 0.0f),
        new Vector3(0.0f, 110.0f, 0.0f)
    };
    /// <summary>
    /// Reads through _summaryRoot on each access, so the scoreboard in use is whichever UI
    /// controller the root holds at that moment.
    /// </summary>
    GameSummaryUIController uiController {
        get { return _summaryRoot.uiController; }
    }
    
    /// <summary>
    /// Sets the remembered track to BgmId.Same, so that the next SetCurrentBGM call does not match
    /// it against a game track and therefore calls PlayBGM even if that track was already chosen
    /// earlier.
    /// </summary>
    public void ResetBGM()
    {
        _currentBGM = BgmId.Same;
    }
    
    /// <summary>
    /// Waits by real time rather than game time, because during hit stop Time.timeScale is 0 and a
    /// WaitForSeconds would never finish; yielding 0 just resumes on the next frame.
    /// </summary>
    private IEnumerator CoWaitForSecondsIgnoreTimeScale(float pauseTime)
    {
        // Example: with pauseTime 0.1 starting at realtime 5.0, the deadline is 5.1 and the loop
        // yields every frame until realtimeSinceStartup reaches it.
        float pauseFinishTime = Time.realtimeSinceStartup + pauseTime;
        while (Time.realtimeSinceStartup < pauseFinishTime)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Plays both halves of one inning from current's scorebook data, returning only after every
    /// visible animation for the inning has finished or a stop, skip or missing record has cut it
    /// short. Callers drive it with StartCoroutine and set the flags on _summaryRoot to pause, skip
    /// to the viewer's batter (isSkip) or skip everything (isFullSkip).
    /// </summary>
    public IEnumerator CoPlayGameRound(GameDetailData current, int inning)
    {
        // Enum.GetValues returns members in ascending value order, so the declared values of
        // GameInningType decide which half plays first; None is skipped because it names no half.
        foreach (GameInningType type in System.Enum.GetValues(typeof(GameInningType)))
        {
            if (type == GameInningType.None)
            {
                continue;
            }
            // isBattingFirst selects the top half and decides, further down, which side pitches,
            // whether substitutions play and which team total a run is added to.
            bool isBattingFirst = (type == GameInningType.BattingFirst);
            // A null list marks bad data for this half; an empty list is valid and simply plays no
            // batters.
            List<ScorebookData> batters = current.GetScorebookDataList(type, inning);

            // null = 不正なデータ
            if (batters == null) {
                // Only for the field-first half is the inning cell marked with X before bailing
                // out; either way the stop flag is raised so the outer playback ends after this
                // inning.
                if (type == GameInningType.FieldFirst) {
                    uiController.SetScoreX(type, inning);
                }
                Debug.Log("無法取得得分紀錄表");
                // isStopPlaying 会触发此方法的外部停止播放
                _summaryRoot.isStopPlaying = true;
                // Adding 0 runs still passes through AddScore, so the score cell goes through its
                // update for this inning even though nothing is scored.
                uiController.AddScore(type, inning, 0);
                
                // ポーズ待ち
                while (_summaryRoot.isPause)
                {
                    yield return 0;
                    if (_summaryRoot.isSkip || _summaryRoot.isFullSkip) {
                        break;
                    }
                }
                // Leaves the whole half loop, so when the first half has no record the second half
                // is not played at all.
                break;
            }
            // Full skip ends the inning before any per-half setup, so no players move and no UI is
            // touched for this half.
            if (_summaryRoot.isFullSkip) {
                break;
            }

            if (!_summaryRoot.isSkip)
            {
                // Music changes are held back while skipping; they are applied later when the skip
                // is released.
                SetCurrentBGM(current, type);
            }
            
            // ランナーを初期化
            _avatarController.ResetRunner();
            
            // The inning label is set before any player movement, including during skip, so the UI
            // tracks the half being processed.
            uiController.SetInning(type, inning);
            
            // スキップ状態ならアニメを解除
            if (_summaryRoot.isSkip && !_summaryRoot.isFullSkip) {
                // While team-skipping, bone animations are released on all avatars so that the
                // fast-forwarded moves below do not blend with leftover poses.
                Dictionary<long, PlayerAvatarAnimation> dict = _summaryRoot.GetAvatarDictinary();
                if (dict != null) {
                    foreach (PlayerAvatarAnimation avatar in dict.Values) {
                        avatar.ReleaseBoneAnimation();
                    }
                }
                yield return new WaitForEndOfFrame(); // 破棄されるゲームオブジェクトが残っていると不正な配置になるので、表示更新を待つ
            }
            
            // 選手全員を移動させる
            if (inning >= current.playStartInning) {
                // Innings before playStartInning keep players where they are; from the start
                // inning on, all in-game players are moved into position for this half, with the
                // last argument scaled by the time-scale controller.
                yield return StartCoroutine(_avatarController.CoMoveAllInGamePlayer(current, type, inning, 0f, 4f * _timeScaleController.timeScale));
            }
            
            // The change-team cut-in is skipped only for the batting-first half of the start
            // inning. Example: with playStartInning 3, inning 3 top skips it, inning 3 bottom and
            // inning 4 top both play it.
            if (inning != current.playStartInning || !isBattingFirst) {
                // チームスキップ中なら解除
                if (!_summaryRoot.isFullSkip && _summaryRoot.isSkip && inning >= current.playStartInning) {
                    // Reaching the start inning ends a team-level skip: the shield fades over 0.2
                    // seconds, isSkip is cleared and the half's music starts, so everything after
                    // this plays normally.
                    _summaryRoot.HideShield(0.2f);
                    _summaryRoot.isSkip = false;
                    SetCurrentBGM(current, type);
                }
                
                // 選手欄の初期化
                uiController.ResetPlayer();
                
                // 交代カットイン
                if (!_summaryRoot.isSkip && batters.Count > 0) {
                    // The label is the inning number followed by a fixed suffix per half and is
                    // passed to the change-team cut-in.
                    string inningName = inning.ToString() + "回";
                    inningName += (type == GameInningType.BattingFirst)? "上半場" : "下半場";
                    List<PlayerAvatarAnimationData> changeBatters = new List<PlayerAvatarAnimationData>();
                    // The cut-in shows the batters due up starting one past the first record's
                    // orderNum; order numbers past 9 wrap back by subtracting 9, e.g. orderNum 8
                    // gives topOrder 9, so the list is 9, 1, 2 and so on. The single subtraction
                    // covers order numbers up to 18.
                    int topOrder = batters[0].orderNum + 1;
                    for (int i = 0; i < ChangeTeamAnimation.ChangeTeamAvatarsCount; i++) {
                        int orderNumber = topOrder + i;
                        if (orderNumber > 9) {
                            orderNumber -= 9;
                        }
                        // Players are looked up in the previous phase index (GetPhase(inning) - 1)
                        // of this half's lineup; missing players are skipped, so changeBatters may
                        // hold fewer than ChangeTeamAvatarsCount entries.
                        GamePlayerData player = current.GetPhaseMemberByOrderNumber(type, GameState.GetPhase(inning) - 1, orderNumber);
                        if (player != null) {
                            changeBatters.Add(player.playerAvatarAnimationData);
                        }
                    }
                    // Callback-and-poll pattern used throughout: a local flag is cleared by the
                    // cut-in's callback and polled each frame, then CoWaitOfCutinEnd waits for the
                    // cut-in scene to finish closing.
                    bool isPlaying = true;
                    GameCutinScene.PlayChangeTeam(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }), 
                                                  (type == current.identityGameInningType), 
                                                  inningName, current.GetTeamName(type), changeBatters);   
                    while (isPlaying) {
                        yield return 0;
                    }
                    yield return StartCoroutine(GameCutinScene.CoWaitOfCutinEnd());
                }
            }

            // シールド表示中は待つ
            while (_summaryRoot.isPlayingShieldAnimation)
            {
                // The shield hide started above runs on its own; waiting here keeps substitutions
                // and the first pitch from starting under it.
                yield return 0;
            }
            
            // 入れ代わりアニメ（先攻チーム表示回の表示前のみ）
            if (isBattingFirst && GameState.IsChangePhase(inning)) {
                // Substitutions are shown only at a phase change and only before the batting-first
                // half, using switch records whose gamePhase equals GetPhase(inning) - 1; when
                // that value is 0 no records are gathered.
                int phase = GameState.GetPhase(inning) - 1;
                Debug.Log("" + phase + "Phase -> " + GameState.GetPhase(inning) + "Phase");
                if (phase > 0) {
                    List<GameSwitchHistoryMinimumData> currentMyTeamSwitch = new List<GameSwitchHistoryMinimumData>();
                    List<GameSwitchHistoryMinimumData> currentEnemyTeamSwitch = new List<GameSwitchHistoryMinimumData>();
                    // Records are split by team id: those matching current.GetTeamId() go to the
                    // first list, all others to the second, and each list gets its own animation.
                    List<GameSwitchHistoryMinimumData> datas = current.switchHistories;
                    // 現在のフェーズのもののみ
                    foreach (GameSwitchHistoryMinimumData data in datas) {
                        if (data.gamePhase == phase) {
                            if (data.teamId == current.GetTeamId()) {
                                currentMyTeamSwitch.Add(data);
                            } else {
                                currentEnemyTeamSwitch.Add(data);
                            }
                        }
                    }
                    
                    // 自チームアニメ
                    if (currentMyTeamSwitch.Count > 0) {
                        // Each switch record becomes an animation parameter carrying both avatars,
                        // the team name, the incoming player's batting order and position, and
                        // both names.
                        List<SwitchBaseAnimation.Param> param = new List<SwitchBaseAnimation.Param>();
                        foreach (GameSwitchHistoryMinimumData data in currentMyTeamSwitch) {
                            GamePlayerData toPlayer = current.GetGamePlayerData(data.toPlayerId);
                            GamePlayerData fromPlayer = current.GetGamePlayerData(data.fromPlayerId);
                            PlayerAvatarAnimation fromPlayerAvatar = _summaryRoot.GetAvatar(data.fromPlayerId);
                            PlayerAvatarAnimation toPlayerAvatar = _summaryRoot.GetAvatar(data.toPlayerId);
                            // A record is dropped if either player's data or avatar is missing, so
                            // the animation can show fewer swaps than there are records.
                            if (fromPlayer != null && fromPlayerAvatar != null && toPlayer != null && toPlayerAvatar != null) {
                                param.Add(new SwitchBaseAnimation.Param(fromPlayerAvatar, toPlayerAvatar, current.GetTeamName(current.identityGameInningType), toPlayer.orderNumber, toPlayer.defencePosition, fromPlayer.name, toPlayer.name));
                            }
                        }
                        // Under skip the animation itself is not played, but the cleanup below
                        // still runs, so both avatars end up active and standing either way.
                        if (!_summaryRoot.isSkip) {
                            _animeController.switchMyTeamAnimation.gameObject.SetActive(true);
                            _animeController.switchMyTeamAnimation.animation.gameObject.SetActive(true);
                            _animeController.switchMyTeamAnimation.animation.SetUp(new SwitchBaseAnimation.Params(param));
                            bool isPlaying = true;
                            _animeController.switchMyTeamAnimation.animation.Play(() => {
                                isPlaying = false;
                            });
                            while (isPlaying) {
                                yield return 0;
                            }
                        }
                        // Cleanup deactivates the animation object and its container, then
                        // reactivates and stands each swapped avatar, because the animation may
                        // have hidden them while playing.
                        Debug.Log("交代完了！");
                        _animeController.switchMyTeamAnimation.animation.gameObject.SetActive(false);
                        _animeController.switchMyTeamAnimation.gameObject.SetActive(false);
                        foreach (SwitchBaseAnimation.Param data in param) {
                            data.toPlayer.gameObject.SetActive(true);
                            data.fromPlayer.gameObject.SetActive(true);
                            data.toPlayer.Play(PlayerAvatarAnimation.AnimationName.Stand);
                            data.fromPlayer.Play(PlayerAvatarAnimation.AnimationName.Stand);
                        }
                    }
                    // 敵チームアニメ
                    if (currentEnemyTeamSwitch.Count > 0) {
                        List<SwitchBaseAnimation.Param> param = new List<SwitchBaseAnimation.Param>();
                        foreach (GameSwitchHistoryMinimumData data in currentEnemyTeamSwitch) {
                            GamePlayerData toPlayer = current.GetGamePlayerData(data.toPlayerId);
                            GamePlayerData fromPlayer = current.GetGamePlayerData(data.fromPlayerId);
                            PlayerAvatarAnimation fromPlayerAvatar = _summaryRoot.GetAvatar(data.fromPlayerId);
                            PlayerAvatarAnimation toPlayerAvatar = _summaryRoot.GetAvatar(data.toPlayerId);
                            if (fromPlayer != null && fromPlayerAvatar != null && toPlayer != null && toPlayerAvatar != null) {
                                // Same filtering as the first list, but the team name comes from
                                // identityGameInningType.Reverse() instead of
                                // identityGameInningType.
                                param.Add(new SwitchBaseAnimation.Param(_summaryRoot.GetAvatar(data.fromPlayerId), _summaryRoot.GetAvatar(data.toPlayerId), current.GetTeamName(current.identityGameInningType.Reverse()), toPlayer.orderNumber, toPlayer.defencePosition, fromPlayer.name, toPlayer.name));
                            }
                        }
                        if (!_summaryRoot.isSkip) {
                            _animeController.switchEnemyAnimation.gameObject.SetActive(true);
                            _animeController.switchEnemyAnimation.animation.gameObject.SetActive(true);
                            _animeController.switchEnemyAnimation.animation.SetUp(new SwitchBaseAnimation.Params(param));
                            bool isPlaying = true;
                            _animeController.switchEnemyAnimation.animation.Play(() => {
                                isPlaying = false;
                            });
                            while (isPlaying) {
                                yield return 0;
                            }
                        }
                        _animeController.switchEnemyAnimation.animation.gameObject.SetActive(false);
                        _animeController.switchEnemyAnimation.gameObject.SetActive(false);
                        foreach (SwitchBaseAnimation.Param data in param) {
                            data.toPlayer.gameObject.SetActive(true);
                            data.fromPlayer.gameObject.SetActive(true);
                            data.toPlayer.Play(PlayerAvatarAnimation.AnimationName.Stand);
                            data.fromPlayer.Play(PlayerAvatarAnimation.AnimationName.Stand);
                        }
                    }
                    // After any substitutions all players are moved again, so incoming players
                    // take their positions before the first batter.
                    yield return StartCoroutine(_avatarController.CoMoveAllInGamePlayer(current, type, inning, 0f, 4f * _timeScaleController.timeScale));
                }
            }

            // 得点記録を読み込む
            ScorebookData lastScorebook = null;
            // lastScorebook holds the previous batter's record, whose runners drive the stand
            // animation, the restored runners when skip ends and the double-play relay base;
            // scorebook is the record being played.
            ScorebookData scorebook = null;
            
            // Marks this half as active on the scoreboard and shows a hyphen in its score cell
            // until runs are added.
            uiController.SetActive(type, inning);
            
            // 得点をリセットする
            uiController.SetScoreHyphen(type, inning);
            
            // True only when the viewer's own player bats in this half at or after the start
            // inning; a team skip with no such batter fast-forwards the whole half.
            bool hasMyScorebook = false;
            if (inning >= current.playStartInning) {
                // FindIndex returns -1 when no record matches, so the comparison with -1 turns the
                // index into a yes/no.
                hasMyScorebook = (batters.FindIndex((ScorebookData s) => { return s.batterPlayerId == MyUserData.Instance.playerId; }) > -1);
            }

            // result carries over between iterations, so prevResult holds the previous batter's
            // outcome, which the ball-count display needs for steals.
            ScoreBookResult prevResult = ScoreBookResult.None;
            ScoreBookResult result = ScoreBookResult.None;

            // The loop runs once per record, in order; each iteration is one plate appearance,
            // steal or other recorded play.
            for (int i = 0; i < batters.Count; i++) {
                // Full skip abandons the rest of the half at once; after the loop, lastScorebook
                // is still set to the last record, so the X mark logic stays consistent.
                if (_summaryRoot.isFullSkip) {
                    break;
                }
                // Before each new record the stand animation is replayed for the runners left by
                // the previous record, so runners on base stay posed.
                if (lastScorebook != null) {
                    _animeController.PlayStandAnimation((type == current.identityGameInningType), false, lastScorebook.runners);
                }
                
                // シークされた時のチーム表示で自チームの選手が出ない場合は終了
                if (!hasMyScorebook && _summaryRoot.isSkip) {
                    // Fast-forward: jumps lastScorebook to the final record and overwrites the
                    // half's score, hit count and the error count from game totals instead of
                    // accumulating them play by play.
                    lastScorebook = batters[batters.Count - 1];
                    uiController.OverrideScore(type, inning, current.GetInningScore(type, inning));
                    uiController.OverrideHitCount(type, current.GetInningHitTotal(type, inning));
                    // The error total is written on the Reverse() of this half's type rather than
                    // on the batting half.
                    uiController.OverrideErrorCount(type.Reverse(), current.GetInningErrorTotal(type, inning));
                    break;
                }
                
                scorebook = batters[i];
                // Pitcher and batter data are dereferenced straight away, so each record's pitcher
                // and batter ids must resolve in current.
                GamePlayerData pitcher = current.GetGamePlayerData(scorebook.pitcherPlayerId);
                GamePlayerData batter = current.GetGamePlayerData(scorebook.batterPlayerId);

                // The pitcher panel belongs to the half opposite to the batting one: the
                // field-first side pitches in the top half and the batting-first side in the
                // bottom half.
                GameInningType pitcherInningType = (isBattingFirst)? GameInningType.FieldFirst : GameInningType.BattingFirst;
                uiController.SetPitcher(pitcherInningType, pitcher);
                uiController.SetBatter(type, batter);
                
                // アバター情報取得
                PlayerAvatarAnimation pitcherAnimation = _summaryRoot.GetAvatar(pitcher.playerId);
                // Avatars may be missing for players without a spawned model; in that case the
                // half is fast-forwarded exactly like the skip case.
                PlayerAvatarAnimation batterAnimation = _summaryRoot.GetAvatar(batter.playerId);
                
                // Same fast-forward as the skip branch: final record, totals from game data, then
                // leave the batter loop.
                if (pitcherAnimation == null || batterAnimation == null) {
                    lastScorebook = batters[batters.Count - 1];
                    uiController.OverrideScore(type, inning, current.GetInningScore(type, inning));
                    uiController.OverrideHitCount(type, current.GetInningHitTotal(type, inning));
                    uiController.OverrideErrorCount(type.Reverse(), current.GetInningErrorTotal(type, inning));
                    break;
                }

                // The viewer's own batter gets extra handling: a pending skip is released here and
                // a personal cut-in is played before the pitch.
                if (batter.playerId == MyUserData.Instance.playerId) {
                    // 自選手のスキップを解除
                    if (!_summaryRoot.isFullSkip && _summaryRoot.isSkip && inning >= current.playStartInning) {
                        // Releasing skip here means repositioning everyone, restoring runners from
                        // the previous record with helmets on, waiting for the shield, then hiding
                        // it instantly and restarting the music.
                        Debug.Log ("skip解除");
                        yield return StartCoroutine(_avatarController.CoMoveAllInGamePlayer(current, type, inning, 0f, 4f * _timeScaleController.timeScale));

                        if (lastScorebook != null) {
                            // Runner slots 0 to 2 stand for the three bases; a value above 0 is a
                            // player id, while 0 or less means the base is empty, and SetRunnerId
                            // then gets a null avatar.
                            for (int j = 0; j < 3; j++) {
								PlayerAvatarAnimation runner = (lastScorebook.runners[j] > 0) ? _summaryRoot.GetAvatar(lastScorebook.runners[j]) : null;
								if (runner != null)
								{
									runner.wearHelmet = true;
								}
								_avatarController.SetRunnerId(j, lastScorebook.runners[j], lastScorebook, runner);
							}
                        }

                        // シールド表示中は待つ
                        while (_summaryRoot.isPlayingShieldAnimation) {
                            yield return 0;
                        }
                     
                        // Hidden with a 0 duration, unlike the 0.2-second fade used for a
                        // team-level skip.
                        _summaryRoot.HideShield(0.0f);
                        _summaryRoot.isSkip = false;
                        SetCurrentBGM(current, type);
                    }
                    
                    bool isPlaying = true;
                    // The frame wait keeps the new poses from clashing with animations still
                    // finishing this frame.
                    yield return new WaitForEndOfFrame(); // 別のアニメ対策
                    // Walk-up sequence: the pitcher takes set position while the batter moves to
                    // the box, and the coroutine waits for the move's completion callback.
                    pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.SetPosition);
					batterAnimation.wearHelmet = true;
					_avatarController.MoveBatterBoxPosition(batterAnimation, PlayerAvatarAnimation.AnimationName.BattingStay, 0.0f, () => {
                        isPlaying = false;
                    });
                    while (isPlaying) {
                        yield return 0;
                    }
                    
                    // One more frame passes before the cut-in check, so the batter's stance is
                    // applied before anything overlays it.
                    yield return 0;

                    // カットイン終了待ち
                    yield return StartCoroutine(GameCutinScene.CoWaitOfCutinEnd());
                    
                    // The own-turn cut-in is dropped only for full skip; a plain skip has already
                    // been cleared above when it applied.
                    if (!_summaryRoot.isFullSkip) {
                        isPlaying = true;
                        GameCutinScene.PlayMyTurn(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }), batter.name, batter.playerAvatarAnimationData);   
                        while (isPlaying) {
                            yield return 0;
                        }
                    }
                    
                } else {
                    // Other batters use the same walk-up as the viewer's batter but with no skip
                    // release and no personal cut-in.
                    bool isPlaying = true;
                    yield return new WaitForEndOfFrame(); // 別のアニメ対策
                    pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.SetPosition);
					batterAnimation.wearHelmet = true;
					_avatarController.MoveBatterBoxPosition(batterAnimation, PlayerAvatarAnimation.AnimationName.BattingStay, 0.0f, () => {
                        isPlaying = false;
                    });
                    while (isPlaying) {
                        yield return 0;
                    }
                    yield return 0;
                }
                
                // 前の打者の結果を保持
                prevResult = result;
                // result decides every later branch; course, from the same record, is used as the
                // fielder index, the error offset index and as the threshold for outfield throws.
                result = scorebook.GetScoreBookResult();
                // course is compared with DefencePosition values and with 7, and indexes
                // _errorImageOffset with course - 1, so valid values run from 1 to 9.
                int course = scorebook.GetCource();

                // 特殊な打球線
                bool isSpecialLinework = (ScoreBookResult.Hit_single <= result && result <= ScoreBookResult.Homerun_with_fine_play)
                                            || result == ScoreBookResult.Safety_bunt_success;
                // Both flags rely on the declaration order of ScoreBookResult: any value between
                // the two named bounds counts. Safety_bunt_success is added separately to the
                // special line group.
                bool isSteal = (ScoreBookResult.Steal_success <= result && result <= ScoreBookResult.Double_steal_third_fail);
                
                if (!_summaryRoot.isSkip) {
                    // Skill cut-ins and effects run before the wind-up, but only outside skip; the
                    // runners passed in are the current base occupants and the attacking team is
                    // the batter's team.
                    yield return StartCoroutine(CoPlaySkillEffect(current, current.GetGameInningData(type, inning), scorebook, _avatarController.basePlayer, batter.teamId));
                    pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.PitchingReady);
                    batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryReady);
                    yield return new WaitForSeconds(0.7f);
                }
                
                /// 足跡の作成
                Dictionary<long, int> effects = new Dictionary<long, int>();
                // バッター
                effects.Add(batter.playerId, _avatarController.AddAvatarEffect(batter.playerId, AvatarEffectBase.Type.RunDirt));
                // ランナー
                for (int j = 0; j < _avatarController.basePlayer.Length; j++) {
                    // Dust trails are added for the batter and every occupied base, and effects
                    // maps each player id to the index AddAvatarEffect returned, so specific
                    // trails can be released later. On a steal, a runner on first or second who
                    // has a skill entry in this record gets RunDirtOver; a runner already in the
                    // map, such as the batter, is not added twice.
                    long playerId = _avatarController.basePlayer[j];
                    if (playerId > 0) {
                        AvatarEffectBase.Type addType = AvatarEffectBase.Type.RunDirt;
                        if (isSteal) {
                            if (j == 0 || j == 1) {
                                foreach (GameSkillData gameSkill in scorebook.skill) {
                                    if (gameSkill.playerId == playerId) {
                                        addType = AvatarEffectBase.Type.RunDirtOver;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!effects.ContainsKey(playerId)) {
                            effects.Add(playerId, _avatarController.AddAvatarEffect(playerId, addType));
                        }
                    }
                }
                
                // The pitch: any old ball line is hidden, the throw sound plays and the pitcher
                // faces FrontLeft; ShowPitcherLine receives true only for strikeouts and walks.
                if (!_summaryRoot.isSkip) {
                    _lineWork.Hide();
                    SoundManager.Instance.PlaySE(SeId.GamePitcherThrow);
                    pitcherAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;
                    pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.PitchingSummary);
                    if (result == ScoreBookResult.Strike_out || result == ScoreBookResult.Walk) {
                        _lineWork.ShowPitcherLine(true);
                    } else {
                        _lineWork.ShowPitcherLine(false);
                    }
                }
                // A single frame passes in skip mode too, so skipped plays still advance one frame
                // per record.
                yield return 0;

                // timeScale is the value Time.timeScale is set back to after hit stop, so a freeze
                // resets the global scale to 1.0 regardless of what it was before.
                float timeScale = 1.0f;
                // Set true when the hit effect starts and cleared by its callback; it is polled
                // near the end of the play before the effect is hidden.
                bool playingHitEffect = false;
                // Three kinds of pitch outcome: walks and strikeouts end with the catcher's catch,
                // steals end with the pitch being caught and no catch effect, and everything else
                // is contact.
                if (result == ScoreBookResult.Walk || result == ScoreBookResult.Strike_out) {
                    if (!_summaryRoot.isSkip) {
                        // 球をキャッチ
                        while (_lineWork.isPitcherLinePlaying()) {
                            yield return 0;
                        }
                        // The catch puff runs on its own while the pitch line is hidden right
                        // after it starts.
                        StartCoroutine(CoCatchEffect(result));
                        // 球種を消す
                        _lineWork.HidePitcherLine();
                    }
                }
                else if (result == ScoreBookResult.Steal_success || result == ScoreBookResult.Steal_fail || result == ScoreBookResult.Steal_third_success || result == ScoreBookResult.Steal_third_fail || result == ScoreBookResult.Double_steal_success || result == ScoreBookResult.Double_steal_third_fail) {
                    // Steals wait for the pitch to finish and clear its line; the throw to the
                    // base is played later by the steal throw coroutines.
                    if (!_summaryRoot.isSkip) {
                        // 球をキャッチ
                        while (_lineWork.isPitcherLinePlaying()) {
                            yield return 0;
                        }
                        // 球種を消す
                        _lineWork.HidePitcherLine();
                    }
                }
                else {
                    // Contact path: after the pitch line finishes, the swing sound plays, the
                    // swing animation plays except on bunts, and homeruns and fine plays get the
                    // homerun sound instead of the hit sound.
                    if (!_summaryRoot.isSkip) {
                        // 球が返って来るのを待つ
                        while (_lineWork.isPitcherLinePlaying()) {
                            yield return 0;
                        }
                        
                        // スウィング音
                        SoundManager.Instance.PlaySE(SeId.GameBatterSwing);
                        
                        // 打撃
                        if (result != ScoreBookResult.Bunt_success && result != ScoreBookResult.Bunt_fail) {
                            batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummary);
                        }
                        
                        if (result == ScoreBookResult.Homerun || result == ScoreBookResult.Homerun_with_fine_play || result == ScoreBookResult.Fine_play) {
                            SoundManager.Instance.PlaySE(SeId.GameBatterHomerun);
                        } else {
                            SoundManager.Instance.PlaySE(SeId.GameBatterHit);
                        }
                    }
                    
                    // ヒットストップ
                    if (_hitStopTime > 0.0f) {
                        // Hit stop freezes all scaled time and waits in real time; it is not
                        // guarded by isSkip, so it also runs while skipping whenever _hitStopTime
                        // is above zero.
                        Time.timeScale = 0.0f;
                        
                        // ある程度だけ待つ
                        yield return StartCoroutine(CoWaitForSecondsIgnoreTimeScale(_hitStopTime));
                        
                        Time.timeScale = timeScale;
                    }

                    // ヒットエフェクト再生
                    if (!_summaryRoot.isSkip) {
                        // The hit effect plays at double scale for special lines; its callback
                        // clears playingHitEffect, which the end of the play waits on.
                        Vector3 scale = (isSpecialLinework) ? (Vector3.one * _specialHitScale) : Vector3.one;
                        playingHitEffect = true;
                        _lineWork.PlayHitEffect(() => { playingHitEffect = false; }, scale);
                    }
                }

                ////////////////////////////
                // ここから球の処理
                ////////////////////////////
                
                // ゲッツーのリレーベースを先に確定
                int relayBase = 0;
                // A double play needs a relay base from the previous record's runners: first and
                // third occupied with second empty gives 2; otherwise the lead runner's slot plus
                // 2. Examples: runner on first only gives 2, first and second gives 3, third only
                // gives 4.
                if (result == ScoreBookResult.Double_play_success || result == ScoreBookResult.Double_play_fail) {
                    if (lastScorebook != null) {
                        if (lastScorebook.runners.Count >= 3 && lastScorebook.runners[0] > 0 && lastScorebook.runners[1] <= 0 && lastScorebook.runners[2] > 0) {
                            relayBase = 2;
                        } else {
                            for (int j = lastScorebook.runners.Count - 1; j >= 0; j--) {
                                if (lastScorebook.runners[j] > 0) {
                                    relayBase = j + 2;
                                    break;
                                }
                            }
                        }
                    }
                    // With no previous record or no runners the relay base stays 0, and the result
                    // is shown as a plain Bounder instead, so the double-play branches below never
                    // see a relay base outside 2 to 4.
                    if (relayBase > 4 || relayBase < 2) {
                        result = ScoreBookResult.Bounder;
                    }
                }
                
                // The line color starts as the error color and changes to the hit color, or the
                // special color for special lines, only when the scoreboard's out count is not
                // below the record's out count and the result is not Error. Example: board at 1
                // out and record at 2 outs keeps the error color.
                Color lineworkColor = ColorSelector.GetColorByName("game_ball_line_error");
                
                if (!_summaryRoot.isSkip) {
                    if (uiController.outcount >= scorebook.outCount && result != ScoreBookResult.Error)
                    {
                        if (isSpecialLinework) {
                            lineworkColor = ColorSelector.GetColorByName("game_ball_line_special");
                        } else {
                            lineworkColor = ColorSelector.GetColorByName("game_ball_line_hit");
                        }
                    }

                    // 打球がある場合のみ
                    if (result != ScoreBookResult.Walk &&
                        result != ScoreBookResult.Strike_out &&
                        result != ScoreBookResult.Steal_success &&
                        result != ScoreBookResult.Steal_fail &&
                        result != ScoreBookResult.Steal_third_success &&
                        result != ScoreBookResult.Steal_third_fail &&
                        result != ScoreBookResult.Double_steal_success &&
                        result != ScoreBookResult.Double_steal_third_fail)
                    {
                        // Ball lines are drawn only for batted balls; touch-ups are drawn as a
                        // fly, back-home plays move fielders by their own result but draw a
                        // single, double plays move fielders toward the relay base and draw a
                        // Bounder.
                        if (result == ScoreBookResult.Touch_up_success || result == ScoreBookResult.Touch_up_fail) {
                            // タッチアップの打球を打ち上げにする
                            ScoreBookResult touchUpResult = ScoreBookResult.Fly;
                            // Fielders move and the line animation starts in parallel; nothing
                            // waits here, and later steps poll _lineWork.isPlayingLinework() to
                            // sync with the ball.
                            MoveDefenderToBall(touchUpResult, course);
                            StartCoroutine(CoLineWork(touchUpResult, course, lineworkColor));
                        }
                        else if (result == ScoreBookResult.Back_home_success || result == ScoreBookResult.Back_home_fail) {
                            // バックホームの打球をヒットにする
                            MoveDefenderToBall(result, course);
                            StartCoroutine(CoLineWork(ScoreBookResult.Hit_single, course, lineworkColor));
                        }
                        else if (result == ScoreBookResult.Double_play_success || result == ScoreBookResult.Double_play_fail) {
                            // ゲッツーの打球を強烈にする
                            MoveDefenderToBall(result, course, relayBase);
                            StartCoroutine(CoLineWork(ScoreBookResult.Bounder, course, lineworkColor));
                        }
                        else {
                            // 通常
                            MoveDefenderToBall(result, course);
                            StartCoroutine(CoLineWork(result, course, lineworkColor));
                        }
                    }
                }
                
                // Batter follow-through: homeruns pose without a pause, walks and strikeouts keep
                // the batter still, safety bunts use the bunt pose, and all other results pose
                // then wait 0.2 seconds.
                if (!_summaryRoot.isSkip) {
                    // 球種を消しておく
                    _lineWork.HidePitcherLine();
                
                    // バッターのポーズ
                    if (result == ScoreBookResult.Homerun) {
                        // Homerun and Homerun_with_fine_play share the same follow-through pose
                        // but take separate branches.
                        batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
                    } else if (result == ScoreBookResult.Walk) {
                    } else if (result == ScoreBookResult.Homerun_with_fine_play) {
                        batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
                    } else if (result == ScoreBookResult.Strike_out) {
                    } else if (result == ScoreBookResult.Safety_bunt_success || result == ScoreBookResult.Safety_bunt_fail) {
                        batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSafetyBunt);
                        yield return new WaitForSeconds(0.2f);
                    } else {
                        batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
                        yield return new WaitForSeconds(0.2f);
                    }
                }
                
                // ビッグプレイ演出
                bool isHomerunPlaying = false;
                // Big plays: a homerun waits for the ball line to end, shows a fine-play cut-in
                // for the fielder at course when robbed of a catch, waits 0.8 seconds for a plain
                // homerun, then starts the homerun banner, which is awaited only further down.
                if (!_summaryRoot.isSkip) {
                    if (result == ScoreBookResult.Homerun || result == ScoreBookResult.Homerun_with_fine_play) {
                        // 打球待ち
                        while (_lineWork.isPlayingLinework()) {
                            yield return 0;
                        }
                        // The fielder at course is the one shown in the fine-play cut-in; if the
                        // fielder has no data the cut-in is skipped.
                        long defenderId = _avatarController.GetDefenderPlayerId(course);
                        GamePlayerData defenderData = current.GetGamePlayerData(defenderId);
                        if (defenderData != null && result == ScoreBookResult.Homerun_with_fine_play) {
                            PlayerAvatarAnimationData defenderAvatarData = defenderData.playerAvatarAnimationData;
                            bool isPlaying = true;
                            GameCutinScene.PlayFinePlay(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                isBattingFirst,
                                false,
                                defenderData.name,
                                defenderAvatarData);
                            while (isPlaying) {
                                yield return 0;
                            }
                        }
                        // The 0.8-second pause applies only to a plain homerun; with a fine play,
                        // the cut-in above already fills that gap.
                        if (result == ScoreBookResult.Homerun) {
                            yield return new WaitForSeconds(0.8f);
                        }
                        
                        // The banner text is the batter's name followed by this record's homerun
                        // count and a fixed suffix.
                        string homerunStatus = batter.name + " " + scorebook.homerunCount.ToString() + "号";
                        _animeController.homerun.animation.SetUp(homerunStatus);
                        _animeController.homerun.gameObject.SetActive(true);
                        // isHomerunPlaying is cleared by the banner's callback; the banner runs
                        // alongside runner movement and the wait for it comes after the hit
                        // effect.
                        isHomerunPlaying = true;
                        SoundManager.Instance.PlaySE(SeId.GameAudienceHomerunEffect);
                        _animeController.homerun.animation.Play(() => {
                            isHomerunPlaying = false;
                        });
                    } else if (result == ScoreBookResult.Fine_play) {
                        // A fine play shows the same cut-in with its second flag true, for the
                        // fielder at course, and waits for it; no banner follows.
                        long defenderId = _avatarController.GetDefenderPlayerId(course);
                        GamePlayerData defenderData = current.GetGamePlayerData(defenderId);
                        if (defenderData != null) {
                            PlayerAvatarAnimationData defenderAvatarData = defenderData.playerAvatarAnimationData;
                            bool isPlaying = true;
                            GameCutinScene.PlayFinePlay(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                isBattingFirst,
                                true,
                                defenderData.name,
                                defenderAvatarData);
                            while (isPlaying) {
                                yield return 0;
                            }
                        }
                        
                        
                    }
                }

                // 走者の移動
                if (!_summaryRoot.isSkip) {

                    /// 連動開始
                    float timeScaleTemp = _timeScaleController.timeScale;

                    /// ゲッツー
                    if (result == ScoreBookResult.Double_play_success || result == ScoreBookResult.Double_play_fail) {
                        // timeScaleTemp is the speed passed to CoMoveRunner; double plays slow it
                        // to 0.1 and start the double-play throws alongside, while all other plays
                        // use the controller's current scale.
                        timeScaleTemp = 0.1f;
                        // CoDoublePlay is not awaited; it waits on the ball line internally and
                        // throws while the runners move.
                        StartCoroutine(CoDoublePlay(course, relayBase));
                    }

                    /// スチール
                    if (result == ScoreBookResult.Steal_third_success  || result == ScoreBookResult.Steal_third_fail || result == ScoreBookResult.Double_steal_success || result == ScoreBookResult.Double_steal_third_fail) {
                        // The steal cut-ins feature the runner on second, basePlayer[1], and are
                        // skipped if that player has no data.
                        long base2Id = _avatarController.basePlayer[1];
                        GamePlayerData base2Data = current.GetGamePlayerData(base2Id);
                        if (base2Data != null) {
                            PlayerAvatarAnimationData base2AvatarData = base2Data.playerAvatarAnimationData;
                            bool isPlaying = true;
                            // Steal to third and double steal use different cut-ins; both clear
                            // isPlaying through the same callback pattern.
                            if (result == ScoreBookResult.Steal_third_success  || result == ScoreBookResult.Steal_third_fail ) {
                                GameCutinScene.PlayStealThird(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                                              isBattingFirst,
                                                              base2Data.name,
                                                              base2AvatarData);   
                            }
                            else if (result == ScoreBookResult.Double_steal_success || result == ScoreBookResult.Double_steal_third_fail) {
                                GameCutinScene.PlayDoubleSteal(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                    isBattingFirst,
                                    base2Data.name,
                                    base2AvatarData);  
                            }
                            // yield return null and yield return 0 both resume on the next frame
                            // here.
                            while (isPlaying) {
                                yield return null;
                            }
                        }
                    }

                    /// 盗塁
                    if (isSteal) {
                        // Steals of second throw to base 2 and the other steal kinds throw to base
                        // 3; neither throw coroutine is awaited.
                        if (result == ScoreBookResult.Steal_success || result == ScoreBookResult.Steal_fail) {
                            StartCoroutine(CoSecondStealThrow());
                        } else if (result == ScoreBookResult.Steal_third_success || result == ScoreBookResult.Steal_third_fail || result == ScoreBookResult.Double_steal_success || result == ScoreBookResult.Double_steal_third_fail) {
                            StartCoroutine(CoThirdStealThrow());
                        }
                    }

                    /// 球を待つ
                    yield return new WaitForSeconds(0.2f * _timeScaleController.timeScale);

                    /// 戻りのスライディング
                    if (result == ScoreBookResult.Back_home_success || result == ScoreBookResult.Back_home_fail) {
                        // On a back-home play the avatar of basePlayer[1] first runs with
                        // PlayRunToBase, passing 3 as the last argument, before the runners move.
                        long base3Id = _avatarController.basePlayer[1];
                        PlayerAvatarAnimation base3Avatar = _summaryRoot.GetAvatar(base3Id);
                        if (base3Avatar != null) {
                            _avatarController.PlayRunToBase(base3Id, base3Avatar, result, _timeScaleController.timeScale, 3);
                        }
                    }
                    
                    /// 進行方向とタイムスケールによって走る速度が変わる
                    yield return StartCoroutine(_avatarController.CoMoveRunner(isBattingFirst, type == current.identityGameInningType, scorebook, batter.playerId, batterAnimation, effects, timeScaleTemp));
                }
                
                // After runners move, the set pieces run: back-home, then the wait for the ball
                // line, error marker, out removal, touch-up, and the waits for the hit effect and
                // homerun banner.
                if (!_summaryRoot.isSkip) {
                    /// ホームインのスライディング
                    if (result == ScoreBookResult.Back_home_success || result == ScoreBookResult.Back_home_fail) {
                        // The back-home play features basePlayer[1] and the fielder at course; the
                        // whole block is skipped if either avatar is missing.
                        long base2Id = _avatarController.basePlayer[1];
                        PlayerAvatarAnimation base2Avatar = _summaryRoot.GetAvatar(base2Id);
                        long defenderId = _avatarController.GetDefenderPlayerId(course);
                        PlayerAvatarAnimation defenderAvatar = _summaryRoot.GetAvatar(defenderId);
                        // Starts false so that a missing player's data skips both the cut-in and
                        // its wait.
                        bool isPlaying = false;
                        if (base2Avatar != null && defenderAvatar != null) {
                            if (!_summaryRoot.isSkip) {
                                GamePlayerData base2Data = current.GetGamePlayerData(base2Id);
                                GamePlayerData defenderData = current.GetGamePlayerData(defenderId);
                                if (base2Data != null && defenderData != null) {
                                    PlayerAvatarAnimationData base2AvatarData = base2Data.playerAvatarAnimationData;
                                    PlayerAvatarAnimationData defenderAvatarData = defenderData.playerAvatarAnimationData;
                                    isPlaying = true;
                                    // The back-home cut-in shows the fielder and the runner and is
                                    // awaited before the slide starts.
                                    GameCutinScene.PlayBackHome(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                                                isBattingFirst,
                                                                defenderData.name,
                                                                base2Data.name,
                                                                defenderAvatarData,
                                                                base2AvatarData);
                                    while (isPlaying) {
                                        yield return 0;
                                    }
                                }
                            }
                        
                            if (!_summaryRoot.isSkip) {
                                // The runner slides home at the current time scale, while for
                                // course 7 and above the fielder throws after the batted ball line
                                // ends.
                                _avatarController.PlaySlideToHome(base2Id, base2Avatar, result, _timeScaleController.timeScale);
                                
                                // 投げる
                                if (course >= 7) {
                                    // 打球待ち
                                    while (_lineWork.isPlayingLinework()) {
                                        yield return 0;
                                    }
                                    // Facing depends on course: above 7 faces FrontRight and
                                    // exactly 7 faces FrontLeft.
                                    defenderAvatar.direction = (course > 7)
                                                               ? BaseAvatarAnimation.Direction.FrontRight
                                                               : BaseAvatarAnimation.Direction.FrontLeft;
                                    defenderAvatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSummary);
                                    StartCoroutine(CoLineWork(result, course, lineworkColor));
                                }
                                
                                // タッチが先
                                yield return new WaitForSeconds(0.2f);

                                // 打球待ち
                                while (_lineWork.isPlayingLinework()) {
                                    // The 0.2-second wait lets the tag land before the throw line
                                    // is polled; the throw line and a further 0.8 seconds then
                                    // pass before the call.
                                    yield return 0;
                                }

                                // デルタタイム分待つ
                                yield return new WaitForSeconds(0.8f);
                                // Only a safe runner has their dust released here, through the
                                // index kept in effects for that player.
                                if (result == ScoreBookResult.Back_home_success) {
                                    _avatarController.ReleaseAvatarEffect(effects[base2Id]);
                                }
                            }
                            
                            if (!_summaryRoot.isSkip) {
                                isPlaying = true;
                                // The umpire cut-in shows safe or out by the success flag, and the
                                // runner then leaves the field with StandGlove.
                                GameCutinScene.PlayUmpireJudge(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                                               result == ScoreBookResult.Back_home_success,
                                                               isBattingFirst);
                                while (isPlaying) {
                                    yield return 0;
                                }
                            
                                // The move-out duration is 0.2 seconds times the current time
                                // scale.
                                _avatarController.MoveOutPosition(isBattingFirst, base2Avatar, PlayerAvatarAnimation.AnimationName.StandGlove, 0.2f * _timeScaleController.timeScale);
                            }
                        }
                    }
                    
                    // 打球待ち
                    while (_lineWork.isPlayingLinework()) {
                        // Every play waits for the batted ball line to end before errors, outs and
                        // touch-ups are shown.
                        yield return 0;
                    }

                    // エラー
                    if (result == ScoreBookResult.Error) {
                        // The error marker sits over the fielder at course; with no avatar for
                        // that fielder the whole error display is skipped.
                        PlayerAvatarAnimation catchAvatar = _summaryRoot.GetAvatar(_avatarController.GetDefenderPlayerId(course));
                        if (catchAvatar != null) {
                            _lineWork.Error();
                            
                            // World position is set to the fielder first, then the offset is added
                            // to localPosition, so the offset is in the parent's local space.
                            _errorShock.transform.position = catchAvatar.gameObject.transform.position;
                            _errorShock.transform.transform.localPosition +=  _errorImageOffset[course - 1];
                            _errorShock.gameObject.SetActive(true);
                            PlayAnimation(_errorShock, "ErrorShock");
                            SoundManager.Instance.PlaySE(SeId.GameDefenseCatchError);
                            yield return 0;

                            // The frame yield before this loop gives the queued clip a frame to
                            // start, so that isPlaying reports it.
                            while (_errorShock.isPlaying) {
                                yield return 0;
                            }
                            // The marker stays on screen 0.35 seconds times the time scale after
                            // its clip ends.
                            yield return new WaitForSeconds(0.35f * _timeScaleController.timeScale);
                            _errorShock.gameObject.SetActive(false);
                        }
                    }
                        
                    // 走塁死があるか
                    _avatarController.RemoveRunnerOut(isBattingFirst);
                        
                    // 3塁タッチアップ
                    if (result == ScoreBookResult.Touch_up_success || result == ScoreBookResult.Touch_up_fail) {
                        // A touch-up features the runner on third, basePlayer[2], and the fielder
                        // at course; the marker plays over the runner with the first offset before
                        // the touch-up cut-in.
                        long base3Id = _avatarController.basePlayer[2];
                        PlayerAvatarAnimation base3Avatar = _summaryRoot.GetAvatar(base3Id);
                        long defenderId = _avatarController.GetDefenderPlayerId(course);
                        PlayerAvatarAnimation defenderAvatar = _summaryRoot.GetAvatar(defenderId);
                        bool isPlaying = false;
                        if (base3Avatar != null && defenderAvatar != null) {
                            // The error marker is reused as the tag-up signal over the runner,
                            // with the same world-then-local placement as for errors.
                            _errorShock.transform.position = base3Avatar.gameObject.transform.position;
                            _errorShock.transform.transform.localPosition +=  _errorImageOffset[0];
                            _errorShock.gameObject.SetActive(true);
                            PlayAnimation(_errorShock, "ErrorShock");
                            yield return 0;
                            while (_errorShock.isPlaying) {
                                yield return 0;
                            }
                            yield return new WaitForSeconds(0.1f);
                            _errorShock.gameObject.SetActive(false);

                            GamePlayerData base3Data = current.GetGamePlayerData(base3Id);
                            GamePlayerData defenderData = current.GetGamePlayerData(defenderId);
                            if (base3Data != null && defenderData != null) {
                                PlayerAvatarAnimationData base3AvatarData = base3Data.playerAvatarAnimationData;
                                PlayerAvatarAnimationData defenderAvatarData = defenderData.playerAvatarAnimationData;
                                isPlaying = true;
                                // The touch-up cut-in, like the back-home one, plays only when
                                // both players have data.
                                GameCutinScene.PlayTouchUp(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                                           isBattingFirst,
                                                           defenderData.name,
                                                           base3Data.name,
                                                           defenderAvatarData,
                                                           base3AvatarData);
                                while (isPlaying) {
                                    yield return 0;
                                }
                            }
                            
                            // Outside skip the runner slides home; for course 7 and above the
                            // fielder throws facing FrontLeft every time.
                            if (!_summaryRoot.isSkip) {
                                _avatarController.PlaySlideToHome(base3Id, base3Avatar, result, _timeScaleController.timeScale);

                                // 投げる
                                if (course >= 7) {
                                    /// 球転がって来れば誰がやっても同じなので、投げ分岐はない
                                    defenderAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
                                    defenderAvatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSummary);
                                    StartCoroutine(CoLineWork(result, course, lineworkColor));
                                }
                                
                                // タッチが先
                                yield return new WaitForSeconds(0.2f);

                                // 打球待ち
                                while (_lineWork.isPlayingLinework()) {
                                    yield return 0;
                                }

                                // デルタタイム分待つ
                                yield return new WaitForSeconds(0.8f);
                                // Only a successful tag-up releases that runner's dust here.
                                if (result == ScoreBookResult.Touch_up_success) {
                                    _avatarController.ReleaseAvatarEffect(effects[base3Id]);
                                }
                            }

                            if (!_summaryRoot.isSkip) {
                                isPlaying = true;
                                GameCutinScene.PlayUmpireJudge(new GameCutinScene.GameCutinCallback(() => { isPlaying = false; }),
                                                               result == ScoreBookResult.Touch_up_success,
                                                               isBattingFirst);
                                while (isPlaying) {
                                    yield return 0;
                                }

                                // After the call, the runner on third leaves the field the same
                                // way as the back-home runner.
                                _avatarController.MoveOutPosition(isBattingFirst, base3Avatar, PlayerAvatarAnimation.AnimationName.StandGlove, 0.2f * _timeScaleController.timeScale);
                            }
                        }
                    }
                
                    // ヒットエフェクトまち
                    while (playingHitEffect) {
                        // The hit effect started at contact may still be running; it is hidden
                        // only after its callback fires.
                        yield return 0;
                    }
                    _lineWork.HideHitEffect();
                } else {
                    // In skip the hit effect was never started, so hiding it is just a reset.
                    _lineWork.HideHitEffect();
                }
                
                // ホームランエフェクトまち
                if (result == ScoreBookResult.Homerun || result == ScoreBookResult.Homerun_with_fine_play) {
                    // In skip mode the banner was never started, so isHomerunPlaying is false and
                    // this loop passes straight through.
                    while (isHomerunPlaying) {
                        yield return 0;
                    }
                    _animeController.homerun.gameObject.SetActive(false);
                }

                // UI表示の変更
                if (result == ScoreBookResult.Error) { // エラー
                    // An error is added to the Reverse() of the batting half's type, not to the
                    // batting half.
                    uiController.AddErrorCount(type.Reverse(), 1);
                } else if (result == ScoreBookResult.Hit_single ||            // ヒット
                           result == ScoreBookResult.Hit_double ||
                           result == ScoreBookResult.Hit_triple ||
                           result == ScoreBookResult.Homerun ||
                           result == ScoreBookResult.Homerun_with_fine_play ||
                           result == ScoreBookResult.Infield_hit ||
                           result == ScoreBookResult.Safety_bunt_success ||
                           result == ScoreBookResult.Back_home_success ||
                           result == ScoreBookResult.Back_home_fail)
                {
                    // Each result in this list adds one hit for the batting half.
                    uiController.AddHitCount(type, 1);
                }

                // ストライク、ボールを増やす
                if (prevResult < ScoreBookResult.Steal_success || ScoreBookResult.Double_steal_third_fail < prevResult)
                {
                    // After a non-steal play the count is randomized for display: Unity's integer
                    // Random.Range excludes the maximum, so balls are 1 or 2 and strikes are 1,
                    // except that a walk shows 3 balls and a strikeout 2 strikes.
                    uiController.SetBallCount(scorebook.outCount, (result != ScoreBookResult.Walk)? Random.Range(1, 3) : 3, (result != ScoreBookResult.Strike_out)? Random.Range(1, 2) : 2);
                }
                else
                {
                    BSOCount currentCount = uiController.bsoCount;
                    // After a steal the random counts start from the current board values, so the
                    // at-bat's count does not fall below what was shown.
                    uiController.SetBallCount(scorebook.outCount, (result != ScoreBookResult.Walk)? Random.Range(currentCount.ballCount, 3) : 3, (result != ScoreBookResult.Strike_out)? Random.Range(currentCount.strikeCount, 2) : 2);
                }
                
                // 結果テロップ
                if (!_summaryRoot.isSkip && 
                    result != ScoreBookResult.Homerun && result != ScoreBookResult.Homerun_with_fine_play &&
                    result != ScoreBookResult.Back_home_success && result != ScoreBookResult.Back_home_fail &&
                    result != ScoreBookResult.Touch_up_success && result != ScoreBookResult.Touch_up_fail) {
                    // The result caption plays for all outcomes except homeruns, back-home and
                    // touch-up plays, which had their own presentation; it is followed by a
                    // 0.45-second scaled pause.
                    _animeController.textResult.animation.SetUp(result);
                    _animeController.textResult.gameObject.SetActive(true);
                    bool isPlaying = true;
                    _animeController.textResult.animation.Play(() => { isPlaying = false; });
                    while (isPlaying) {
                        yield return 0;
                    }
                    _animeController.textResult.gameObject.SetActive(false);

                    yield return new WaitForSeconds(0.45f * _timeScaleController.timeScale);
                }

                // 粉を消す
                _avatarController.ReleaseAllAvatarEffect();
                
                // 三振は捕まった奴がアウトを連れて退く
                if (result == ScoreBookResult.Strike_out) {
                    // On a strikeout the batter waits 0.5 scaled seconds, has their dust released
                    // and walks off with StandGlove.
                    yield return new WaitForSeconds(0.5f * _timeScaleController.timeScale);
                    _avatarController.ReleaseAvatarEffect(effects[batter.playerId]);
                    _avatarController.MoveOutPosition(isBattingFirst, batterAnimation, PlayerAvatarAnimation.AnimationName.StandGlove, 0.2f * _timeScaleController.timeScale);
                }
                
                // Lines are hidden and fielders return to their places before scoring, so the
                // score animation plays over a reset field.
                _lineWork.Hide();
                
                // 内外野を元の場所へ移動させる
                _avatarController.MoveDefencePlayer(current, type, inning, 0.0f, () => {});
                
                // A short scaled pause between the return of the fielders and the run display.
                yield return new WaitForSeconds(0.1f * _timeScaleController.timeScale);

                // 得点
                if (scorebook.ribby > 0) {
                    // Runs are animated from the board totals: before is the batting side's total,
                    // after adds this record's ribby and defender is the other side. Example: 2
                    // runs on the board, ribby 3, gives before 2 and after 5.
                    int before = isBattingFirst? uiController.GetTotalScore(GameInningType.BattingFirst) : uiController.GetTotalScore(GameInningType.FieldFirst);
                    int after = before + scorebook.ribby;
                    // 失点したチーム
                    int defender = isBattingFirst? uiController.GetTotalScore(GameInningType.FieldFirst) : uiController.GetTotalScore(GameInningType.BattingFirst);
                    // Short names pick the scoring and conceding team by whether this is the
                    // batting-first half.
                    string scoreName = isBattingFirst? current.GetTeamShortName(GameInningType.BattingFirst) : current.GetTeamShortName(GameInningType.FieldFirst);
                    string defenderName = isBattingFirst? current.GetTeamShortName(GameInningType.FieldFirst) : current.GetTeamShortName(GameInningType.BattingFirst);
                    
                    if (!_summaryRoot.isSkip) {
                        // The point animation and its crowd sound depend on whether the scoring
                        // half is the viewer's team.
                        _animeController.pointGet.SetUp(type, (type == current.identityGameInningType), scoreName, defenderName, before, after, defender);
                        _animeController.pointGet.gameObject.SetActive(true);
                        _animeController.pointGet.Play();
                        if (type == current.identityGameInningType) {
                            SoundManager.Instance.PlaySE(SeId.GameAudienceGetScore);
                        } else {
                            SoundManager.Instance.PlaySE(SeId.GameAudienceLoseScore);
                        }
                        // One frame passes so that pointGet.isPlaying reports the started
                        // animation before it is polled.
                        yield return 0;
                        while (_animeController.pointGet.isPlaying) {
                            yield return 0;
                        }
                        _animeController.pointGet.gameObject.SetActive(false);
                    }
                }
                yield return 0;

                // 得点
                if (scorebook.ribby > 0)
                {
                    // Runs go onto the board only after the animation, which is why the animation
                    // reads before from the board totals rather than from this record.
                    uiController.AddScore(type, inning, scorebook.ribby);
                }

                // ポーズ待ち
                while (_summaryRoot.isPause)
                {
                    // Pause is held between records; skip or full skip breaks the wait so playback
                    // can fast-forward.
                    yield return 0;
                    if (_summaryRoot.isSkip || _summaryRoot.isFullSkip) {
                        break;
                    }
                }
                
                // 盗塁でなければ次の打者に行く前にストライク・ボールをリセットしておく
                if (!isSteal) {
                    // After a steal the count stays as shown, because the same at-bat continues;
                    // otherwise it is cleared for the next batter.
                    uiController.SetBallCount(scorebook.outCount, 0, 0);
                }
                
                // アバターの姿勢リセット
                _avatarController.FixAllAnimation();

                // 内外野を元の場所へ移動させる
                _avatarController.MoveDefencePlayer(current, type, inning, 0.0f, () => {});

                // ランナー入れ替え
                bool isSinrui = false;
                // Runner slots are rebuilt from this record; if the batter's id appears among
                // them, the batter reached base and stays on the field instead of walking off.
                for (int j = 0; j < 3; j++) {
                    // 連塁
                    if (scorebook.runners[j] > 0 && batter.playerId == scorebook.runners[j]) {
                        isSinrui = true;
                    }
                    _avatarController.SetRunnerId (j, scorebook.runners [j], scorebook, (scorebook.runners [j] > 0)? _summaryRoot.GetAvatar (scorebook.runners [j]) : null);
                }
                
                // 打席から退く
                if (!isSinrui) {
                    // A batter who did not reach base leaves the batter's box and the loop waits
                    // for that before the next record.
                    yield return StartCoroutine(_avatarController.CoRemoveBatterOut(isBattingFirst, batterAnimation, 0.2f * _timeScaleController.timeScale));
                }

                _animeController.PlayStandAnimation((type == current.identityGameInningType), false, scorebook.runners);
                // This record becomes the previous record for the next iteration.
                lastScorebook = scorebook;
            }
            
            // 最終打者の得点記録
            if (batters.Count > 0) {
                // After the loop lastScorebook is set to the final record whenever there is one,
                // whichever way the loop ended.
                lastScorebook = batters[batters.Count - 1];
            }
            
            // 後攻で3アウトにならなかった場合、スコアをXにする
            if (type == GameInningType.FieldFirst && lastScorebook != null && lastScorebook.outCount < 3) {
                // A field-first half that ends with fewer than 3 outs gets the X mark in its
                // inning cell.
                uiController.AddScoreX(type,inning);
            }
            
            uiController.AddScore(type, inning, 0); //　アニメ用空回し
            
            // ポーズ待ち
            while (_summaryRoot.isPause)
            {
                // Same pause wait as between records, placed at the end of the half.
                yield return 0;
                if (_summaryRoot.isSkip || _summaryRoot.isFullSkip) {
                    break;
                }
            }
            
            // UI更新
            if (!_summaryRoot.isStopPlaying) {
                // The board is cleared for the next half only when playback is not stopped;
                // otherwise the loop ends after this half.
                uiController.SetBallCount(0, 0, 0);
                uiController.ResetActive();
            } else {
                break;
            }
            
            // Stand animations started for this half's runners are cleared before the next half
            // sets up its own.
            _animeController.ClearStandAnimation();
        }
        
        // 選手情報表示削除
        uiController.ResetPlayer();
    }
    
    /// <summary>
    /// Chooses the viewer's team track when the given half is the viewer's and the opponent's track
    /// otherwise, and calls PlayBGM only when the choice differs from _currentBGM.
    /// </summary>
    private void SetCurrentBGM(GameDetailData current, GameInningType type)
    {
        BgmId nextBGM = (current.identityGameInningType == type)? BgmId.GameMyTeam : BgmId.GameEnemyTeam;
        if (_currentBGM != nextBGM)
        {
            _currentBGM = nextBGM;
            SoundManager.Instance.PlayBGM(_currentBGM);
        }
    }
    
    /// <summary>
    /// Forwards to the avatar controller; relayBase defaults to 0 and only double plays pass a real
    /// relay base.
    /// </summary>
    private void MoveDefenderToBall(ScoreBookResult result, int lineworkCourse, int relayBase = 0) {
        _avatarController.MoveDefenderToBall(result, lineworkCourse, relayBase);
    }
    
    /// <summary>
    /// Waits on whatever _lineWork.Play returns, then plays the catch puff only when the given
    /// color is exactly Color.white.
    /// </summary>
    private IEnumerator CoLineWork(ScoreBookResult result, int lineworkCourse, Color lineworkColor) {
        yield return _lineWork.Play(result, lineworkCourse, lineworkColor);
        if(lineworkColor == Color.white) {
            StartCoroutine(CoCatchEffect(result));
        }
    }
    
    /// <summary>
    /// After each double-play throw line, the catch puff plays at the ball; the fixed result picks
    /// the fielder's puff with its catch sound.
    /// </summary>
    private IEnumerator CoDoublePlayLineWork(int toBase, int fromDefender) {
        yield return _lineWork.PlayDoublePlay(toBase, fromDefender);
        StartCoroutine(CoCatchEffect(ScoreBookResult.Double_play_success));
    }
    
    /// <summary>
    /// After a steal throw line, the same fielder's catch puff and sound play at the ball.
    /// </summary>
    private IEnumerator CoStealThrowLineWork(int toBase) {
        yield return _lineWork.PlayStealThrow(toBase);
        StartCoroutine(CoCatchEffect(ScoreBookResult.Steal_third_success));
    }

    /// <summary>
    /// Walks and strikeouts use the catcher's puff without a sound effect, and all other results
    /// use the fielder's puff plus the catch sound; both puffs and the sound marker are placed on
    /// the ball sprite and hidden once the puff's callback fires.
    /// </summary>
    private IEnumerator CoCatchEffect(ScoreBookResult result) {
        AnimationPrefab effect = null;
        if (result == ScoreBookResult.Walk || result == ScoreBookResult.Strike_out) {
            effect = _animeController.catcherCatchSmokeEffect;
        } else {
            effect = _animeController.catchSmokeEffect;
            SoundManager.Instance.PlaySE(SeId.GameDefenseCatch);
        }
        
        // Concurrent calls share the same effect objects, so a second catch moves and restarts the
        // same puff rather than creating a new one.
        if (effect != null) {
            _animeController.catchSoundEffect.transform.position = _lineWork.ballSprite.transform.position;
            effect.transform.position = _lineWork.ballSprite.transform.position;
            
            bool isPlaying = true;
            _animeController.catchSoundEffect.gameObject.SetActive(true);
            effect.gameObject.SetActive(true);
            effect.animation.Play(() => { isPlaying = false; });
            while (isPlaying) {
                yield return 0;
            }
            _animeController.catchSoundEffect.gameObject.SetActive(false);
            effect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stages the throws of a double play. course must be an infield position up to Short, and
    /// relayBase picks the covering fielder: 2 uses Short or Second, 3 uses Third, 4 uses Catcher.
    /// The fielder throws to the relay base and the relay fielder throws on to first; when the
    /// fielder already covers the relay base, that fielder runs to the bag and throws instead.
    /// </summary>
    private IEnumerator CoDoublePlay(int course, int relayBase)
    {
        // Each branch that reaches the code below assigns this, and the others end with yield
        // break, so it is always set when used.
        DefencePosition defenderInRelayBase;
        // Outfield courses log an error and play no relay; the batted ball line still runs on its
        // own.
        if (course > (int)DefencePosition.Short) {
            Debug.LogError("[雙殺]只有内野才行 course: " + course);
            yield break;
        }

        BaseAvatarAnimation.Direction throwDir = BaseAvatarAnimation.Direction.FrontLeft;
        PlayerAvatarAnimation.AnimationName throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
        // isWalking marks the case where the fielder who fields the ball is the relay fielder, so
        // there is no first throw.
        bool isWalking = false;

        BaseAvatarAnimation.Direction base1DefenderDir = BaseAvatarAnimation.Direction.FrontLeft;
        
        // Relay base 2: the pitcher, first, second baseman and catcher feed the shortstop, while
        // the third baseman and shortstop feed the second baseman; e.g. course Third throws
        // BackRight to the second baseman.
        if (relayBase == 2) {
            base1DefenderDir = BaseAvatarAnimation.Direction.BackLeft;
            switch ((DefencePosition)course)
            {
                case DefencePosition.Pitcher:
                    defenderInRelayBase = DefencePosition.Short;
                    throwDir  = BaseAvatarAnimation.Direction.BackRight;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummaryLeftArm;
                    break;
                case DefencePosition.First:
                    defenderInRelayBase = DefencePosition.Short;
                    throwDir  = BaseAvatarAnimation.Direction.BackLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Second:
                    defenderInRelayBase = DefencePosition.Short;
                    throwDir  = BaseAvatarAnimation.Direction.BackLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Catcher:
                    defenderInRelayBase = DefencePosition.Short;
                    throwDir  = BaseAvatarAnimation.Direction.BackRight;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcher;
                    break;
                case DefencePosition.Third:
                    defenderInRelayBase = DefencePosition.Second;
                    throwDir  = BaseAvatarAnimation.Direction.BackRight;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Short:
                    defenderInRelayBase = DefencePosition.Second;
                    throwDir  = BaseAvatarAnimation.Direction.BackRight;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                default:
                    yield break;
            }
        }
        else if (relayBase == 3) {
            // Relay base 3: the third baseman covers; when he fields it himself (course Third) the
            // play switches to the running branch.
            base1DefenderDir = BaseAvatarAnimation.Direction.BackLeft;
            defenderInRelayBase = DefencePosition.Third;
            switch ((DefencePosition)course) {
                case DefencePosition.Pitcher:
                    throwDir  = BaseAvatarAnimation.Direction.BackLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.First:
                    throwDir  = BaseAvatarAnimation.Direction.BackLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Second:
                    throwDir  = BaseAvatarAnimation.Direction.FrontLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Catcher:
                    throwDir  = BaseAvatarAnimation.Direction.BackLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcher;
                    break;
                case DefencePosition.Third:
                    isWalking = true;
                    break;
                case DefencePosition.Short:
                    throwDir  = BaseAvatarAnimation.Direction.FrontLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummaryLeftArm;
                    break;
                default:
                    yield break;
            }
        }
        else if (relayBase == 4) {
            // Relay base 4: the catcher covers home and, when he fields the ball himself, runs the
            // play instead of throwing.
            defenderInRelayBase = DefencePosition.Catcher;
            switch ((DefencePosition)course)
            {
                case DefencePosition.Pitcher:
                    throwDir  = BaseAvatarAnimation.Direction.FrontLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.First:
                    throwDir  = BaseAvatarAnimation.Direction.FrontLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Second:
                    throwDir  = BaseAvatarAnimation.Direction.FrontLeft;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Catcher:
                    isWalking = true;
                    break;
                case DefencePosition.Third:
                    throwDir  = BaseAvatarAnimation.Direction.FrontRight;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                case DefencePosition.Short:
                    throwDir  = BaseAvatarAnimation.Direction.FrontRight;
                    throwAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                    break;
                default:
                    yield break;
            }
        }
        else {
            yield break;
        }

        // The relay fielder and first baseman are looked up by position and used without null
        // checks.
        long defenderRelayId = _avatarController.GetDefenderPlayerId((int)defenderInRelayBase);
        PlayerAvatarAnimation defenderRelay = _summaryRoot.GetAvatar(defenderRelayId);
        long defenderBase1Id = _avatarController.GetDefenderPlayerId((int)DefencePosition.First);
        PlayerAvatarAnimation defenderBase1 = _summaryRoot.GetAvatar(defenderBase1Id);

        // 打球待ち
        while (_lineWork.isPlayingLinework()) {
            // Nothing is thrown until the batted ball line has arrived.
            yield return 0;
        }

        // 投げる
        if (!isWalking) {
            // The fielder at course throws with the direction and animation chosen above, and the
            // ball line to the relay base starts at the same time.
            long defenderId = _avatarController.GetDefenderPlayerId(course);
            PlayerAvatarAnimation defender = _summaryRoot.GetAvatar(defenderId);
            defender.Play(throwAnim, throwDir);
            
            // 打球移動
            StartCoroutine(CoDoublePlayLineWork(relayBase, course));
            
            // When the first baseman fielded the ball, he runs back toward the bag over 0.4
            // seconds along a fixed offset and crouches on arrival; otherwise he simply crouches
            // after 0.1 seconds.
            if (course == (int)DefencePosition.First) {
                yield return new WaitForSeconds(0.1f);
                // The offset (64, -78.5) is in local space and is added to his current local
                // position.
                Vector3 targetPosition = defenderBase1.transform.localPosition + new Vector3(64.0f, -78.5f);
                defenderBase1.Play(PlayerAvatarAnimation.AnimationName.Run, BaseAvatarAnimation.Direction.FrontRight);
                HOTween.To(defenderBase1.transform, 0.4f, new TweenParms().Prop("localPosition", targetPosition)
                        .Ease(EaseType.Linear).OnComplete(() => {
                    defenderBase1.Play(PlayerAvatarAnimation.AnimationName.Crouth, base1DefenderDir);
                }));
            } else {
                yield return new WaitForSeconds(0.1f);
                defenderBase1.Play(PlayerAvatarAnimation.AnimationName.Crouth, base1DefenderDir);
            }
            
            // 打球待ち
            while (_lineWork.isPlayingLinework()) {
                yield return 0;
            }

            yield return new WaitForSeconds(0.05f);
            
            // The relay fielder waits for the first throw to land and 0.05 seconds more, then
            // throws to first: catchers use their own animation facing BackRight and others face
            // FrontRight.
            if (defenderInRelayBase != DefencePosition.Catcher) {
                defenderRelay.Play(PlayerAvatarAnimation.AnimationName.PitchingSummary, BaseAvatarAnimation.Direction.FrontRight);
            } else {
                defenderRelay.Play(PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcher, BaseAvatarAnimation.Direction.BackRight);
            }
            
            // 打球移動
            StartCoroutine(CoDoublePlayLineWork(1, (int)defenderInRelayBase));
        } else {
            // 歩く
            yield return new WaitForSeconds(0.1f);

            // 打球待ち
            while (_lineWork.isPlayingLinework()) {
                yield return 0;
            }

            // Running branch: the relay fielder runs a short fixed offset to his base over 0.15
            // seconds and throws to first from the tween's completion callback, so this coroutine
            // returns before that throw.
            PlayerAvatarAnimation.AnimationName runningAnim = PlayerAvatarAnimation.AnimationName.Run;
            PlayerAvatarAnimation.AnimationName relayThrowAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
            BaseAvatarAnimation.Direction relayThrowDir = BaseAvatarAnimation.Direction.FrontRight;
            Vector3 targetPosition = defenderRelay.transform.localPosition;
            // Catcher and third baseman have their own offsets and animations; any other relay
            // fielder logs an error and stops.
            if (defenderInRelayBase == DefencePosition.Catcher) {
                targetPosition = defenderRelay.transform.localPosition + new Vector3(-40.0f, -54.4f);
                runningAnim = PlayerAvatarAnimation.AnimationName.RunCatcher;
                relayThrowAnim = PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcher;
                relayThrowDir = BaseAvatarAnimation.Direction.BackRight;
            }
            else if (defenderInRelayBase == DefencePosition.Third) {
                targetPosition = defenderRelay.transform.localPosition + new Vector3(-33.5f, 21.4f);
                runningAnim = PlayerAvatarAnimation.AnimationName.Run;
                relayThrowAnim = PlayerAvatarAnimation.AnimationName.PitchingSummary;
                relayThrowDir = BaseAvatarAnimation.Direction.FrontRight;
            }
            else {
                Debug.LogError("[雙殺]錯誤的傳球者:" + defenderInRelayBase);
                yield break;
            }
            
            // The first baseman crouches at the same time as the relay fielder starts running.
            defenderBase1.Play(PlayerAvatarAnimation.AnimationName.Crouth, base1DefenderDir);
            defenderRelay.Play(runningAnim, BaseAvatarAnimation.Direction.BackLeft);
            HOTween.To(defenderRelay.transform, 0.15f, new TweenParms().Prop("localPosition", targetPosition)
                .Ease(EaseType.Linear).OnComplete(() => {
                defenderRelay.Play(relayThrowAnim, relayThrowDir);
                // 打球移動
                StartCoroutine(CoDoublePlayLineWork(1, (int)defenderInRelayBase));
            }));
        }
    }
    
    /// <summary>
    /// Steal of second: the second baseman runs a fixed offset toward the bag over 0.1 seconds and
    /// crouches, while 0.15 seconds later the catcher throws a line to base 2. Nothing happens if
    /// either avatar is missing.
    /// </summary>
    private IEnumerator CoSecondStealThrow() {
        long catcherId  = _avatarController.GetDefenderPlayerId((int)DefencePosition.Catcher);
        PlayerAvatarAnimation catcherAvatar = _summaryRoot.GetAvatar(catcherId);
        long base2Id = _avatarController.GetDefenderPlayerId((int)DefencePosition.Second);
        PlayerAvatarAnimation base2Avatar = _summaryRoot.GetAvatar(base2Id);
        if (catcherAvatar != null && base2Avatar != null) {
            base2Avatar.Play(PlayerAvatarAnimation.AnimationName.Run, BaseAvatarAnimation.Direction.FrontLeft);
            // The offset (-74, 45) is relative to the fielder's current local position.
            Vector3 targetPos = base2Avatar.transform.localPosition + new Vector3(-74.0f, 45.0f);
            HOTween.To(base2Avatar.transform, 0.1f, new TweenParms().Prop("localPosition", targetPos).Ease(EaseType.Linear).OnComplete(() => {
                // 2塁スライディング
                base2Avatar.Play(PlayerAvatarAnimation.AnimationName.Crouth, BaseAvatarAnimation.Direction.FrontLeft);
            }));
            
            // キャッチャースイング
            yield return new WaitForSeconds(0.15f);
            // The catcher throws facing BackRight toward second.
            catcherAvatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcher, BaseAvatarAnimation.Direction.BackRight);
            StartCoroutine(CoStealThrowLineWork(2));
        }
    }
    
    /// <summary>
    /// Steal of third mirrors the steal of second, with the third baseman covering along (-74, -30)
    /// and the catcher throwing facing BackLeft with the right-arm animation.
    /// </summary>
    private IEnumerator CoThirdStealThrow() {
        long catcherId = _avatarController.GetDefenderPlayerId((int)DefencePosition.Catcher);
        PlayerAvatarAnimation catcherAvatar = _summaryRoot.GetAvatar(catcherId);
        long base3Id = _avatarController.GetDefenderPlayerId((int)DefencePosition.Third);
        PlayerAvatarAnimation base3Avatar = _summaryRoot.GetAvatar(base3Id);
        if (catcherAvatar != null && base3Avatar != null) {
            base3Avatar.Play(PlayerAvatarAnimation.AnimationName.Run, BaseAvatarAnimation.Direction.FrontLeft);
            Vector3 targetPos = base3Avatar.transform.localPosition + new Vector3(-74.0f, -30.0f);
            HOTween.To(base3Avatar.transform, 0.1f, new TweenParms().Prop("localPosition", targetPos).Ease(EaseType.Linear).OnComplete(() => {
                // 3塁スライディング
                base3Avatar.Play(PlayerAvatarAnimation.AnimationName.Crouth, BaseAvatarAnimation.Direction.FrontRight);
            }));
            
            // キャッチャースイング
            yield return new WaitForSeconds(0.15f);
            catcherAvatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcherRightArm, BaseAvatarAnimation.Direction.BackLeft);
            StartCoroutine(CoStealThrowLineWork(3));
        }
    }

    /// <summary>
    /// Presents one team's skills for a team-effect record: in-game skill users (runner, batter or
    /// fielder) get avatar effects, bench users are listed for the bench panel, and offence or
    /// defence effect values become plus and minus parameter effects. The bench panel shows, the
    /// skills play, the panel slides out and the parameter effects run, then it waits for the
    /// slide-out.
    /// </summary>
    private IEnumerator CoPlayTeamSkills(int teamId, GameDetailData current, GameInningData inningData, ScorebookData scorebook, long[] runners, int attackTeamId)
    {
        // current.GetTeamId() is compared with teamId to choose the panel side and the wipe.
        bool isMyTeam = (current.GetTeamId() == teamId);
        // skillParams holds one entry per in-game skill user; plusParams and minusParams hold the
        // team-wide parameter effects keyed by player id.
        Dictionary<long, UseSkillAvatarEffect.Param> skillParams = new Dictionary<long, UseSkillAvatarEffect.Param>();
        Dictionary<long, UseSkillAvatarEffect.Param> plusParams = new Dictionary<long, UseSkillAvatarEffect.Param>();
        Dictionary<long, UseSkillAvatarEffect.Param> minusParams = new Dictionary<long, UseSkillAvatarEffect.Param>();
        
        List<BenchWipeAnimation.BenchSkillParam> benchSkillList = new List<BenchWipeAnimation.BenchSkillParam>();
        
        // maxPlayCount ends up as the largest number of resolved skills held by one in-game player
        // and sets how many bench entries are shown.
        int maxPlayCount = 0;
        
        // 特殊効果(feature)はシーン開始時に発動
        foreach (GameSkillData gameSkill in scorebook.skill) {
            long playerId = gameSkill.playerId;
            GamePlayerData data = current.GetGamePlayerData(playerId);
            
            if (data != null) {
                // チーム検索
                if (data.teamId != teamId) {
                    // Records for the other team are ignored, so each call handles only teamId.
                    continue;
                }
                
                // 走者かどうか
                bool isRunner = false;
                // The runner scan does not stop at the first match; any slot holding the id marks
                // the player as a runner.
                foreach (long runnerId in runners) {
                    if (runnerId == playerId) {
                        isRunner = true;
                    }
                }

                // A player counts as in-game when they are on base, batting or fielding this
                // inning; everyone else is treated as a bench member.
                bool isInGamePlayer = isRunner
                                      || scorebook.batterPlayerId == playerId
                                      || inningData.IsFieldingPlayer(playerId);
                if (isInGamePlayer) {
                    // in_game_member
                    if (!skillParams.ContainsKey(playerId)) {
                        // An existing entry for the player is reused, so several skill records for
                        // the same player add to one effect.
                        skillParams[playerId] = new UseSkillAvatarEffect.Param();
                    }
                    UseSkillAvatarEffect.Param param = skillParams[playerId];
                    if (param != null) {
                        // Fills in the avatar, side and position before skills are added.
                        SetPlayerParameters(ref param, playerId, data, current, scorebook, runners, attackTeamId);
                        int skillPlayCount = 0;
                        // The weather setting is read from the selected game state and passed to
                        // each boost check.
                        WeatherAttribute weatherAttribute = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
                        // index counts every skill id, including ids with no master data, so it
                        // keeps matching the skill's position in gameSkill.skillIds for the boost
                        // check.
                        int index = 0;
                        foreach (int skillId in gameSkill.skillIds) {
                            SkillData skillData = MasterDataManager.GetSkillData(skillId);
                            if (skillData != null) {
                                bool isSkillBoosted = GameSkillData.CheckSkillBoosted(gameSkill, index, weatherAttribute);
                                UseSkillData useSkillData = new UseSkillData(skillData, isSkillBoosted);
                                param.skillDatas.Add(useSkillData);
                                skillPlayCount ++;
                            }
                            index ++;
                        }
                        // maxPlayCount counts skills added from this one record, not the player's
                        // running total across records.
                        if (skillPlayCount > maxPlayCount) { maxPlayCount = skillPlayCount; }
                        // Sorts highest level first, treating a null level as 0; e.g. levels 2,
                        // null, 5 become 5, 2, null.
                        param.skillDatas.Sort((UseSkillData a, UseSkillData b) => {
                            int aLevel = (a.level.HasValue)? a.level.Value : 0;
                            int bLevel = (b.level.HasValue)? b.level.Value : 0;
                            return (bLevel - aLevel);
                        });
                    }
                    // A player with no resolved skills is removed, so only players with something
                    // to show get an avatar effect.
                    if (param.skillDatas.Count <= 0) {
                        param.Clear();
                        skillParams.Remove(playerId);
                    }
                }
                else {
                    WeatherAttribute weatherAttribute = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
                    int index = 0;
                    foreach (int skillId in gameSkill.skillIds) {
                        SkillData skillData = MasterDataManager.GetSkillData(skillId);
                        if (skillData != null) {
                            // Skill effect types other than Plus, Minus and Multi leave the direct
                            // type at None.
                            SkillDirectType type = SkillDirectType.None;
                            switch (skillData.effectType) {
                                case SkillEffectType.Plus:  type = SkillDirectType.Plus; break;
                                case SkillEffectType.Minus: type = SkillDirectType.Minus; break;
                                case SkillEffectType.Multi: type = SkillDirectType.MultiPlus; break;
                            }
                            bool isBoosted = GameSkillData.CheckSkillBoosted(gameSkill, index, weatherAttribute);
                            Debug.Log("skillId:" + skillData.id + "  boosted:" + isBoosted);
                            benchSkillList.Add(new BenchWipeAnimation.BenchSkillParam(data.name, (skillData.level.HasValue)? skillData.level.Value : 0, skillData.name, isBoosted, type, data.id, data.playerId));
                        }
                        index ++;
                    }
                }
            }
        }
        
        // Bench entries are ordered by skill level, highest first, so the entries shown are the
        // highest-level ones.
        benchSkillList.Sort((BenchWipeAnimation.BenchSkillParam a, BenchWipeAnimation.BenchSkillParam b) => {
            return b.skillLevel - a.skillLevel;
        });
        
        
        /// ベンチスキルをセットにして減らす
        foreach (GameSkillEffectData gameSkillEffect in (attackTeamId == teamId)? scorebook.offenceSkillEffect : scorebook.defenceSkillEffect) {
            // The attacking team's call reads offence effects and the defending team's call reads
            // defence effects.
            long playerId = gameSkillEffect.playerId;
            GamePlayerData data = current.GetGamePlayerData(playerId);
            if (data != null) {
                List<int> playerPlus = gameSkillEffect.effect;
                if(playerPlus != null) {
                    // The effect list holds plus at index 0 and minus at index 1; a missing index
                    // counts as 0, and each non-zero value gets its own parameter effect. Each
                    // player id can appear only once per list, since Dictionary.Add throws on a
                    // repeat.
                    int plus = (playerPlus.Count > 0)? playerPlus[0] : 0;
                    int minus = (playerPlus.Count > 1)? playerPlus[1] : 0;
                    if (plus != 0) {
                        UseSkillAvatarEffect.Param param = new UseSkillAvatarEffect.Param();
                        SetPlayerParameters(ref param, playerId, data, current, scorebook, runners, attackTeamId);
                        param.directType = SkillDirectType.Plus;
                        param.parameter = plus;
                        plusParams.Add(playerId, param);
                    }
                    if (minus != 0) {
                        UseSkillAvatarEffect.Param param = new UseSkillAvatarEffect.Param();
                        SetPlayerParameters(ref param, playerId, data, current, scorebook, runners, attackTeamId);
                        param.directType = SkillDirectType.Minus;
                        param.parameter = minus;
                        minusParams.Add(playerId, param);
                    }
                }
            }
        }

        // Rounds maxPlayCount up to a multiple of 3 and divides by 3, with a minimum of 1; e.g. 4
        // becomes 6 then 2, and 0 becomes 1.
        int benchSkillCount = maxPlayCount;
        if ((benchSkillCount % 3) != 0) {
            benchSkillCount += 3 - (benchSkillCount % 3);
        }
        benchSkillCount /= 3;
        if (benchSkillCount <= 0) {
            benchSkillCount = 1;
        }
        // Takes the top benchSkillCount entries, or the whole list when it is shorter.
        List<BenchWipeAnimation.BenchSkillParam> benchSkillListForPlay = (benchSkillList.Count >= benchSkillCount)? benchSkillList.GetRange(0, benchSkillCount) : benchSkillList;
        int remain = 0;
        // remain counts distinct bench players who have no entry among those shown. Example: shown
        // players {A} and list A, A, B, C, B give remain 2.
        HashSet<long> usedUserIds = new HashSet<long>();
        foreach (var item in benchSkillListForPlay) {
            usedUserIds.Add(item.userId);
        }
        foreach (var item in benchSkillList) {
            if (!usedUserIds.Contains(item.userId)) {
                remain++;
                usedUserIds.Add(item.userId);
            }
        }
        
        // The bench panel shows only when there are bench entries and playback is not skipping;
        // the callback ends the wait.
        if (!_summaryRoot.isSkip && benchSkillCount > 0 && benchSkillList.Count > 0) {
            bool isBenchPlaying = true;
            _animeController.BenchSkillShow(current.GetTeamBenchMember(teamId, inningData),
                                            _summaryRoot.GetAvatarDictinary(),
                                            isMyTeam,
                                            () => { isBenchPlaying = false; },
                                            benchSkillListForPlay,
                                            benchSkillList,
                                            remain);
            while (isBenchPlaying) {
                yield return 0;
            }
        }
        
        /// エフェクト適応
        if (!_summaryRoot.isSkip) {
            if (skillParams.Count > 0) {
                BenchWipeAnimation wipe = null;
                // When avatar skills play, the bench wipe is set up and passed along, and
                // CoPlaySkillAvatarEffectSkill attaches it to one player who holds exactly
                // maxPlayCount skills.
                if (benchSkillCount > 0 && benchSkillList.Count > 0) {
                    wipe = _animeController.GetBenchWipeAnimation(isMyTeam);
                    wipe.Setup(benchSkillListForPlay, remain);
                }
                // In-game skills play with the triple-skill effect type and wait for each avatar's
                // callback.
                yield return StartCoroutine(CoPlaySkillAvatarEffectSkill(skillParams, true, wipe, maxPlayCount));
            } else {
                if (benchSkillCount > 0 && benchSkillList.Count > 0) {
                    // 特技持ちがいなくても、演出しないと
                    bool isBenchPlaying = true;
                    // With no in-game skill users, the bench still plays its own presentation and
                    // is then hidden, each step awaited by callback.
                    _animeController.BenchSkillPlay(current.GetTeamBenchMember(teamId, inningData),
                        _summaryRoot.GetAvatarDictinary(),
                        isMyTeam,
                        () => { isBenchPlaying = false; },
                        benchSkillListForPlay,
                        benchSkillList,
                        remain);
                    while (isBenchPlaying) {
                        yield return 0;
                    }
                    isBenchPlaying = true;
                    _animeController.BenchSkillHide(() => { isBenchPlaying = false; });
                    while (isBenchPlaying) {
                        yield return 0;
                    }
                }
            }
        }

        // The slide-out is started before the parameter effects and awaited only at the end, so
        // both run at once.
        bool isHidePlaying = true;
        _animeController.BenchSkillSlideOut(isMyTeam, () => { isHidePlaying = false; });

        /// チーム全体表示
        if (!_summaryRoot.isSkip && plusParams.Count > 0) {
            // Plus effects run to completion before minus effects start.
            yield return StartCoroutine(CoPlaySkillAvatarEffectParameter(plusParams));
        }
        if (!_summaryRoot.isSkip && minusParams.Count > 0) {
            yield return StartCoroutine(CoPlaySkillAvatarEffectParameter(minusParams));
        }
        
        while (isHidePlaying) {
            yield return 0;
        }
    }

    /// <summary>
    /// One flag per skill direction, each set at the end of CoPlaySkills when that pass showed the
    /// bench panel; CoPlaySkillEffect clears them first and reads them afterwards to decide whether
    /// the bench panel must be hidden.
    /// </summary>
    private bool isPlayPlusBenchSkill = false;
    private bool isPlayMinusBenchSkill = false;
    private bool isPlayMultiPlusBenchSkill = false;
    private bool isPlayMultiMinusBenchSkill = false;
    /// <summary>
    /// Plays one skill direction for both teams at once: SetSkillEffectParams gathers in-game
    /// effects and bench entries for that direction, then the bench panels show, bench play and
    /// avatar effects run together, the parameter values are displayed and the direction's bench
    /// flag is recorded.
    /// </summary>
    private IEnumerator CoPlaySkills(SkillDirectType directType, GameDetailData current, GameInningData inningData, ScorebookData scorebook, long[] runners, int attackTeamId)
    {
        Dictionary<long, UseSkillAvatarEffect.Param> effectParams = new Dictionary<long, UseSkillAvatarEffect.Param>();
        List<BenchWipeAnimation.BenchSkillParam> myTeamList = new List<BenchWipeAnimation.BenchSkillParam>();
        List<BenchWipeAnimation.BenchSkillParam> enemyList = new List<BenchWipeAnimation.BenchSkillParam>();
        // Starts at 1 and SetSkillEffectParams only raises it, so each team shows at least its top
        // bench entry.
        int maxPlayCount = 1;
        List<BenchWipeAnimation.BenchSkillParam> attacklist;
        List<BenchWipeAnimation.BenchSkillParam> defenceList;
        // attacklist and defenceList point at the same list objects as myTeamList and enemyList,
        // chosen by whether the viewer's team is attacking; entries added through them show up in
        // the per-team lists.
        if(current.GetTeamId() == attackTeamId) {
            attacklist = myTeamList;
            defenceList = enemyList;
        }
        else {
            attacklist = enemyList;
            defenceList = myTeamList;
        }
        
        // Lists and dictionary are passed by ref, but the shown body only adds to them, so the
        // aliases set above stay valid.
        SetSkillEffectParams(ref maxPlayCount, ref effectParams, ref attacklist, ref defenceList, directType, current, inningData, scorebook, runners, attackTeamId);
        
        
        /// ベンチスキルをセットにして減らす
        
        int myTeamRemain = 0;
        // Both teams show at most maxPlayCount bench entries and count their remaining unseen
        // players with the same distinct-player rule as the team pass.
        List<BenchWipeAnimation.BenchSkillParam> myTeamListForPlay = (myTeamList.Count >= maxPlayCount)? myTeamList.GetRange(0, maxPlayCount) : myTeamList;
        HashSet<long> usedUserIds = new HashSet<long>();
        foreach (var item in myTeamListForPlay) {
            usedUserIds.Add(item.userId);
        }
        foreach (var item in myTeamList) {
            if (!usedUserIds.Contains(item.userId)) {
                myTeamRemain++;
                usedUserIds.Add(item.userId);
            }
        }
        
        int enemyTeamRemain = 0;
        List<BenchWipeAnimation.BenchSkillParam> enemyListForPlay = (enemyList.Count >= maxPlayCount)? enemyList.GetRange(0, maxPlayCount) : enemyList;
        // The set is cleared so the enemy count does not exclude players seen in the viewer's
        // list.
        usedUserIds.Clear();
        foreach (var item in enemyListForPlay) {
            usedUserIds.Add(item.userId);
        }
        foreach (var item in enemyList) {
            if (!usedUserIds.Contains(item.userId)) {
                enemyTeamRemain++;
                usedUserIds.Add(item.userId);
            }
        }

        // Counts only entries that have skills; entries created just for a parameter value do not
        // count.
        int effectCount = 0;
        foreach (KeyValuePair<long, UseSkillAvatarEffect.Param> pair in effectParams) {
            if (pair.Value.skillDatas.Count > 0) { effectCount ++; }
        }

        // The bench panels show when either team has bench entries for this direction, with the
        // viewer's team and the opponent's team placed by identityGameInningType.
        if (!_summaryRoot.isSkip && maxPlayCount > 0) {
            if (myTeamList.Count > 0 || enemyList.Count > 0) {
                bool isBenchPlaying = true;
                _animeController.BenchSkillShow(_summaryRoot.GetAvatarDictinary(),
                                                () => { isBenchPlaying = false; },
                                                current.GetTeamBenchMember(current.GetTeamId(current.identityGameInningType), inningData),
                                                myTeamListForPlay,
                                                myTeamList,
                                                myTeamRemain,
                                                current.GetTeamBenchMember(current.GetTeamId(current.identityGameInningType.Reverse()), inningData),
                                                enemyListForPlay,
                                                enemyList,
                                                enemyTeamRemain);
                while (isBenchPlaying) {
                    yield return 0;
                }
            }
        }
        
        /// エフェクト適応
        if (!_summaryRoot.isSkip) {
            // Bench play is started without waiting, the avatar effects run and are awaited, and
            // then bench play is awaited, so both play side by side.
            bool isBenchPlaying = true;   
            if (maxPlayCount > 0) {
                if (myTeamList.Count > 0 || enemyList.Count > 0) {
                    _animeController.BenchSkillPlay(_summaryRoot.GetAvatarDictinary(),
                        () => { isBenchPlaying = false; },
                        current.GetTeamBenchMember(current.GetTeamId(current.identityGameInningType), inningData),
                        myTeamListForPlay,
                        myTeamList,
                        myTeamRemain,
                        current.GetTeamBenchMember(current.GetTeamId(current.identityGameInningType.Reverse()), inningData),
                        enemyListForPlay,
                        enemyList,
                        enemyTeamRemain);
                }
                else { isBenchPlaying = false; }
            }
            else { isBenchPlaying = false; }
            
            // isTripleSkill is false here, so these avatars use the plain Skill effect type.
            if (effectParams.Count > 0) {
                yield return StartCoroutine(CoPlaySkillAvatarEffectSkill(effectParams, false));
            }
            if (maxPlayCount > 0)
            {
                if (myTeamList.Count > 0 || enemyList.Count > 0) {
                    while (isBenchPlaying) {
                        yield return 0;
                    }
                }
            }
        }
        // The parameter display covers every entry in effectParams, including those that just
        // played skills, whenever anything was shown for this direction.
        if (!_summaryRoot.isSkip) {
            if (effectCount > 0 || myTeamList.Count > 0 || enemyList.Count > 0) {
                yield return StartCoroutine(CoPlaySkillAvatarEffectParameter(effectParams));
            }
        }
        // The bench flag for this direction records whether the bench panel was shown, so
        // CoPlaySkillEffect knows to hide it.
        switch (directType)
        {
            case SkillDirectType.Plus:
                isPlayPlusBenchSkill = (maxPlayCount > 0 && (myTeamList.Count > 0 || enemyList.Count > 0));
                break;
            case SkillDirectType.Minus:
                isPlayMinusBenchSkill = (maxPlayCount > 0 && (myTeamList.Count > 0 || enemyList.Count > 0));
                break;
            case SkillDirectType.MultiPlus:
                isPlayMultiPlusBenchSkill = (maxPlayCount > 0 && (myTeamList.Count > 0 || enemyList.Count > 0));
                break;
            case SkillDirectType.MultiMinus:
                isPlayMultiMinusBenchSkill = (maxPlayCount > 0 && (myTeamList.Count > 0 || enemyList.Count > 0));
                break;
        }
    }

    /// <summary>
    /// Chooses between the per-team skill passes and the four per-direction passes, restoring
    /// avatar poses after the skills. It is awaited from the batter loop before each pitch when not
    /// skipping.
    /// </summary>
    private IEnumerator CoPlaySkillEffect(GameDetailData current, GameInningData inningData, ScorebookData scorebook, long[] runners, int attackTeamId)
    {
        // The flags are cleared at the start so that a previous record's bench state cannot
        // trigger a hide.
        isPlayPlusBenchSkill = false;
        isPlayMinusBenchSkill = false;
        isPlayMultiPlusBenchSkill = false;
        isPlayMultiMinusBenchSkill = false;
        
        // スキルの影響を受けない最初のアニメーションを取得しておく
        Dictionary<long, string> originAnimations = new Dictionary<long, string>();
        // Poses are snapshotted for players with an order number above 0 before any skill
        // animation plays, so ResetAnimation can put them back.
        Dictionary<long, PlayerAvatarAnimation> dict = _summaryRoot.GetAvatarDictinary();
        if (dict != null) {
            foreach (KeyValuePair<long, PlayerAvatarAnimation> pair in dict) {
                GamePlayerData data = current.GetGamePlayerData(pair.Key);
                if (data == null) continue;
                if (data.orderNumber > 0) {
                    originAnimations.Add(pair.Key, pair.Value.lastAnimationName);
                }
            }
        }
        
        // Team-effect records play the viewer's team first and then the opponent, restoring poses
        // after each; other records play Plus, Minus, MultiPlus and MultiMinus in that order and
        // restore poses once.
        bool isTeamEffect = scorebook.IsTeamEffect();
        if (isTeamEffect) {
            /// まずは自チーム（スキルカットインが）
            yield return StartCoroutine(CoPlayTeamSkills(current.GetTeamId(current.identityGameInningType), current, inningData, scorebook, runners, attackTeamId));
    
            ///　適応したスキルを外す
            ResetAnimation(originAnimations);
    
            /// 敵チーム（スキルカットインが）
            yield return StartCoroutine(CoPlayTeamSkills(current.GetTeamId(current.identityGameInningType.Reverse()), current, inningData, scorebook, runners, attackTeamId));
    
            ///　適応したスキルを外す
            ResetAnimation(originAnimations);
        }
        else {
            
            /// 全チーム分の飛ばすパラメータ
            yield return StartCoroutine(CoPlaySkills(SkillDirectType.Plus, current, inningData, scorebook, runners, attackTeamId));
            yield return StartCoroutine(CoPlaySkills(SkillDirectType.Minus, current, inningData, scorebook, runners, attackTeamId));
            yield return StartCoroutine(CoPlaySkills(SkillDirectType.MultiPlus, current, inningData, scorebook, runners, attackTeamId));
            yield return StartCoroutine(CoPlaySkills(SkillDirectType.MultiMinus, current, inningData, scorebook, runners, attackTeamId));
            
            ///　適応したスキルを外す
            ResetAnimation(originAnimations);
            
            /// の攻撃UIを戻す
            if (isPlayPlusBenchSkill || isPlayMinusBenchSkill || isPlayMultiPlusBenchSkill || isPlayMultiMinusBenchSkill) {
                bool isBenchPlaying = true;
                _animeController.BenchSkillHide(() => { isBenchPlaying = false; });
                while (isBenchPlaying) {
                    yield return 0;
                }
            }
        }
    }
    
    /// <summary>
    /// Replays each snapshotted animation name on its avatar; avatars absent from the snapshot or
    /// with an empty name are left as they are.
    /// </summary>
    private void ResetAnimation(Dictionary<long, string> originAnimations) {
        Dictionary<long, PlayerAvatarAnimation> dict = _summaryRoot.GetAvatarDictinary();
        if (dict != null) {
            foreach (KeyValuePair<long, PlayerAvatarAnimation> pair in dict) {
                if (originAnimations.ContainsKey(pair.Key)) {
                    if (!string.IsNullOrEmpty(originAnimations[pair.Key])) {
                        pair.Value.Play(originAnimations[pair.Key]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays one avatar effect per entry and waits until every entry's callback has fired, counted
    /// down from the dictionary size, then releases all the effects. The wipe is attached to the
    /// first entry, in dictionary order, whose skill count equals maxPlayCount and is then cleared
    /// so no other entry gets it; a maxPlayCount below 0 leaves each entry's own value.
    /// </summary>
    private IEnumerator CoPlaySkillAvatarEffectSkill(Dictionary<long, UseSkillAvatarEffect.Param> skillParams, bool isTripleSkill = false, BenchWipeAnimation wipeAnimation = null, int maxPlayCount = -1)
    {
        BenchWipeAnimation wipe = wipeAnimation;
        if (skillParams.Count > 0)
        {
            List<int> effects = new List<int>();
            // The countdown is captured by each callback, so the loop below ends only when all
            // effects report completion.
            int effectPlayingCount = skillParams.Count;
            foreach (KeyValuePair<long, UseSkillAvatarEffect.Param> pair in skillParams) {
                pair.Value.callback = () => { effectPlayingCount --; };
                UseSkillAvatarEffect.Param param = pair.Value;
                if (param != null) {
                    if (wipe != null && param.skillDatas.Count == maxPlayCount) {
                        param.wipeAnimation = wipe;
                        wipe = null;
                    }
                    if (maxPlayCount >= 0) {
                        param.maxPlayCount = maxPlayCount;
                    }
                    
                    // The effect type is TripleSkill for team passes and Skill for direction
                    // passes; the returned indices are kept for release.
                    effects.Add(_avatarController.AddAvatarEffect(pair.Key, (isTripleSkill)? AvatarEffectBase.Type.TripleSkill : AvatarEffectBase.Type.Skill, param));
                }
            }
            while (effectPlayingCount > 0) {
                yield return 0;
            }
            
            foreach (int effectIndex in effects) {
                _avatarController.ReleaseAvatarEffect(effectIndex);
            }
            effects.Clear();
        }
    }

    /// <summary>
    /// Like CoPlaySkillAvatarEffectSkill, but with the Parameter effect type and no wipe or play
    /// count, so it shows the plus or minus values stored on each entry.
    /// </summary>
    private IEnumerator CoPlaySkillAvatarEffectParameter(Dictionary<long, UseSkillAvatarEffect.Param> skillParams)
    {
        if (skillParams.Count > 0)
        {
            List<int> effects = new List<int>();
            int effectPlayingCount = skillParams.Count;
            foreach (KeyValuePair<long, UseSkillAvatarEffect.Param> pair in skillParams) {
                pair.Value.callback = () => { effectPlayingCount --; };
                UseSkillAvatarEffect.Param param = pair.Value;
                effects.Add(_avatarController.AddAvatarEffect(pair.Key, AvatarEffectBase.Type.Parameter, param));
            }
            while (effectPlayingCount > 0) {
                yield return 0;
            }
            foreach (int effectIndex in effects) {
                _avatarController.ReleaseAvatarEffect(effectIndex);
            }
            effects.Clear();
        }
    }

    /// <summary>
    /// Collects one direction's data: in-game players get avatar skills whose effect type matches
    /// the direction, bench players go to the attacking or defending list, and each skill effect
    /// record sets the entry's displayed value for the direction. Both MultiPlus and MultiMinus
    /// match skills of type Multi.
    /// </summary>
    private void SetSkillEffectParams(ref int maxPlayCount,
                                      ref Dictionary<long, UseSkillAvatarEffect.Param> skillParams,
                                      ref List<BenchWipeAnimation.BenchSkillParam> attackBenchList,
                                      ref List<BenchWipeAnimation.BenchSkillParam> defenceBenchList,
                                      SkillDirectType directType,
                                      GameDetailData current,
                                      GameInningData inningData,
                                      ScorebookData scorebook,
                                      long[] runners,
                                      int attackTeamId) 
    {

        /// ベンチ選手のスキルも取得する
        foreach (GameSkillData skill in scorebook.skill) {
            // Players without data are skipped for skills, so they get neither an avatar effect
            // nor a bench entry.
            long playerId = skill.playerId;
            GamePlayerData data = current.GetGamePlayerData(playerId);
            if (data != null) {
                // 走者かどうか
                bool isRunner = false;
                foreach (long runnerId in runners) {
                    if (runnerId == playerId) {
                        isRunner = true;
                    }
                }

                // Same runner, batter or fielder test as in CoPlayTeamSkills.
                bool isInGamePlayer = isRunner
                                      || scorebook.batterPlayerId == playerId
                                      || inningData.IsFieldingPlayer(playerId);
                if (isInGamePlayer) {
                    /// フィールドプレイヤーならば3D表示に出す
                    if (!skillParams.ContainsKey(playerId)) {
                        skillParams[playerId] = new UseSkillAvatarEffect.Param();
                    }
                    UseSkillAvatarEffect.Param param = skillParams[playerId];
                    if (param != null) {
                        SetPlayerParameters(ref param, playerId, data, current, scorebook, runners, attackTeamId);
                        // The direction is stamped on every in-game entry touched here, so
                        // CoPlaySkillAvatarEffectSkill plays it in this direction.
                        param.directType = directType;

                        int skillPlayCount = 0;
                        WeatherAttribute weatherAttribute = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
                        int index = 0;
                        foreach (int skillId in skill.skillIds) {
                            SkillData skillData = MasterDataManager.GetSkillData(skillId);
                            // Only skills whose master effect type matches the direction are
                            // added, while index still advances for every id so boost checks line
                            // up.
                            if (skillData != null && GetEffectType(directType) == skillData.effectType) {
                                bool isSkillBoosted = GameSkillData.CheckSkillBoosted(skill, index, weatherAttribute);
                                UseSkillData useSkillData = new UseSkillData(skillData, isSkillBoosted);
                                param.skillDatas.Add(useSkillData);
                                skillPlayCount++;
                            }
                            index++;
                        }
                        // maxPlayCount is shared with the caller and only grows, keeping the 1 it
                        // starts with when no player has more.
                        if (skillPlayCount > maxPlayCount) {
                            maxPlayCount = skillPlayCount;
                        }
                    }
                    // A player left with no matching skills is removed again, so entries stay only
                    // for players with something to play in this direction.
                    if (param.skillDatas.Count <= 0) {
                        param.Clear();
                        skillParams.Remove(playerId);
                    }
                } else {
                    /// ベンチプレイヤーならば上にパネルを出す
                    // skills
                    List<BenchWipeAnimation.BenchSkillParam> myList = (data.teamId == attackTeamId)? attackBenchList : defenceBenchList;
                    {
                        // Bench entries for this direction are added to the attacking team's list
                        // when data.teamId equals attackTeamId, otherwise to the defending list,
                        // carrying the direction as their type.
                        WeatherAttribute weatherAttribute = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
                        int index = 0;
                        foreach (int skillId in skill.skillIds) {
                            SkillData skillData = MasterDataManager.GetSkillData(skillId);
                            if (skillData != null && GetEffectType(directType) == skillData.effectType) {
                                bool isBoosted = GameSkillData.CheckSkillBoosted(skill, index, weatherAttribute);
                                Debug.Log("skillId:" + skillData.id + "  boosted:" + isBoosted);
                                myList.Add(new BenchWipeAnimation.BenchSkillParam(data.name, (skillData.level.HasValue)? skillData.level.Value : 0, skillData.name, isBoosted, directType, data.id, data.playerId));
                            }
                            index++;
                        }
                    }
                }
            }
        }

        // Every skill effect record gets an entry, created if missing, even when the player has no
        // matching skills, so a value can be shown without a skill cut-in.
        foreach (GameSkillEffectData gameSkillEffect in scorebook.skillEffect) {
            long playerId = gameSkillEffect.playerId;
            if (!skillParams.ContainsKey(playerId)) {
                skillParams[playerId] = new UseSkillAvatarEffect.Param();
            }
            
            /// 自分のスキル
            UseSkillAvatarEffect.Param param = skillParams[playerId];
            if (param != null) {
                GamePlayerData data = current.GetGamePlayerData(playerId);
                SetPlayerParameters(ref param, playerId, data, current, scorebook, runners, attackTeamId);
                param.directType = directType;

                // Values are read by position: plus, minus, multi-plus, multi-minus; missing multi
                // values fall back to plus and minus. Example: [3, -1] shows 3 for Plus and
                // MultiPlus and -1 for Minus and MultiMinus.
                int plus  = (gameSkillEffect.effect.Count > 0)? gameSkillEffect.effect[0] : 0;
                int minus = (gameSkillEffect.effect.Count > 1)? gameSkillEffect.effect[1] : 0;
                int multiPlus  = (gameSkillEffect.effect.Count > 2)? gameSkillEffect.effect[2] : plus;
                int multiMinus = (gameSkillEffect.effect.Count > 3)? gameSkillEffect.effect[3] : minus;
                if (directType == SkillDirectType.Plus) {
                    param.parameter = plus;
                } else if (directType == SkillDirectType.Minus) {
                    param.parameter = minus;
                } else if (directType == SkillDirectType.MultiPlus) {
                    param.parameter = multiPlus;
                } else {
                    param.parameter = multiMinus;
                }
            }
        }
    }
    
    /// <summary>
    /// Fills in the avatar, attacking or defending side, batting role and defensive position for
    /// one player's effect entry; the ref parameter lets the caller's entry be updated in place.
    /// </summary>
    private void SetPlayerParameters(ref UseSkillAvatarEffect.Param param, long playerId, GamePlayerData data, GameDetailData current, ScorebookData scorebook, long[] runners, int attackTeamId)
    {
        param.player = _summaryRoot.GetAvatar(playerId);
        param.isAttack = (data.teamId == attackTeamId);
        if (param.isAttack) {
            // The batter takes precedence over runner slots when the same id appears in both.
            if (scorebook.batterPlayerId == data.playerId) {
                param.attackPosition = AttackGamePosition.Batter;
            } else {
                for (int i = 0; i < runners.Length; i++) {
                    if (data.playerId == runners[i]) {
                        // Runner slot i maps to the AttackGamePosition whose value is i + 2; e.g.
                        // the runner on second, slot 1, maps to value 3. If the id is in no slot,
                        // attackPosition keeps its previous value.
                        param.attackPosition = (AttackGamePosition)(i + 2);
                        break;
                    }
                }
            }
        } else {
            // Defending players always get AttackGamePosition.None.
            param.attackPosition = AttackGamePosition.None;
        }
        // The defensive position is set only when participatedPosition has a value; otherwise the
        // entry keeps whatever it already had.
        if (data.participatedPosition != null) {
            param.defencePosition = (DefencePosition)data.participatedPosition;
        }
    }
    
    private void PlayAnimation(Animation anime, string clipName)
    {
        // PlayQueued with QueueMode.PlayNow starts the clip at once, and the returned state's
        // speed is set to SpeedScaleAnimation.timeScale so the marker follows the summary's
        // playback speed.
        AnimationState animeState = anime.PlayQueued(clipName, QueueMode.PlayNow);
        animeState.speed = SpeedScaleAnimation.timeScale;
    }

    /// <summary>
    /// Maps a presentation direction to the master-data effect type it matches; both multi
    /// directions map to Multi, and any other value falls back to Plus.
    /// </summary>
    private SkillEffectType GetEffectType(SkillDirectType type) {
        switch (type) {
            case SkillDirectType.Plus:
                return SkillEffectType.Plus;
                
            case SkillDirectType.Minus:
                return SkillEffectType.Minus;
                
            case SkillDirectType.MultiPlus:
                return SkillEffectType.Multi;
                
            case SkillDirectType.MultiMinus:
                return SkillEffectType.Multi;
                
            default:
                return SkillEffectType.Plus;
        }
    }
}
