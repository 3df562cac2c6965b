/*
 * Positions and animates the player avatars on the game summary field: fielders at their defensive
 * spots, the batter and base runners around the diamond, and players leaving for their team's
 * off-field spot. Fixed screen spots are held as _avatarPosition entries. Each entry moves an
 * avatar with HOTween scale and position tweens and plays an animation when the avatar arrives,
 * while _runner wraps one avatar's trip between bases one leg at a time. State carries over
 * between calls: _basePlayer holds the id on each base, _defender the id at each defensive
 * position, _removeRunners the runners CoMoveRunner has finished until RemoveRunnerOut clears
 * them, and _avatarEffects the pooled effects attached to avatars. Init must register the effect
 * pools before AddAvatarEffect draws from them, and Exit returns every effect before it removes
 * those pools.
 */
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Obtero.Models.Data;
using Beltelio;
using UnityEngine;
using GameDetailData = Obtero.Models.State.GameState.GameDetailData;

/// <summary>
/// Avatars are looked up by player id through _summaryRoot, and most methods skip an id whose
/// lookup returns null instead of failing.
/// </summary>
public class GameSummaryAvatarController : MonoBehaviour {

    /// <summary>ofⁿ</summary>
    [SerializeField]
    private GameDefenderMoveController _gameDefenderMoveController;

    /// <summary>[g[WJbg</summary>
    [SerializeField]
    private GameMainViewBase _summaryRoot;

    /// <summary>A jJ[[^[</summary>
    [SerializeField]
    private GameAnimeController _animeController;

    /// <summary>xXvCg</summary>
    [SerializeField]
    private List<UISprite> _baseSprite;

    /// <summary>Ao^[UIγ̍W </summary>
    private readonly List<_avatarPosition> _position = new List<_avatarPosition>() {
        // t[g
        new _avatarPosition(
            new Vector3( 560, -670, -120 ),
            new Vector3( 0.5f, 0.5f, 1f ),
            BaseAvatarAnimation.Direction.BackLeft,
            true
        ),
        // t[g
        new _avatarPosition(
            new Vector3( -6, -513, -130 ),
            new Vector3( 0.45f, 0.45f, 1f ),
            BaseAvatarAnimation.Direction.FrontLeft
        ),
        // t[g
        new _avatarPosition(
            new Vector3( -195, -788, -150 ),
            new Vector3( 0.5f, 0.5f, 1f ),
            BaseAvatarAnimation.Direction.BackRight
        ),
        // t@[X(1b)
        new _avatarPosition(
            new Vector3( 210, -530, -80 ),
            new Vector3( 0.45f, 0.45f, 1f ),
            BaseAvatarAnimation.Direction.FrontLeft
        ),
        // t@[X(2b)
        new _avatarPosition(
            new Vector3( 125, -455, -50 ),
            new Vector3( 0.37f, 0.37f, 1f ),
            BaseAvatarAnimation.Direction.FrontLeft
        ),
        // t@[X(3b)
        new _avatarPosition(
            new Vector3( -205, -457, -90 ),
            new Vector3( 0.37f, 0.37f, 1f ),
            BaseAvatarAnimation.Direction.FrontRight
        ),
        // V[gXgbv
        new _avatarPosition(
            new Vector3( -60, -418, -60 ),
            new Vector3( 0.3f, 0.3f, 1f ),
            BaseAvatarAnimation.Direction.FrontRight
        ),
        // J[t
        new _avatarPosition(
            new Vector3( -176, -330, -20 ),
            new Vector3( 0.28f, 0.28f, 1f ),
            BaseAvatarAnimation.Direction.FrontRight
        ),
        // Z^[
        new _avatarPosition(
            new Vector3( 94, -302, -10 ),
            new Vector3( 0.25f, 0.25f, 1f ),
            BaseAvatarAnimation.Direction.FrontLeft
        ),
        // Cg
        new _avatarPosition(
            new Vector3( 250, -380, -30 ),
            new Vector3( 0.3f, 0.3f, 1f ),
            BaseAvatarAnimation.Direction.FrontLeft
        ),
        // AEgꎞʒuP
        new _avatarPosition(
            new Vector3( -560, -670, -120 ),
            new Vector3( 0.5f, 0.5f, 1f ),
            BaseAvatarAnimation.Direction.FrontRight,
            true
        ),
        // AEgꎞʒuQ
        new _avatarPosition(
            new Vector3( -560, -670, -120 ),
            new Vector3( 0.5f, 0.5f, 1f ),
            BaseAvatarAnimation.Direction.BackRight,
            true
        )
    };

    /// <summary>AçW </summary>
    private readonly _avatarPosition _battarBoxPosition = new _avatarPosition(
        new Vector3( -223, -714, -120 ),
        new Vector3( 0.5f, 0.5f, 1f ),
        BaseAvatarAnimation.Direction.BackRight
    );

    /// <summary>@̃x[XAj[V̔</summary>
    private readonly PlayerAvatarAnimation.AnimationName _infieldDefenceMotion = PlayerAvatarAnimation.AnimationName.Crouth; 
    /// <summary>Õ܂胂[V̔</summary>
    private readonly PlayerAvatarAnimation.AnimationName _outfieldDefenceMotion = PlayerAvatarAnimation.AnimationName.Crouth;

    /// <summary>x[XɂvC̈w</summary>
    private long[] _basePlayer = new long[3];
    /// <summary>_OIɍ݂ORv[̈w</summary>
    private List<_runner> _removeRunners = new List<_runner>();
    /// <summary>̃v[(Index͊ofΉ)</summary>
    private long[] _defender = new long[10];

    /// <summary>
    /// @XLIbg
    /// ڂɎ́AʐF₽肷邽߂ɗp
    /// </summary>
    public Dictionary<int, AvatarEffectBase> _avatarEffects = new Dictionary<int, AvatarEffectBase>();
    /// <summary>p[^[Uɂgp‚̂ptuuGtFNg</summary>
    public UseSkillParameterEffect _useSkillParameterEffectPrefab;
    /// <summary>XLUɂgpv[ukEtFNg</summary>
    public UseSkillSkillEffect _useSkillSkillEffectPrefab;
    /// <summary>G``Gtgptuukj</summary>
    public UseSkillTripleSkillEffect _useSkillTripleSkillEffectPrefab;
    /// <summary>G``Gtgptuukj</summary>
    public RunDirtAvatarEffect _runDirtAvatarEffectPrefab;
    /// <summary>G``Gtgptuukj</summary>
    public RunDirtOverAvatarEffect _runDirtAvatarOverEffectPrefab;
    /// <summary>AEtFNg̕\۔w</summary>
    public Transform _avatarEffectRoot;

    /// <summary>
    /// The comparison is on the exact runtime type, so only a plain GameMainViewBase reference is
    /// replaced; a reference to a subclass is kept as it was assigned.
    /// </summary>
    void Awake() {
        // The scene file pointed the summary root at the game view this controller sits in.
        if( _summaryRoot.GetType() == typeof( GameMainViewBase ) ) _summaryRoot = GetComponentInParent<GameMainViewBase>();
    }

    #region Public

    /// <summary>
    /// oxvCgϕ
    /// </summary>
    public long[] basePlayer {
        // Returns the live array rather than a copy, so callers read and can write the same three
        // slots (first, second and third base) that CoMoveRunner and MotionRunnerStay use; 0 marks
        // an empty base.
        get { return _basePlayer; }
    }

    /// <summary>
    /// fBFfB[Zbg
    /// </summary>
    public void ResetDefender() {
        // Sets every defensive slot back to 0, which GetDefenderPlayerId then returns for it until
        // MoveDefencePosition fills the slot again.
        for( int i = 0; i < _defender.Length; i++ ) {
            _defender[i] = 0;
        }
    }

    /// <summary>
    /// ʒuDI
    /// </summary>
    public void ResetRunner() {
        // Empties all three base slots and hides the matching base sprite; the index check lets
        // _baseSprite hold fewer than three entries, and null entries are skipped.
        for( int i = 0; i < _basePlayer.Length; i++ ) {
            _basePlayer[i] = 0;
            if( i < _baseSprite.Count ) {
                if( _baseSprite[i] != null ) {
                    _baseSprite[i].gameObject.SetActive( false );
                }
            }
        }
    }

    /// <summary>
    /// etB[hXvC̃|W`ZbgAbv
    /// </summary>
    public void ResetAllPlayer() {
        // Snaps every known avatar, whatever its team, straight to the first spot in _position,
        // with no tween and no change of animation.
        Dictionary<long, PlayerAvatarAnimation> avatarList = _summaryRoot.GetAvatarDictinary();
        if( avatarList != null ) {
            foreach( PlayerAvatarAnimation avatar in avatarList.Values ) {
                avatar.transform.localPosition = _position[0].position;
                avatar.transform.localScale = _position[0].scale;
            }
        }
    }

    /// <summary>
    /// ^SwwvC[ID
    /// </summary>
    public long GetDefenderPlayerId( int course ) {
        // course indexes the ten slots directly, so a value outside 0 to 9 throws; a slot not yet
        // set by MoveDefencePosition returns 0.
        return _defender[course];
    }

    public void SetRunnerId( int baseIndex, long playerId, ScorebookData scorebook, PlayerAvatarAnimation runner ) {
        // Records the player on baseIndex (0 to 2). When an avatar is given, a temporary _runner
        // whose current and target base are both baseIndex snaps it onto that base; scorebook is
        // read only in that case.
        _basePlayer[baseIndex] = playerId;
        if( runner != null ) {
            _runner run = new _runner(
                playerId,
                baseIndex,
                baseIndex,
                runner,
                false,
                scorebook.GetScoreBookResult(),
                false
            );
            // Puts the avatar at _basePosition[baseIndex + 1] in the waiting pose; the temporary
            // runner is not kept.
            run.SetCurrentPosition();
        }
    }

    /// <summary>
    /// uXuF`ւT
    /// </summary>
    public Coroutine MoveDefenderToBall( ScoreBookResult result, int course, int relayBase = 0 ) {
        // Returns the coroutine started by _gameDefenderMoveController, or null when the avatar
        // dictionary is unavailable; a caller yielding on null just resumes on the next frame.
        Dictionary<long, PlayerAvatarAnimation> avatarList = _summaryRoot.GetAvatarDictinary();
        if( avatarList != null ) {
            // Both double-play outcomes take the relay path, which also receives relayBase; every
            // other result uses the plain chase, with the fielder found through _defender and
            // course.
            if( result == ScoreBookResult.Double_play_success || result == ScoreBookResult.Double_play_fail ) {
                return _gameDefenderMoveController.PlayDoublePlay( avatarList, _defender, result, course, relayBase );
            } else {
                return _gameDefenderMoveController.Play( avatarList, _defender, result, course );
            }
        }
        return null;
    }

    /// <summary>
    /// SAEg
    /// </summary>
    /// <param name="current">引数。</param>
    public void MoveOutAllParticipantPlayer( GameDetailData current ) {
        // Walks every GameInningType except None, so both teams are sent off: the team batting
        // first goes to the last spot in _position and the other team to the first spot.
        foreach( GameInningType type in System.Enum.GetValues( typeof( GameInningType ) ) ) {
            if( type == GameInningType.None ) { continue; }
            List<GamePlayerData> gamePlayerList = current.GetParticipantMember( type );
            foreach( GamePlayerData participant in gamePlayerList ) {
                _avatarPosition ap =  _position[ type == GameInningType.BattingFirst ? _position.Count - 1 : 0 ];
                PlayerAvatarAnimation avatar = _summaryRoot.GetAvatar( participant.playerId );
                if( avatar != null ) {
                    avatar.wearHelmet = false;
                    avatar.Play( PlayerAvatarAnimation.AnimationName.Run );
                    // With duration 0, Move places the avatar at once and plays Run facing the
                    // spot's direction; after that the bone animation is released.
                    ap.Move( avatar, PlayerAvatarAnimation.AnimationName.Run, 0f );
                    avatar.ReleaseBoneAnimation();
                }
            }
        }
    }

    /// <summary>
    /// S|VS̕ύX
    /// </summary>
    public IEnumerator CoMoveAllInGamePlayer( GameDetailData current, GameInningType type, int inning, float attackerDuration, float defenderDuration ) {
        // First snaps every participant of both teams to one off-field spot. That spot is chosen
        // by the type of the inning being played, not by each player's own team, so all avatars
        // start from the same place.
        foreach( GameInningType inningType in System.Enum.GetValues( typeof( GameInningType ) ) ) {
            if( inningType == GameInningType.None ) { continue; }
            List<GamePlayerData> gamePlayerList = current.GetParticipantMember( inningType );
            foreach( GamePlayerData participant in gamePlayerList ) {
                PlayerAvatarAnimation pa = _summaryRoot.GetAvatar( participant.playerId );
                if( pa != null ) {
                    pa.wearHelmet = false;
                    _avatarPosition ap =  _position[ type == GameInningType.BattingFirst ? _position.Count - 1 : 0 ];
                    pa.transform.localPosition = ap.position;
                }
            }
        }
        // Lets the frame finish with the snapped positions before any tween for the new
        // half-inning starts from them.
        yield return new WaitForEndOfFrame();

        // Two completions are awaited, one from the defender group and one from the attacker
        // group. Each group callback lowers the counter once, and the coroutine ends when the
        // counter reaches 0.
        int isPlayingCount = 2;
        MoveDefencePlayer( current, type, inning, defenderDuration, delegate (){
            isPlayingCount--;
        });
        yield return new WaitForEndOfFrame();

        MoveAttackerPlayer( current, type, inning, attackerDuration, delegate() {
            isPlayingCount--;
        });       
        // Yields one frame per check until both groups have called back.
        while( isPlayingCount > 0 ) { yield return 0; }
    }


    /// <summary>
    /// PB`PB
    /// </summary>
    public IEnumerator CoMoveRunner( bool isBattingFirst, bool isMyTeam, ScorebookData scorebook, long batterPlayerId, PlayerAvatarAnimation batterAnimation, Dictionary<long, int> effects, float timeScale ) {
        // Builds a list of _runner moves for this play, then advances them one base per pass until
        // each one reaches its target, is out, or has scored; a strikeout moves nobody.
        ScoreBookResult result = scorebook.GetScoreBookResult();

        List<_runner> runners = new List<_runner>();
        if( result != ScoreBookResult.Strike_out ) {
            // 3b`4b(3b`Homeɗ܂(O)܂)[oɈړ
            int ribby = scorebook.ribby;
            // Scans from third base down to first so the lead runners claim the runs first.
            // Example: runners on first and third, ribby 1, and scorebook.runners holding the
            // batter at index 0 and the first-base runner at index 1. The third-base runner is not
            // listed, takes the run and gets target 3; the first-base runner gets target 1; the
            // batter later gets target 0.
            for( int baseNum = 2; baseNum >= 0; baseNum-- ) {
                long playerId = _basePlayer[baseNum];
                if( playerId > 0 ) {
                    int targetBase = -1;
                    // scorebook.runners gives the player on each base after the play, indexed like
                    // _basePlayer; the runner's new base is the index where its id appears, or -1
                    // if it appears nowhere.
                    for( int runnerIndex = 0; runnerIndex < 3; runnerIndex++ ) {
                        long resultRunnerPlayerId = scorebook.runners[runnerIndex];
                        if( resultRunnerPlayerId == playerId ) {
                            targetBase = runnerIndex;
                        }
                    }

                    // GɊ܂Ă炸A_bVobNŏoĂ^[ियȏɂ
                    if( targetBase == -1 && ribby > 0 ) {
                        ribby--;

                        targetBase = 3;
                    }
                    // Back̎́A2Able
                    if( ( result == ScoreBookResult.Back_home_success || result == ScoreBookResult.Back_home_fail ) && baseNum == 1 ) {
                        continue;
                    }
                    // Clap̎́A3Able
                    if( ( result == ScoreBookResult.Touch_up_success || result == ScoreBookResult.Touch_up_fail ) && baseNum == 2 ) {
                        continue;
                    }

                    PlayerAvatarAnimation runner = _summaryRoot.GetAvatar( playerId );
                    if( runner != null ) {
                        // The isOut argument comes down to targetBase == -1, since baseNum is
                        // never negative here: an unlisted runner with no runs left is animated as
                        // out.
                        runners.Add( new _runner(
                            playerId,
                            baseNum,
                            targetBase,
                            runner,
                            targetBase == -1 && !( targetBase == baseNum ),
                            result, false
                        ));
                    }
                }
            }

            // uvC[ÚStub`I[oɈړ
            if( result != ScoreBookResult.Steal_success &&
                result != ScoreBookResult.Steal_fail &&
                result != ScoreBookResult.Steal_third_success &&
                result != ScoreBookResult.Steal_third_fail &&
                result != ScoreBookResult.Double_steal_success &&
                result != ScoreBookResult.Double_steal_third_fail ) {
                // w肳ꂽoYV[ɂBofXv[(oɂȂ邱ƂȂ̂œK)
                // VɃLbgA[g̐F}CiXꂽ߃gbvǉ
                int targetBase = -1;
                // The batter is added unless the result is a steal. It starts from base -1 (the
                // batter's box, _basePosition[0]), its target is found the same way as the
                // runners', and it can only use the runs the runners left over.
                for( int runnerIndex = 0; runnerIndex < 3; runnerIndex++ ) {
                    long resultRunnerPlayerId = scorebook.runners[runnerIndex];
                    if( resultRunnerPlayerId == batterPlayerId ) {
                        targetBase = runnerIndex;
                    }
                }

                // GɊ܂Ă炸A_bVobNŏoĂ^[ियȏɂ
                if( targetBase == -1 && ribby > 0 ) {
                    ribby--;

                    targetBase = 3;
                }

                runners.Add( new _runner(
                    batterPlayerId,
                    -1,
                    targetBase,
                    batterAnimation,
                    targetBase == -1,
                    result, false
                ));
            }

            // Reused each pass to report which runner stands on each base to _animeController; a 0
            // slot means no runner.
            List<long> currentRunnerIds = new List<long>() { 0, 0, 0 };
            // ꎩР
            while( runners.Count > 0 ) {
                // The slide-sound flag is static and shared by every runner, so resetting it here
                // lets at most one slide sound play per pass, however many runners slide.
                _runner.isPlayedSlidingSE = false;
                Beltelio.Singleton<SoundManager>.Instance.PlaySE( SeId.GameRunnerRun );
                // As each runner leaves, its base sprite is hidden, and Run starts one leg lasting
                // moveTime (10) times timeScale seconds; for example, timeScale 0.1 gives
                // one-second legs.
                for( int index = 0; index < runners.Count; index++ ) {
                    if( 0 <= runners[index].currentBase && runners[index].currentBase <= 2 ) {
                        if( _baseSprite.Count > runners[index].currentBase ) {
                            if( _baseSprite[runners[index].currentBase] != null ) {
                                _baseSprite[runners[index].currentBase].gameObject.SetActive( false );
                            }
                        }
                    }
                    // StartCoroutine runs CoRun up to its first yield at once. isPlaying is
                    // therefore already true, or already back to false for a runner with nothing
                    // to do, when the poll below first reads it.
                    runners[index].Run( runners[index].moveTime * timeScale );
                }

                // oP`[huZbgłBOfXv[JshON̂Œ
                bool isHomein = false;

                // zÓPí̂ݔ񓯊ŏďI
                bool isLoop = false;
                // Polls once per frame until no runner is still moving; the list is walked
                // backwards so RemoveAt does not shift runners that have not been checked yet.
                do {
                    isLoop = false;
                    for( int index = runners.Count - 1; index >= 0 ; index-- ) {
                        if( !runners[index].isPlaying ) {
                            // I|ƂAHomeȏɓɂȂɏI|͎nXʒuɖ߂
                            if( runners[index].targetBase > runners[index].currentBase && !runners[index].isOut ) {

                            } else {
                                // Snaps the finished runner onto its base spot; SetCurrentPosition
                                // skips an out runner, which keeps the point where it stopped.
                                runners[index].SetCurrentPosition();
                                // homeɓȂare
                                if( runners[index].targetBase == 3 ) {
                                    // effects must hold an entry for every scoring runner's id,
                                    // because the dictionary indexer throws on a missing key. The
                                    // scorer is then sent at once to its team's off-field spot,
                                    // and isHomein is raised for the stand animation.
                                    ReleaseAvatarEffect( effects[runners[index].playerId] );
                                    _avatarPosition ap =  _position[ isBattingFirst ? _position.Count - 1 : 0 ];
                                    ap.Move( runners[index].runner, PlayerAvatarAnimation.AnimationName.StandGlove, 0f );
                                    isHomein = true;
                                }
                                // Finished runners (out, scored or left on base) wait in
                                // _removeRunners until RemoveRunnerOut handles them.
                                _removeRunners.Add( runners[index] );
                                runners.RemoveAt( index );
                            }
                        } else {
                            isLoop = true;
                        }
                    }
                    yield return 0;
                } while( isLoop );
                // A₪w^C~OɍėpOAEgPȏonꍇO|Ή͖ɏā烋[]
                if( _animeController != null ) {
                    // Rebuilds the base map from the runners still moving, so runners who finished
                    // this pass are not listed.
                    currentRunnerIds[0] = 0;
                    currentRunnerIds[1] = 0;
                    currentRunnerIds[2] = 0;
                    foreach( _runner runner in runners ) {
                        if( 0 <= runner.currentBase && runner.currentBase < 3 ) {
                            currentRunnerIds[runner.currentBase] = runner.playerId;
                        }
                    }
                    _animeController.PlayStandAnimation( isMyTeam, isHomein, currentRunnerIds );
                }
            }
        }
    }

    /// <summary>
    /// SAEg
    /// </summary>
    /// <param name="avatar">AoC^[.</param>
    /// <param name="callback">Rbhp[`.</param>
    public void MoveOutPosition( bool isBattingFirst, PlayerAvatarAnimation avatar, PlayerAvatarAnimation.AnimationName completeAnime, float duration, TweenDelegate.TweenCallback callback = null ) {
        // Uses the same off-field rule as the other methods: the last entry for the team batting
        // first, the first entry otherwise. A duration of 0 places the avatar at once.
        _position[ isBattingFirst ? _position.Count - 1 : 0 ].Move( avatar, completeAnime, duration, callback );
    }

    /// <summary>
    /// Btɍ~忏Ԃɖ߂
    /// </summary>
    /// <param name="avatar">AoC^[.</param>
    /// <param name="callback">Rbhp[`.</param>
    public void MoveBatterBoxPosition( PlayerAvatarAnimation avatar, PlayerAvatarAnimation.AnimationName completeAnime, float duration, TweenDelegate.TweenCallback callback = null ) {
        // The batter's box is one shared _avatarPosition, so a new call first jumps the tween from
        // the previous call to its end.
        _battarBoxPosition.Move( avatar, completeAnime, duration, callback );
    }

    /// <summary>
    /// SUvC[𓮂
    /// </summary>
    /// <param name="current">引数。</param>
    /// <param name="type">SUmO.</param>
    /// <param name="inning">C</param>
    /// <param name="duration">܂łɂ.</param>
    /// <param name="callback">Rbhp[`.</param>
    public void MoveAttackerPlayer( GameDetailData current, GameInningType type, int inning, float duration, TweenDelegate.TweenCallback callback ) {
        // The attacking team is the team batting first when type is BattingFirst and the
        // field-first team otherwise, read for the given inning.
        bool isBattingFirst = ( type == GameInningType.BattingFirst );
        List<GamePlayerData> attackerList = current.GetGameMember( isBattingFirst ? GameInningType.BattingFirst : GameInningType.FieldFirst, inning );
        // cnt counts the players still outstanding. Each tween completion or null entry lowers it
        // by one, and callback runs when it reaches 0. Example: three entries with one null call
        // callback once the two tweens have finished.
        int cnt = attackerList.Count;
        foreach( GamePlayerData attacker in attackerList ) {
            if( attacker != null ) {
                MoveAttackerPosition( isBattingFirst, attacker.playerId, duration, delegate() {
                    cnt--;
                    if( cnt <= 0 && callback != null ) {
                        callback();
                    }
                });
            } else {
                cnt--;
                if( cnt <= 0 && callback != null ) {
                    callback();
                }
            }
        }
    }

    /// <summary>
    /// SPlC[𓮂
    /// </summary>
    /// <param name="isBattingFirst">Is batting first.</param>
    /// <param name="playerId">vC[.</param>
    /// <param name="duration">܂łɂ.</param>
    /// <param name="callback">Rbhp[`.</param>
    public void MoveAttackerPosition( bool isBattingFirst, long playerId, float duration, TweenDelegate.TweenCallback callback ) {
        // Picks the team's off-field spot. A player with no avatar calls callback at once, so
        // group counters still reach 0.
        _avatarPosition ap =  _position[ isBattingFirst ? _position.Count - 1 : 0 ];
        PlayerAvatarAnimation animation = _summaryRoot.GetAvatar( playerId );
        if( animation != null ) {
            animation.wearHelmet = false;
            animation.Play( PlayerAvatarAnimation.AnimationName.Run );
            // Run is played both before and after the tween so the avatar keeps running as it
            // leaves; the bone animation is released only when the tween ends.
            ap.Move( animation, PlayerAvatarAnimation.AnimationName.Run, duration, delegate() {
                animation.ReleaseBoneAnimation();
                if( callback != null ) {
                    callback();
                }
            } );
        } else {
            if( callback != null ) {
                callback();
            }
        }
    }

    /// <summary>
    /// SfBfBuYʒu𓮂
    /// </summary>
    /// <param name="current">引数。</param>
    public void MoveDefencePlayer( GameDetailData current, GameInningType type, int inning, float duration, TweenDelegate.TweenCallback callback ) {
        // Defenders come from the team opposite the attackers, read for the given inning.
        bool isBattingFirst = ( type == GameInningType.BattingFirst );
        List<GamePlayerData> defenderList = current.GetGameMember( isBattingFirst ? GameInningType.FieldFirst : GameInningType.BattingFirst, inning );
        int cnt = defenderList.Count;
        for( int step = 0; step < defenderList.Count; step++ ) {
            GamePlayerData defender = defenderList[step];
            // List order gives the position: entry step gets DefencePosition value step + 1, so
            // the first entry takes value 1, the second value 2, and so on.
            DefencePosition pos = (DefencePosition)( step + 1 );
            if( defender != null ) {
                MoveDefencePosition( isBattingFirst, pos, defender.playerId, duration, delegate() {
                    cnt--;
                    if( cnt <= 0 && callback != null ) {
                        callback();
                    }
                });
            } else {
                cnt--;
                if( cnt <= 0 && callback != null ) {
                    callback();
                }
            }
        }
    }

    /// <summary>
    /// SfBfBuA
    /// </summary>
    /// <param name="isBattingFirst">Is batting first.</param>
    /// <param name="defencePosition">fBtFV</param>
    /// <param name="playerId">vC[.</param>
    /// <param name="duration">܂łɂ.</param>
    /// <param name="callback">Rbhp[`.</param>
    public void MoveDefencePosition( bool isBattingFirst, DefencePosition defencePosition, long playerId, float duration, TweenDelegate.TweenCallback callback ) {
        // Values up to 10 are placed, but only values below 10 are recorded in _defender, whose
        // ten slots are indexed by the position value; any larger value only calls callback.
        if( (int)defencePosition < 11 ) {
            if( (int)defencePosition < 10 ) {
                _defender[(int)defencePosition] = playerId;
            }
            // The default is the fielding team's off-field spot, the opposite choice from the
            // attacker methods; it is kept when the position matches none of the branches below.
            _avatarPosition ap = _position[ isBattingFirst ? 0 : _position.Count - 1 ];
            PlayerAvatarAnimation animation = _summaryRoot.GetAvatar( playerId );
            if( animation != null ) {
                PlayerAvatarAnimation.AnimationName defenceMotion = PlayerAvatarAnimation.AnimationName.RunnerStay;
                animation.wearHelmet = false;
                // Each handled position reads _position at its own value, so the entries from
                // index 1 onward follow DefencePosition order; the infield branch covers First up
                // to, but not including, Left.
                if( defencePosition == DefencePosition.Pitcher ) {
                    ap = _position[(int)defencePosition];
                    defenceMotion = PlayerAvatarAnimation.AnimationName.SetPosition;
                } else if( defencePosition == DefencePosition.Catcher ) {
                    ap = _position[(int)defencePosition];
                    defenceMotion = PlayerAvatarAnimation.AnimationName.CrouchCatcher;
                } else if( (int)DefencePosition.First <= (int)defencePosition && (int)defencePosition < (int)DefencePosition.Left ) {
                    ap = _position[(int)defencePosition];
                    defenceMotion = _infieldDefenceMotion;
                } else if( (int)DefencePosition.Left <= (int)defencePosition ) {
                    ap = _position[(int)defencePosition];
                    defenceMotion = _outfieldDefenceMotion;
                }
                // With a positive duration, the tween's completion calls callback, so the method
                // returns here instead of reaching the call below.
                if( 0 < duration ) {
                    ap.Move( animation, defenceMotion, duration, callback );
                    return;
                } else {
                    // With no duration, the pose starts now, CoWaitMove applies the spot's scale
                    // and position at the end of the frame, and callback runs at once below.
                    animation.Play( defenceMotion, ap.direction );
                    StartCoroutine( CoWaitMove( animation, ap ) );
                }
            }
        }
        // Also reached when the position is out of range or the avatar is missing, so group
        // counters waiting on callback still count down.
        if( callback != null ) {
            callback();
        }
    }

    /// <summary>
    /// fBtFViҊɈړ
    /// </summary>
    /// <returns>The wait move.</returns>
    /// <param name="animation">Animation.</param>
    /// <param name="ap">Ӂi׸сj</param>
    private IEnumerator CoWaitMove( PlayerAvatarAnimation animation, _avatarPosition ap ) {
        // Applies the spot's scale and position only after the current frame ends, once
        // MoveDefencePosition has started the animation. This does not go through the spot's
        // tweeners, so Complete on that spot does not touch it.
        yield return new WaitForEndOfFrame();

        animation.transform.localScale = ap.scale;
        animation.transform.localPosition = ap.position;
    }

    /// <summary>
    /// łΏۂ$o͖ocAO폜
    /// </summary>
    public IEnumerator CoRemoveBatterOut( bool isBattingFirst, PlayerAvatarAnimation batterAnimation, float duration ) {
        // Runs the batter to the team's off-field spot and yields until the tween's completion
        // clears isPlaying. With duration 0 the callback runs inside Move, so the loop never
        // waits.
        _avatarPosition ap = _position[ isBattingFirst ? _position.Count - 1 : 0 ];
        bool isPlaying = true;
        batterAnimation.Play( PlayerAvatarAnimation.AnimationName.Run );
        batterAnimation.wearHelmet = false;
        ap.Move( batterAnimation, PlayerAvatarAnimation.AnimationName.Run, duration, delegate() {
            isPlaying = false;
        });
        while( isPlaying ) { yield return 0; }
    }

    /// <summary>
    /// O̊FvC[{bNXɏ
    /// </summary>
    public void RemoveRunnerOut( bool isBattingFirst ) {
        // Walked backwards so RemoveAt skips no entries. A runner that ended on base (target 0 to
        // 2) gets its base sprite shown again, since CoMoveRunner hid the sprite when the runner
        // set off.
        for( int index = _removeRunners.Count - 1; index >= 0 ; index-- ) {
            if( 0 <= _removeRunners[index].targetBase && _removeRunners[index].targetBase <= 2 ) {
                if( _baseSprite.Count > _removeRunners[index].targetBase ) {
                    if( _baseSprite[_removeRunners[index].targetBase] != null ) {
                        _baseSprite[_removeRunners[index].targetBase].gameObject.SetActive( true );
                    }
                }
            }
            // An entry still short of its target and not out is kept; every other entry is removed
            // after it is handled.
            if( _removeRunners[index].targetBase > _removeRunners[index].currentBase && !_removeRunners[index].isOut ) {
            } else {
                if( _removeRunners[index].currentBase != _removeRunners[index].targetBase ) {
                    _removeRunners[index].SetCurrentPosition();
                }
                // Out runners and runners who scored go at once to the team's off-field spot with
                // the helmet off; runners left on base stay where they are.
                if( _removeRunners[index].isOut || _removeRunners[index].targetBase == 3 ) {
                    if( 0 <= _removeRunners[index].targetBase && _removeRunners[index].targetBase <= 2 ) {
                        if( _baseSprite.Count > _removeRunners[index].targetBase ) {
                            if( _baseSprite[_removeRunners[index].targetBase] != null ) {
                                _baseSprite[_removeRunners[index].targetBase].gameObject.SetActive( false );
                            }
                        }
                    }
                    _avatarPosition ap =  _position[ isBattingFirst ? _position.Count - 1 : 0 ];
                    _removeRunners[index].runner.wearHelmet = false;
                    ap.Move( _removeRunners[index].runner, PlayerAvatarAnimation.AnimationName.Run, 0f );
                }
                _removeRunners.RemoveAt( index );
            }
        }
    }

    /// <summary>
    /// x[Xɂvốj̃[ZbgAbv
    /// </summary>
    public void MotionRunnerStay() {
        // Only occupied bases (id above 0) with a found avatar get the waiting pose; no position
        // is changed.
        for( int i = 0; i < _basePlayer.Length; i++ ) {
            if( _basePlayer[i] > 0 ) {
                PlayerAvatarAnimation pa = _summaryRoot.GetAvatar( _basePlayer[i] );
                if( pa != null ) {
                    pa.Play( PlayerAvatarAnimation.AnimationName.RunnerStay );
                }
            }
        }
    }

    /// <summary>
    /// x[XȂу^[łΏۂɂ
    /// </summary>
    /// <param name="playerId">vC[ID.</param>
    /// <param name="avatar">AvC[.</param>
    public void PlaySlideToHome( long playerId, PlayerAvatarAnimation avatar, ScoreBookResult result, float timeScale ) {
        // Builds a temporary runner from third (2) to home (3). moveTime is 10 seconds, scaled by
        // timeScale and split evenly between the two halves of the slide.
        _runner runner = new _runner( playerId, 2, 3, avatar, false, result, false );
        runner.PlaySlideToHome( runner.moveTime * timeScale );
    }

    /// <summary>
    /// erb`ɕړɂ
    /// </summary>
    /// <param name="playerId">vC[ID.</param>
    /// <param name="avatar">AvC[.</param>
    public void PlayRunToBase( long playerId, PlayerAvatarAnimation avatar, ScoreBookResult result, float timeScale, int targetBase ) {
        // Here targetBase counts 1 for first base up to 4 for home, one more than _runner's
        // numbering, hence the -2 and -1. For example, targetBase 2 builds a runner from first (0)
        // to second (1), which then heads to _basePosition[2].
        _runner runner = new _runner( playerId, targetBase - 2, targetBase - 1, avatar, false, result, false );
        runner.PlayRunToBase( targetBase, runner.moveTime * timeScale );
    }

    /// <summary>
    /// @XLIbg
    /// </summary>
    public void Init() {
        // Each pool is added only when it is missing, so a second Init adds nothing. The two skill
        // effects get 13 objects and the two dirt effects 4 each, all with the Fail shortage
        // behaviour.
        if( !Singleton<PoolingManager>.Instance.IsPooling<UseSkillParameterEffect>() ) {
            Singleton<PoolingManager>.Instance.AddPoolingObject( _useSkillParameterEffectPrefab, 13, PoolingManager.ShortageBehaviour.Fail, true );
        }
        if( !Singleton<PoolingManager>.Instance.IsPooling<UseSkillSkillEffect>() ) {
            Singleton<PoolingManager>.Instance.AddPoolingObject( _useSkillSkillEffectPrefab, 13, PoolingManager.ShortageBehaviour.Fail, true );
        }
        if( !Singleton<PoolingManager>.Instance.IsPooling<RunDirtOverAvatarEffect>() ) {
            Singleton<PoolingManager>.Instance.AddPoolingObject( _runDirtAvatarOverEffectPrefab, 4, PoolingManager.ShortageBehaviour.Fail, true );
        }
        if( !Singleton<PoolingManager>.Instance.IsPooling<RunDirtAvatarEffect>() ) {
            Singleton<PoolingManager>.Instance.AddPoolingObject( _runDirtAvatarEffectPrefab, 4, PoolingManager.ShortageBehaviour.Fail, true );
        }
        //$̏VGt[qgâꍇ
        if( _useSkillTripleSkillEffectPrefab != null ) {
            // The triple-skill pool is optional and is set up only when its prefab is assigned;
            // Exit applies the same test.
            if( !Singleton<PoolingManager>.Instance.IsPooling<UseSkillTripleSkillEffect>() ) {
                Singleton<PoolingManager>.Instance.AddPoolingObject( _useSkillTripleSkillEffectPrefab, 13, PoolingManager.ShortageBehaviour.Fail, true );
            }
        }
    }

    /// <summary>
    /// @XL[Aďo
    /// </summary>
    public void Exit() {
        // Effects are returned to their pools while those pools still exist, and only then are the
        // pools removed.
        ReleaseAllAvatarEffect();
        Singleton<PoolingManager>.Instance.RemovePoolingObject<UseSkillParameterEffect>();
        Singleton<PoolingManager>.Instance.RemovePoolingObject<UseSkillSkillEffect>();
        Singleton<PoolingManager>.Instance.RemovePoolingObject<RunDirtOverAvatarEffect>();
        Singleton<PoolingManager>.Instance.RemovePoolingObject<RunDirtAvatarEffect>();
        //$̏VGt[qgâꍇ
        if( _useSkillTripleSkillEffectPrefab != null ) {
            Singleton<PoolingManager>.Instance.RemovePoolingObject<UseSkillTripleSkillEffect>();
        }
    }

    /// <summary>
    /// AoɃXLIGtFNg
    /// </summary>
    /// <returns>The avatar effect.</returns>
    /// <param name="playerId">vC[ID.</param>
    /// <param name="avatarEffectType">ɂĎw肳GtFNgς.</param>
    public int AddAvatarEffect( long playerId, AvatarEffectBase.Type avatarEffectType, object param = null ) {
        // Draws an effect of the requested type from its pool, parents it under _avatarEffectRoot
        // with a zeroed local transform, registers it, and attaches it to the avatar.
        PlayerAvatarAnimation pa = _summaryRoot.GetAvatar( playerId );
        if( pa != null ) {
            AvatarEffectBase effect = null;
            switch( avatarEffectType ) {
            //p[^[U
            case AvatarEffectBase.Type.Parameter:        effect = Singleton<PoolingManager>.Instance.GetPoolingObject<UseSkillParameterEffect>(); break;
            //XLU
            case AvatarEffectBase.Type.Skill:            effect = Singleton<PoolingManager>.Instance.GetPoolingObject<UseSkillSkillEffect>(); break;
            //G``G󂯉
            case AvatarEffectBase.Type.RunDirtOver:      effect = Singleton<PoolingManager>.Instance.GetPoolingObject<RunDirtOverAvatarEffect>(); break;
            //G``G
            case AvatarEffectBase.Type.RunDirt:          effect = Singleton<PoolingManager>.Instance.GetPoolingObject<RunDirtAvatarEffect>(); break;
            //$̏VGt[q
            case AvatarEffectBase.Type.TripleSkill:      effect = Singleton<PoolingManager>.Instance.GetPoolingObject<UseSkillTripleSkillEffect>(); break;
            }
            // effect stays null when the type matches no case or the pool returns null.
            if( effect != null ) {
                effect.transform.parent = _avatarEffectRoot;
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                effect.transform.localEulerAngles = Vector3.zero;
                effect.InitWithParam( param );
                // The effect's game-object instance id is the key that ReleaseAvatarEffect takes
                // later; CoMoveRunner's effects map supplies the same id for scoring runners.
                _avatarEffects.Add( effect.gameObject.GetInstanceID(), effect );
                effect.AttachAvatar( _summaryRoot.myTeamContainerRoot, pa );
                return effect.gameObject.GetInstanceID();
            }
        }
        // When there is no avatar or no effect, this component's own instance id is returned
        // instead.
        return GetInstanceID();
    }

    /// <summary>
    /// IĂGtFNgJ
    /// </summary>
    public void ReleaseAvatarEffect( int id ) {
        // An id not in the map is ignored, so releasing the same id a second time does nothing.
        if( _avatarEffects.ContainsKey( id ) ) {
            AvatarEffectBase effect = _avatarEffects[id];
            effect.Reset();
            // The effect is reset and handed back to the pool of its concrete type, with one
            // branch for each of the five pooled types.
            if( effect is UseSkillParameterEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<UseSkillParameterEffect>( (UseSkillParameterEffect)effect );
            } else if( effect is UseSkillSkillEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<UseSkillSkillEffect>( (UseSkillSkillEffect)effect );
            } else if( effect is RunDirtOverAvatarEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<RunDirtOverAvatarEffect>( (RunDirtOverAvatarEffect)effect );
            } else if( effect is RunDirtAvatarEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<RunDirtAvatarEffect>( (RunDirtAvatarEffect)effect );
            } else if( effect is UseSkillTripleSkillEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<UseSkillTripleSkillEffect>( (UseSkillTripleSkillEffect)effect );
            }
            _avatarEffects.Remove( id );
        }
    }

    /// <summary>
    /// SĂGtFNgJ
    /// </summary>
    public void ReleaseAllAvatarEffect() {
        // Every entry is reset and returned to its pool; the map is cleared only after the loop,
        // since a Dictionary cannot be changed while it is being enumerated.
        foreach( KeyValuePair<int, AvatarEffectBase> entry in _avatarEffects ) {
            AvatarEffectBase effect = entry.Value;
            effect.Reset();
            if( effect is UseSkillParameterEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<UseSkillParameterEffect>( (UseSkillParameterEffect)effect );
            } else if( effect is UseSkillSkillEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<UseSkillSkillEffect>( (UseSkillSkillEffect)effect );
            } else if( effect is RunDirtOverAvatarEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<RunDirtOverAvatarEffect>( (RunDirtOverAvatarEffect)effect );
            } else if( effect is RunDirtAvatarEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<RunDirtAvatarEffect>( (RunDirtAvatarEffect)effect );
            } else if( effect is UseSkillTripleSkillEffect ) {
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<UseSkillTripleSkillEffect>( (UseSkillTripleSkillEffect)effect );
            }
        }
        _avatarEffects.Clear();
    }

    /// <summary>
    /// Sɑ΂Assign^TFL
    /// </summary>
    public void FixAllAnimation() {
        // fB[ĂȂ
        _gameDefenderMoveController.FixAnimation();
        
        // Jumps every shared spot's tweens, the batter's box included, to their ends, then clears
        // the base slots and hides the base sprites; the _runner base spots are not completed
        // here.
        foreach( _avatarPosition pos in _position ) {
            pos.Complete();
        }
        _battarBoxPosition.Complete();
        ResetRunner();
    }

    #endregion //Public

    #region Inner

    /// <summary>
    /// AoPԂ̃JXgNX
    /// </summary>
    private class _avatarPosition {

        /// <summary>
        /// Starts with no tweeners, so Complete does nothing until Move has run through this spot.
        /// </summary>
        public _avatarPosition( Vector3 position, Vector3 scale, BaseAvatarAnimation.Direction direction, bool isReleaseBoneAnimation = false ) {
            this.position = position;
            this.scale = scale;
            this.direction = direction;
            this.isReleaseBoneAnimation = false;
            scaleTweener = null;
            positionTweener = null;
        }
        // ʒu
        public Vector3 position { get; set; }
        // 
        public Vector3 scale { get; set; }
        // 
        public BaseAvatarAnimation.Direction direction { get; set; }
        // AX폜t[O
        public bool isReleaseBoneAnimation { get; set; }
        // XP[uc[
        public Tweener scaleTweener { get; set; }
        // |WV$c[
        public Tweener positionTweener { get; set; }

        /// <summary>
        /// Aov^[ړ
        /// </summary>
        /// <param name="avatar">AoC^[.</param>
        /// <param name="completeAnime">I^[̊p.</param>
        /// <param name="duration">O̕ύX܂łɂ.</param>
        /// <param name="callback">I.</param>
        public void Move( PlayerAvatarAnimation avatar, PlayerAvatarAnimation.AnimationName completeAnime, float duration, TweenDelegate.TweenCallback callback = null, bool fixDirection = false, bool fixAnimation = false, EaseType easeType = EaseType.EaseInOutSine ) {
            // Moves straight to this spot's own position and scale.
            Move( position, scale, avatar, completeAnime, duration, callback, fixDirection, fixAnimation, easeType );
        }

        /// <summary>
        /// ʒuknAoɈړ
        /// </summary>
        /// <param name="blendTarget">uh.</param>
        /// <param name="blendPercent">u܂łɂ.</param>
        /// <param name="avatar">AoC^[.</param>
        /// <param name="completeAnime">I^[̊p.</param>
        /// <param name="duration">ԍł.</param>
        /// <param name="callback">I.</param>
        public void Move( _avatarPosition blendTarget, float blendPercent, PlayerAvatarAnimation avatar, PlayerAvatarAnimation.AnimationName completeAnime, float duration, TweenDelegate.TweenCallback callback = null, bool fixDirection = false, bool fixAnimation = false, EaseType easeType = EaseType.EaseInOutSine ) {
            // blendPercent is the fraction of the way from blendTarget to this spot. Example: this
            // spot at (255, -608, -110), blended from (-223, -714, -140) at 0.7, gives (111.6,
            // -639.8, -119).
            Vector3 newPos = blendTarget.position + ( position - blendTarget.position ) * blendPercent;
            Vector3 newScale = blendTarget.scale + ( scale - blendTarget.scale ) * blendPercent;
            Move( newPos, newScale, avatar, completeAnime, duration, callback, fixDirection, fixAnimation, easeType );
        }

        /// <summary>
        /// Aoʒu𓮂
        /// O̕ύX܂łɂ0̏ꍇ͑̂ПGX|̂ݎs
        /// </summary>
        /// <param name="targetPosition">璙ʒu.</param>
        /// <param name="targetScale">璙.</param>
        /// <param name="avatar">AoC^[.</param>
        /// <param name="completeAnime">I^[̊p.</param>
        /// <param name="duration">܂łɂ.</param>
        /// <param name="callback">I.</param>
        public void Move( Vector3 targetPosition, Vector3 targetScale, PlayerAvatarAnimation avatar, PlayerAvatarAnimation.AnimationName completeAnime, float duration, TweenDelegate.TweenCallback callback = null, bool fixDirection = false, bool fixAnimation = false, EaseType easeType = EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName runAnime = PlayerAvatarAnimation.AnimationName.Run ) {
            // O|WV$c[͏Iɚ
            Complete();

            // Complete above jumps the tweens this spot started last to their ends. The tweeners
            // belong to the spot, not the avatar, so sending a second avatar through the same spot
            // finishes the first one's move. A positive duration tweens scale and position
            // together with the same ease; zero or less sets both at once.
            if( duration > 0 ) {
                if( !fixAnimation ) {
                    // fixAnimation keeps whatever the avatar is already playing during the tween
                    // instead of switching to runAnime.
                    avatar.Play( runAnime );
                }
                TweenParms parms = new TweenParms().Prop( "localScale", targetScale ).Ease( easeType );
                scaleTweener = HOTween.To( avatar.transform, duration, parms );
                // The arrival work hangs only on the position tween; the scale tween has no
                // callback.
                parms = new TweenParms().Prop( "localPosition", targetPosition ).Ease( easeType ).OnComplete( delegate() {
                    if( !fixDirection ) {
                        // Unless fixDirection is set, the arrival animation also turns the avatar
                        // to this spot's direction.
                        avatar.Play( completeAnime, direction );
                    } else {
                        avatar.Play( completeAnime );
                    }
                    if( isReleaseBoneAnimation ) {
                        avatar.ReleaseBoneAnimation();
                    }
                    if( callback != null ) {
                        callback();
                    }
                });
                positionTweener = HOTween.To( avatar.transform, duration, parms );
            } else {
                // The immediate branch does the same arrival work synchronously, so callback runs
                // before Move returns.
                avatar.transform.localScale = targetScale;
                avatar.transform.localPosition = targetPosition;
                if( !fixDirection ) {
                    avatar.Play( completeAnime, direction );
                } else {
                    avatar.Play( completeAnime );
                }
                if( isReleaseBoneAnimation ) {
                    avatar.ReleaseBoneAnimation();
                }
                if( callback != null ) {
                    callback();
                }
            }
        }

        /// <summary>
        /// O|WV$c[S
        /// </summary>
        public void Complete() {
            // Only unfinished tweens are completed; finished tweens and missing tweeners are left
            // alone.
            if( scaleTweener != null && !scaleTweener.isComplete ) {
                scaleTweener.Complete();
            }
            if( positionTweener != null && !positionTweener.isComplete ) {
                positionTweener.Complete();
            }
        }
    }

    /// <summary>
    /// foP
    /// </summary>
    private class _runner {
        #region Inner プロパティ

        /// <summary>
        /// isPlaying starts false, so the first CoRun or CoPlaySlideToHome on this runner does not
        /// wait.
        /// </summary>
        public _runner( long playerId, int currentBase, int targetBase, PlayerAvatarAnimation runner, bool isOut, ScoreBookResult result, bool isSpeedup ) {
            this.playerId = playerId;
            this.currentBase = currentBase;
            this.targetBase = targetBase;
            this.runner = runner;
            this.isOut = isOut;
            scorebookResut = result;
            isPlaying = false;
            this.isSpeedup = isSpeedup;
        }

        private bool isSpeedup { get; set; }
        /// <summary>
        /// Leg duration in seconds before timeScale: BaseTime normally, SpeedUpTime when isSpeedup
        /// is set.
        /// </summary>
        public static float BaseTime = 10;
        public static float SpeedUpTime = 5;
        /// <summary>
        /// Every runner built in this file passes isSpeedup false, so moveTime is BaseTime (10).
        /// </summary>
        public float moveTime {
            get {
                if( isSpeedup ) {
                    return SpeedUpTime;
                } else {
                    return BaseTime;
                }
            }
        }

        /// <summary>
        /// Ԃ̌ix.
        /// 0:x[, 1=P[, 2=Q[, 3=R[, 4=.
        /// </summary>
        public long playerId { get; set; }

        /// <summary>
        /// Ԃ
        /// 0:x[, 1=P[, 2=Q[, 3=R[, 4=.
        /// </summary>
        public int currentBase { get; set; }

        /// <summary>
        /// ړ̐ix.
        /// 0:x[, 1=P[, 2=Q[, 3=R[, 4=.
        /// </summary>
        public int targetBase { get; set; }

        /// <summary>
        /// Aoǁj.
        /// </summary>
        public PlayerAvatarAnimation runner { get; set; }

        /// <summary>
        /// ao .
        /// </summary>
        public bool isOut { get; set; }

        /// <summary>
        /// s.
        /// </summary>
        public bool isPlaying { get; set; }

        /// <summary>
        /// ʕ.
        /// </summary>
        public ScoreBookResult scorebookResut { get; set; }

        /// <summary>AE`HomȀvs</summary>
        public static bool isPlayedSlidingSE = false;

        #endregion //Property


        #region Public

        /// <summary>
        /// avatar set current position object.
        /// </summary>
        public void SetCurrentPosition() {
            // Bases are numbered -1 for the batter's box, 0 to 2 for first to third and 3 for
            // home, and the spot is _basePosition[currentBase + 1]; an out runner is left where it
            // stopped.
            if( !isOut ) {
                _avatarPosition ap = _basePosition[currentBase + 1];
                runner.transform.localPosition = ap.position;
                runner.transform.localScale = ap.scale;
                runner.Play( PlayerAvatarAnimation.AnimationName.RunnerStay, ap.direction );
            }
        }

        /// <summary>
        /// it[GۃXCfBO
        /// </summary>
        /// <param name="waitForSecond">@̂Ԃ..</param>
        public void PlaySlideToHome( float waitForSecond ) {
            // The coroutine runs on the avatar's own component, so it lives as long as that avatar
            // rather than this controller.
            runner.StartCoroutine( CoPlaySlideToHome( waitForSecond ) );
        }

        /// <summary>
        /// Ԃ܂ŎwɈړ
        /// </summary>
        /// <param name="waitForSecond">@̂Ԃ..</param>
        /// <param name="targetBase">ɂ.</param>
        public void PlayRunToBase( int targetBase, float waitForSecond ) {
            runner.StartCoroutine( CoPlayRunToBase( targetBase, waitForSecond ) );
        }

        /// <summary>
        /// oɓ𓮂
        /// </summary>
        /// <param name="waitForSecond">@ĂяoƂ̑҂ł.</param>
        public void Run( float waitForSecond ) {
            // Starts one leg on the avatar's component; CoMoveRunner reads isPlaying to tell when
            // the leg is over.
            runner.StartCoroutine( CoRun( waitForSecond ) );
        }

        #endregion //Public

        #region Private

        /// <summary>
        /// fB[vC[̏Ԉʒu
        /// </summary>
        private static readonly List<_avatarPosition> _basePosition = new List<_avatarPosition>() {
            // 󂯂
            new _avatarPosition(
                new Vector3( -223, -714, -140 ),
                new Vector3( 0.5f, 0.5f, 1f ),
                BaseAvatarAnimation.Direction.BackRight
            ),
            // x[Xɏ
            new _avatarPosition(
                new Vector3( 255, -608, -110 ),
                new Vector3( 0.5f, 0.5f, 1f ),
                BaseAvatarAnimation.Direction.FrontLeft
            ),
            // x[ȏɏ
            new _avatarPosition(
                new Vector3( 48, -415, -50 ),
                new Vector3( 0.3f, 0.3f, 1f ),
                BaseAvatarAnimation.Direction.FrontLeft
            ),
            // P[Xʂ60٩
            new _avatarPosition(
                new Vector3( -270, -495, -100 ),
                new Vector3( 0.4f, 0.4f, 1f ),
                BaseAvatarAnimation.Direction.FrontRight
            ),
            // P[Xʎ60ً
            new _avatarPosition(
                new Vector3( -168, -746, -140 ),
                new Vector3( 0.5f, 0.5f, 1f ),
                BaseAvatarAnimation.Direction.FrontRight
            )
        };
        /// <summary>gz[܂ŔƂăGtFN^[ꍇ</summary>
        private static readonly _avatarPosition _overHomePosition = new _avatarPosition(
            new Vector3( -95, -930, -140 ),
            new Vector3( 0.5f, 0.5f, 1f ),
            BaseAvatarAnimation.Direction.FrontRight
        );
        /// <summary>gz[ԏ̈</summary>
        private static readonly _avatarPosition _homePosition = new _avatarPosition(
            new Vector3( -150, -720, -140 ),
            new Vector3( 0.5f, 0.5f, 1f ),
            BaseAvatarAnimation.Direction.FrontRight
        );

        /// <summary>
        /// hUvsI[p
        /// </summary>
        private static float outPlayerRunRate = 0.7f;

        /// <summary>
        /// hUvsI[p
        /// </summary>
        private static float outPlayerRunHomeRate = 0.5f;

        /// <summary>
        /// it[Gt@Ng-Slide pIh
        /// </summary>
        /// <returns>The play slide to home.</returns>
        /// <param name="waitForSecond">@̂Ԃ.</param>
        private IEnumerator CoPlaySlideToHome( float waitForSecond ) {
            // Waits for any leg this runner is still playing, then slides in two halves. The first
            // half goes to a point 30% of the way from the third-base spot to the home spot, which
            // is (-234, -562.5, -112) at scale 0.43; the second half goes on to the home spot
            // itself.
            while( isPlaying ) { yield return 0; }
            isPlaying = true;
            PlayerAvatarAnimation.AnimationName animeName = PlayerAvatarAnimation.AnimationName.Sliding;
            _homePosition.Move( _basePosition[3], 0.3f, runner, animeName, waitForSecond / 2,
        delegate() {
            // Only the first slide in a pass plays the sound, because the flag is static.
            if( !isPlayedSlidingSE ) {
                Singleton<SoundManager>.Instance.PlaySE( SeId.GameRunnerSliding );
                isPlayedSlidingSE = true;
            }
            // The second half holds both the sliding animation and the current facing, since
            // fixDirection and fixAnimation are true.
            _homePosition.Move( runner, animeName, waitForSecond / 2,
            delegate() {
                isPlaying = false;
            },
            true, true, EaseType.EaseInSine );
        },
            true, false, EaseType.EaseInSine );
        }

        /// <summary>
        /// Ԃ܂ŎwɈړ
        /// </summary>
        /// <returns>The run to base.</returns>
        /// <param name="waitForSecond">@̂Ԃ.</param>
        /// <param name="targetBase">ɂ.</param>
        private IEnumerator CoPlayRunToBase( int targetBase, float waitForSecond ) {
            // Moves straight to _basePosition[targetBase] over waitForSecond; isPlaying is set
            // first, so the runner reads as busy until the tween ends.
            isPlaying = true;
            _basePosition[targetBase].Move( runner, PlayerAvatarAnimation.AnimationName.RunnerStay, waitForSecond,
        delegate() {
            isPlaying = false;
        } );
            yield return 0;
        }

        /// <summary>
        /// oɓ𓮂
        /// </summary>
        /// <returns>The run.</returns>
        /// <param name="waitForSecond">@ĂяoƂ̑҂.</param>
        private IEnumerator CoRun( float waitForSecond ) {
            // One call moves the runner by at most one base, from the spot at currentBase + 1
            // toward the spot at currentBase + 2; CoMoveRunner calls Run again in later passes
            // until the target is reached.
            while( isPlaying ) { yield return 0; }
            isPlaying = true;
            _avatarPosition before = _basePosition[currentBase + 1];
            _avatarPosition after = _basePosition[currentBase + 2];

            bool isRun = false;
            bool isSliding = false;
            // The result decides whether runners move and whether they slide into their final
            // base; a result not listed leaves both false, so the runner waits and stays put.
            switch( scorebookResut ) {
            // 1~S
            case ScoreBookResult.Homerun:
            case ScoreBookResult.Walk:
            case ScoreBookResult.Homerun_with_fine_play:
                isRun = true;
                break;

            // 1
            case ScoreBookResult.Hit_single:
            case ScoreBookResult.Hit_double:
            case ScoreBookResult.Hit_triple:
            case ScoreBookResult.Infield_hit:
            case ScoreBookResult.Bounder:
            case ScoreBookResult.Error:
            case ScoreBookResult.Bunt_success:
            case ScoreBookResult.Bunt_fail:
            case ScoreBookResult.Safety_bunt_success:
            case ScoreBookResult.Safety_bunt_fail:
            case ScoreBookResult.Back_home_success:
            case ScoreBookResult.Back_home_fail:
            case ScoreBookResult.Fine_play:
            case ScoreBookResult.Double_play_success:
            case ScoreBookResult.Double_play_fail:
                isRun = true;
                isSliding = true;
                break;

            //ʓ
            case ScoreBookResult.Fly:
            case ScoreBookResult.Touch_up_success:
            case ScoreBookResult.Touch_up_fail:
                isRun = false;
                isSliding = false;
                break;

            //u
            case ScoreBookResult.Steal_success:
            case ScoreBookResult.Steal_fail:
            case ScoreBookResult.Steal_third_success:
            case ScoreBookResult.Steal_third_fail:
            case ScoreBookResult.Double_steal_success:
            case ScoreBookResult.Double_steal_third_fail:
                // On steals the batter (currentBase -1) does not run; only runners already on base
                // do.
                if( currentBase >= 0 ) {
                    isRun = true;
                    isSliding = true;
                }
                break;
            }

            if( isRun ) {
                // Faces the runner along the leg it is starting: the batter's box and the first,
                // second and third base spots each get a fixed direction.
                switch( currentBase + 1 ) {
                case 0: runner.direction = BaseAvatarAnimation.Direction.BackRight; break;
                case 1: runner.direction = BaseAvatarAnimation.Direction.BackLeft; break;
                case 2: runner.direction = BaseAvatarAnimation.Direction.FrontLeft; break;
                case 3: runner.direction = BaseAvatarAnimation.Direction.FrontRight; break;
                default: runner.direction = before.direction; break;
                }

                // An out runner stops part way along the leg, 70% of the way, or 50% when it
                // leaves third, and keeps the run animation. currentBase is not advanced, so
                // CoMoveRunner finishes the runner after this pass.
                if( targetBase == -1 ) {
                    // AE
                    float rate = outPlayerRunRate;
                    if( currentBase == 2 ) {
                        rate = outPlayerRunHomeRate;
                    }
                    after.Move( before, rate, runner, PlayerAvatarAnimation.AnimationName.Run, waitForSecond,
                    delegate() {
                        isPlaying = false;
                    },
                        true, false, EaseType.EaseInSine );
                } else if( targetBase == currentBase ) {
                    // 
                    isPlaying = false;
                } else if( targetBase == currentBase + 1 ) {
                    // iցi߁HOȊ͂ĂȂ̂Ŗړ@ɂȂ邱ƂȂ̂ǂFH
                    if( isSliding ) {
                        // On the last leg with a slide, the runner covers half the time to the
                        // leg's midpoint and the rest with the slide animation held; first base
                        // uses the head-first pose.
                        PlayerAvatarAnimation.AnimationName animeName = PlayerAvatarAnimation.AnimationName.Sliding;
                        if( targetBase == 0 ) {
                            animeName = PlayerAvatarAnimation.AnimationName.HeadSlidingPose;
                        }
                        after.Move( before, 0.5f, runner, animeName, waitForSecond / 2,
                        delegate() {
                            if( !isPlayedSlidingSE ) {
                                Singleton<SoundManager>.Instance.PlaySE( SeId.GameRunnerSliding );
                                isPlayedSlidingSE = true;
                            }
                            after.Move( runner, animeName, waitForSecond / 2,
                        delegate() {
                                isPlaying = false;
                            },
                                true, true, EaseType.EaseOutSine );
                        },
                            true, false, EaseType.EaseInSine );
                    }
                    // homeȏ̈ʒu
                    else if( targetBase == 3 ) {
                        // Scoring without a slide runs past home to _overHomePosition instead of
                        // stopping on the home spot.
                        _overHomePosition.Move( runner, PlayerAvatarAnimation.AnimationName.RunnerStay, waitForSecond,
                        delegate() {
                            isPlaying = false;
                        } );
                    }
                    // ggAEg܂ő҂
                    else {
                        after.Move( runner, PlayerAvatarAnimation.AnimationName.RunnerStay, waitForSecond,
                        delegate() {
                            isPlaying = false;
                        } );
                    }
                    // currentBase advances when the leg starts, not when it ends; CoMoveRunner
                    // only reads it after isPlaying has cleared.
                    currentBase++;
                } else {
                    // 1iOȊ͂ĂȂ̂Ŗړ@ɂȂ邱ƂȂ̂IH
                    after.Move( runner, PlayerAvatarAnimation.AnimationName.Run, waitForSecond,
                    delegate() {
                        isPlaying = false;
                    } );
                    // On an intermediate leg, the runner runs through the next base without
                    // leaving the run animation.
                    currentBase++;
                }
            } else {
                // For non-running results, the runner waits out the leg time and is then set back
                // on its current spot in the waiting pose, with currentBase unchanged.
                yield return new WaitForSeconds( waitForSecond );

                runner.transform.localPosition = before.position;
                runner.transform.localScale = before.scale;
                runner.Play( PlayerAvatarAnimation.AnimationName.RunnerStay );
                isPlaying = false;
            }
        }

        #endregion //Private
    }

    #endregion //Inner
}
