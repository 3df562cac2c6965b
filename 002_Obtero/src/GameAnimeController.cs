/*
 * Runs the match presentation: crowd stands for runners and scores, the lineup animation, each
 * team's bench-skill wipe, and the end-of-game sequence that leads either to a result scene or to
 * an inning summary. Start fills inspector slots from Resources prefabs, and Stands gives an empty
 * stand array five entries so the base indices can be used directly. The bench-skill coroutines
 * share two flags that record whether each team's wipe is on screen: the show coroutine sets them,
 * and the hide, slide-out and name-hide paths clear them. Later calls use these flags to decide
 * which wipes to animate or wait on. Coroutines wait by polling, once per frame, either a local
 * set by a callback or a wipe's isPlaying, and invoke the caller's callback last.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class GameAnimeController : MonoBehaviour
{
    // NOTE: ランナーがいなくても配列に入っている
    private const int _runnerMinCount = 3;
    /// <summary>
    /// Indices 0 to 2 pick a base both in the runners list and in a team's stand array. Indices 3
    /// and 4 exist only in the stand arrays, for the bases-full stand and the run-scored stand.
    /// </summary>
    private const int _base1Index = 0;
    private const int _base2Index = 1;
    private const int _base3Index = 2;
    private const int _baseFullIndex = 3;
    private const int _baseScoredIndex = 4;

    [SerializeField]
    private Animation _cloud1Animation;

    public Animation cloud1Animation
    {
        get { return _cloud1Animation; }
        set { _cloud1Animation = value; }
    }

    [SerializeField]
    private Animation _cloud2Animation;

    public Animation cloud2Animation
    {
        get { return _cloud2Animation; }
        set { _cloud2Animation = value; }
    }

    [SerializeField]
    private GameStandPeople _scoreAnimationL;

    public GameStandPeople scoreAnimationL
    {
        get { return _scoreAnimationL; }
        set { _scoreAnimationL = value; }
    }

    [SerializeField]
    private GameStandPeople _scoreAnimationR;

    public GameStandPeople scoreAnimationR
    {
        get { return _scoreAnimationR; }
        set { _scoreAnimationR = value; }
    }

    [SerializeField]
    private AnimationPrefab _homerun;

    public AnimationPrefab homerun
    {
        get { return _homerun; }
    }

    [SerializeField]
    private AnimationPrefab _playball;

    public AnimationPrefab playball
    {
        get { return _playball; }
    }

    [SerializeField]
    private AnimationPrefab _resultDraw;

    public AnimationPrefab resultDraw
    {
        get { return _resultDraw; }
    }

    [SerializeField]
    private AnimationPrefab _resultLose;

    public AnimationPrefab resultLose
    {
        get { return _resultLose; }
    }

    [SerializeField]
    private AnimationPrefab _resultWin;

    public AnimationPrefab resultWin
    {
        get { return _resultWin; }
    }

    [SerializeField]
    private AnimationPrefab _textResult;

    public AnimationPrefab textResult
    {
        get { return _textResult; }
    }

    [SerializeField]
    private AnimationPrefab _gameNext;

    public AnimationPrefab gameNext
    {
        get { return _gameNext; }
    }

    [SerializeField]
    private PointGet _pointGet;

    public PointGet pointGet
    {
        get { return _pointGet; }
    }

    [SerializeField]
    private EndGameResult _endGameResult;

    public EndGameResult endGameResult
    {
        get { return _endGameResult; }
    }

    /// <summary>
    /// Not exposed. CoEndGame gives it the button type and activates it only once the end sequence
    /// is done; HideEndGame deactivates it.
    /// </summary>
    [SerializeField]
    private TouchButton _touchButton;

    [SerializeField]
    private LiningUpAnimation _liningAnimation;

    public LiningUpAnimation liningAnimation
    {
        get { return _liningAnimation; }
    }

    /// <summary>
    /// Switched on and off together with _liningAnimation.
    /// </summary>
    [SerializeField]
    private GameObject _liningComaAnimation;

    [SerializeField]
    private AnimationPrefab _switchMyTeamAnimation;

    public AnimationPrefab switchMyTeamAnimation
    {
        get { return _switchMyTeamAnimation; }
    }

    [SerializeField]
    private AnimationPrefab _switchEnemyAnimation;

    public AnimationPrefab switchEnemyAnimation
    {
        get { return _switchEnemyAnimation; }
    }

    [SerializeField]
    private AnimationPrefab _catcherCatchSmokeEffect;

    public AnimationPrefab catcherCatchSmokeEffect
    {
        get { return _catcherCatchSmokeEffect; }
    }

    [SerializeField]
    private AnimationPrefab _catchSmokeEffect;

    public AnimationPrefab catchSmokeEffect
    {
        get { return _catchSmokeEffect; }
    }

    [SerializeField]
    private GameObject _catchSoundEffect;

    public GameObject catchSoundEffect
    {
        get { return _catchSoundEffect; }
    }

    /// <summary>
    /// Indexed by the base constants above. PlayStandAnimation leaves at most one entry of a team's
    /// array active at a time.
    /// </summary>
    [SerializeField]
    private AnimationPrefab[] _myTeamStandAnimations;

    [SerializeField]
    private AnimationPrefab[] _enemyTeamStandAnimations;

    [SerializeField]
    private BenchWipeAnimation _myTeamWipe;

    [SerializeField]
    private BenchWipeAnimation _enemyTeamWipe;

    /// <summary>
    /// Set to true only once a wipe's Show animation reports completion. Cleared when that wipe is
    /// hidden, slid out or has its skill name hidden.
    /// </summary>
    private bool _benchSkillMyTeamShown = false;
    private bool _benchSkillEnemyShown = false;

    /// <summary>
    /// Gray tints the window shield behind the inning summary; white covers the teardown of the
    /// result cut-in.
    /// </summary>
    private readonly Color _grayShieldColor = new Color(0.4f, 0.4f, 0.4f, 0.4f);
    private readonly Color _whiteShieldColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    /// <summary>
    /// Fill loads a resource only into slots it accepts, so a slot already holding a specific
    /// animation keeps it.
    /// </summary>
    void Start()
    {
        // as the scene file filled: each slot held the prefab of its own animation
        Fill(_homerun, "HomerunAnimation"); Fill(_playball, "PlayballAnimation"); Fill(_gameNext, "GameNextAnimaton"); Fill(_textResult, "TextResultAnimation");
        Fill(_resultWin, "GameResultWinAnimation"); Fill(_resultLose, "GameResultLoseAnimation"); Fill(_resultDraw, "GameResultDrawAnimation");
        Fill(_switchMyTeamAnimation, "SwitchMyTeamAnimation"); Fill(_switchEnemyAnimation, "SwitchEnemyTeamAnimation");
        // Both smoke-effect slots are filled from the same resource.
        Fill(_catcherCatchSmokeEffect, "CatchSmokeEffect"); Fill(_catchSmokeEffect, "CatchSmokeEffect");
        // as the scene file filled: each team's crowd stand for a runner on first, on second, on third, the bases full and a run scored
        _myTeamStandAnimations = Stands(_myTeamStandAnimations); _enemyTeamStandAnimations = Stands(_enemyTeamStandAnimations);
    }

    /// <summary>
    /// A non-empty array is returned unchanged. An empty one is replaced by _baseScoredIndex + 1 =
    /// 5 entries, each from MiniGameController.Own&lt;AnimationPrefab&gt;(null, transform), so
    /// indices 0 to 4 in PlayStandAnimation have an entry.
    /// </summary>
    AnimationPrefab[] Stands(AnimationPrefab[] stands)
    {
        if (stands.Length > 0) return stands;
        stands = new AnimationPrefab[_baseScoredIndex + 1];
        for (int i = 0; i < stands.Length; i++) stands[i] = MiniGameController.Own<AnimationPrefab>(null, transform);
        return stands;
    }

    /// <summary>
    /// GetType is compared exactly. A prefab whose type derives from BaseGameAnimation counts as
    /// filled and is kept, while a plain BaseGameAnimation or a null prefab is replaced.
    /// </summary>
    public static void Fill(AnimationPrefab slot, string prefab)
    {
        // a slot still empty or holding a blank base animation; a clone made from the blank goes
        if (slot == null || (slot.GetAnimationPrefab() != null && slot.GetAnimationPrefab().GetType() != typeof(BaseGameAnimation))) return;
        // The current animation is destroyed before the loaded prefab is assigned.
        slot.DestroyAnimation();
        slot.SetAnimationPrefab(Resources.Load<BaseGameAnimation>(prefab));
    }

    /// <summary>
    /// Turns off both lineup objects when they are assigned, then hides every end-game object,
    /// including the touch button, through HideEndGame.
    /// </summary>
    public void Reset()
    {
        if (_liningAnimation != null)
        {
            _liningAnimation.gameObject.SetActive(false);
        }

        if (_liningComaAnimation != null)
        {
            _liningComaAnimation.gameObject.SetActive(false);
        }

        HideEndGame();
    }

    /// <summary>
    /// Seeks each cloud clip to the given time. The Animation indexer finds clips by name, so these
    /// names must match the clips on the two components.
    /// </summary>
    public void SetCloudTime(float cloud1Time, float cloud2Time)
    {
        _cloud1Animation["Cloud1Animation"].time = cloud1Time;
        _cloud2Animation["Cloud2Animation"].time = cloud2Time;
    }

    /// <summary>
    /// Plays the end-of-game sequence and finishes once the result or summary presentation has been
    /// started. The full result scenes run only when isShowResult is set and the button type is
    /// End (the game is over); every other case gets the inning summary. The touch button is turned on only at the
    /// very end of either path, so the player cannot move on mid-animation.
    /// </summary>
    public IEnumerator CoEndGame(bool isShowResult, float timeScale, int battingFirstScore, int fieldFirstScore, TouchButton.ButtonType buttonType, List<PlayerAvatarAnimation> players, GameHeader gameHeader, bool isFirstShownComplete)
    {
        // Fetched once and used by both paths: the game id for the server report, the checks that
        // choose the result scene, and the summary's team names, scores and inning.
        var detail = GameServiceGenerated.New().GetSelectedGameDetail();

        // 試合結果演出
        if (isShowResult && buttonType == TouchButton.ButtonType.TouchEnd)
        {
            // Cleared by the cut-in's completion callback. The cut-in wait below runs first, then
            // the request wait.
            bool isPlaying = true;
            GameCutinScene.PlayGameSet(
                () =>
                {
                    isPlaying = false;
                });

            // サーバーへ試合結果演出時の通信
            bool isRequesting = false;
            //試合前演出のチュートリアルを見たかどうか & 試合結果演出を見ていない
            if (!MyUserData.Instance.IsInGameTutorial() && isFirstShownComplete)
            {
                // The request is made only outside the in-game tutorial and when
                // isFirstShownComplete is true. Both the success and the error callback clear the
                // flag, so a failed request still lets the coroutine go on.
                isRequesting = true;
                GameServiceGenerated.New().Shown(detail.gameId,
                    () =>
                    {
                        isRequesting = false;
                    },
                    (meta) =>
                    {
                        isRequesting = false;
                    });
            }
            while (isPlaying) yield return 0;
            while (isRequesting) yield return null;
        }

        // シールド解除
        var shield = ShieldManager.Instance.windowShield;
        // The shield's maxAlpha and duration are saved and the duration is zeroed. Each path
        // restores both inside a later shield callback, not before this coroutine returns.
        var shieldMaxAlpha = shield.maxAlpha;
        var shieldDuration = shield.duration;
        shield.duration = 0;
        // The button receives its type now but stays inactive until the end of a path. One frame
        // passes before either path starts.
        _touchButton.Setup(buttonType);
        yield return 0;

        // Same condition as the cut-in block, so the result scenes follow only a played cut-in.
        if (isShowResult && buttonType == TouchButton.ButtonType.TouchEnd)
        {
            SoundManager.Instance.PlayBGM(BgmId.GameCommon);
            // 演出情報非表示
            gameHeader.headerPosition = GameHeaderPosition.Hide;

            // Full alpha for the white shield that covers the removal of the cut-in scene; the
            // saved values are put back in its callback.
            shield.maxAlpha = 1.0f;
            ShieldManager.Instance.DisplayClearShield();

            ShieldManager.Instance.DisplayWindowShield(_whiteShieldColor, () =>
            {
                // 試合結果演出シーン削除
                SceneManager.Instance.HideScene(typeof(GameCutinScene));
                shield.maxAlpha = shieldMaxAlpha;
                shield.duration = shieldDuration;

                // A game that is neither the player's own nor interleague gets no result scene.
                // The shields come down and the button is activated at once.
                if (!detail.IsMyGame() && !detail.isInterleague)
                {
                    ShieldManager.Instance.HideWindowShield();
                    ShieldManager.Instance.HideClearShield();
                    _touchButton.gameObject.SetActive(true);
                    return;
                }

                // 試合結果演出追加で開く
                if (battingFirstScore == fieldFirstScore)
                {
                    // 引き分け
                    SceneManager.Instance.AddScene<GameResultDrawScene>(
                        () =>
                        {
                            // The first callback hides the white window shield and plays the draw
                            // jingle. The callback inside Param hides the clear shield and
                            // activates the button.
                            ShieldManager.Instance.HideWindowShield();
                            SoundManager.Instance.PlayJIN(JinId.GameDraw);
                        },
                        new GameAdditionalEffectScene.Param(players,
                            () =>
                            {
                                ShieldManager.Instance.HideClearShield();
                                _touchButton.gameObject.SetActive(true);
                            }));
                }
                else if ((battingFirstScore > fieldFirstScore && detail.identityGameInningType == GameInningType.BattingFirst) || (battingFirstScore < fieldFirstScore && detail.identityGameInningType == GameInningType.FieldFirst))
                {
                    // Win branch: the side given by identityGameInningType has the higher score.
                    // For example, batting first 5 and field first 3 is a win when identity is
                    // BattingFirst and a loss when identity is FieldFirst.
                    var param = new GameAdditionalEffectScene.Param(players,
                                                               () =>
                                                               {
                                                                   ShieldManager.Instance.HideClearShield();
                                                                   _touchButton.gameObject.SetActive(true);
                                                               });
                    // 勝ち
                    if (detail.data.IsKoshienGame() && detail.data.IsKoshienFinalGame())
                    {
                        // Only a Koshien final gets the champion scene; any other win uses the
                        // normal win scene.
                        SceneManager.Instance.AddScene<GameResultChampionScene>(
                            () =>
                            {
                                ShieldManager.Instance.HideWindowShield();
                                SoundManager.Instance.PlayJIN(JinId.GameWin);
                            }, param);
                    }
                    else
                    {
                        SceneManager.Instance.AddScene<GameResultWinScene>(
                            () =>
                            {
                                ShieldManager.Instance.HideWindowShield();
                                SoundManager.Instance.PlayJIN(JinId.GameWin);
                            }, param);
                    }
                }
                else
                {
                    // Remaining case, treated as a loss, with the same Param callback as the win
                    // branch.
                    var param = new GameAdditionalEffectScene.Param(players,
                                                                    () =>
                                                                    {
                                                                        ShieldManager.Instance.HideClearShield();
                                                                        _touchButton.gameObject.SetActive(true);
                                                                    });
                    // Any game that has koshienGame data, final or not, uses the Koshien lose
                    // scene.
                    if (detail.data.koshienGame != null)
                    {
                        SceneManager.Instance.AddScene<GameResultLoseKoshienScene>(
                            () =>
                            {
                                ShieldManager.Instance.HideWindowShield();
                                SoundManager.Instance.PlayJIN(JinId.GameLose);
                            }, param);
                    }
                    else
                    {
                        SceneManager.Instance.AddScene<GameResultLoseNormalScene>(
                            () =>
                            {
                                ShieldManager.Instance.HideWindowShield();
                                SoundManager.Instance.PlayJIN(JinId.GameLose);
                            }, param);
                    }
                }
            });
        }
        else // まとめ
        {
            // Scale zero keeps the summary hidden while it is activated, until the show clip or
            // the Vector3.one fallback below sets its scale.
            _endGameResult.transform.localScale = Vector3.zero;
            _endGameResult.gameObject.SetActive(true);

            // Arguments put the player's team first. With identity FieldFirst, batting first 2 and
            // field first 4, the own score is 4 and the opponent's is 2. The opponent's name comes
            // from the reversed inning type.
            _endGameResult.SetUp(detail.identityGameInningType,
                                 detail.GetTeamShortName(detail.identityGameInningType),
                                 detail.GetTeamShortName(detail.identityGameInningType.Reverse()),
                                 detail.identityGameInningType == GameInningType.BattingFirst ?
                                 battingFirstScore : fieldFirstScore, detail.identityGameInningType == GameInningType.BattingFirst ? fieldFirstScore : battingFirstScore);

            // まとめ演出表示
            if (endGameResult.GetComponent<Animation>() != null)
            {
                // PlayQueued starts the clip after any clip already playing on that component. The
                // coroutine yields one frame and does not wait for the clip to end.
                endGameResult.GetComponent<Animation>().PlayQueued("Show_GameEndPoint");
                yield return 0;
            }
            else
            {
                _endGameResult.transform.localScale = Vector3.one;
            }

            // 状況表示演出
            var inningName = detail.playEndInning + "下半場結束";
            // The label is detail.playEndInning followed by a fixed suffix.
            _gameNext.animation.SetUp(inningName);
            _gameNext.gameObject.SetActive(true);
            // When the next-game animation finishes, the gray shield is shown and the saved shield
            // values are restored in its callback. The button is activated right after the shield
            // call, without waiting for the shield.
            _gameNext.animation.Play(() =>
            {
                ShieldManager.Instance.DisplayWindowShield(_grayShieldColor, () =>
                {
                    shield.maxAlpha = shieldMaxAlpha;
                    shield.duration = shieldDuration;
                });
                _touchButton.gameObject.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Deactivates the three result objects, the touch button, the summary and the next-game
    /// object.
    /// </summary>
    public void HideEndGame()
    {
        _resultWin.gameObject.SetActive(false);
        _resultLose.gameObject.SetActive(false);
        _resultDraw.gameObject.SetActive(false);
        _touchButton.gameObject.SetActive(false);
        _endGameResult.gameObject.SetActive(false);
        _gameNext.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing, and ends at once, unless both lineup objects are assigned. SetUp runs before
    /// SetUpAvatars. The coroutine then waits at least one frame, and until Play's callback clears
    /// isPlaying, before it deactivates both objects.
    /// </summary>
    public IEnumerator CoPlayLiningAnimation(List<PlayerAvatarAnimation> players)
    {
        if (_liningAnimation != null && _liningComaAnimation != null)
        {
            _liningAnimation.gameObject.SetActive(true);
            _liningComaAnimation.gameObject.SetActive(true);
            _liningAnimation.SetUp();
            _liningAnimation.SetUpAvatars(players);
            bool isPlaying = true;
            _liningAnimation.Play(() =>
            {
                isPlaying = false;
            });
            yield return 0;
            while (isPlaying) yield return 0;
            _liningAnimation.gameObject.SetActive(false);
            _liningComaAnimation.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns off every stand of both teams and stops each score board that is assigned. Each stand
    /// entry must be non-null, because its animation is dereferenced.
    /// </summary>
    public void ClearStandAnimation()
    {
        foreach (var stand in _myTeamStandAnimations)
        {
            stand.animation.gameObject.SetActive(false);
        }
        foreach (var stand in _enemyTeamStandAnimations)
        {
            stand.animation.gameObject.SetActive(false);
        }

        if (_scoreAnimationL != null)
        {
            _scoreAnimationL.Stop();
        }

        if (_scoreAnimationR != null)
        {
            _scoreAnimationR.Stop();
        }
    }

    public void PlayStandAnimation(bool isMyTeam, bool isHomein, List<long> runners)
    {
        // A runners list with fewer than three entries is ignored. A null list gets past this
        // check.
        if (runners != null && runners.Count < _runnerMinCount)
        {
            return;
        }

        AnimationPrefab[] animations = isMyTeam ? _myTeamStandAnimations : _enemyTeamStandAnimations;
        AnimationPrefab animation = null;

        // A run scored overrides the runner positions and picks index 4.
        if (isHomein)
        {
            animation = animations[_baseScoredIndex];
        }
        else
        {
            // isFull starts true and any empty base clears it. Each occupied base (value above 0)
            // overwrites the choice, so the highest occupied base wins. Examples: [5, 0, 7] picks
            // the third-base stand, [1, 2, 3] the full stand, and [0, 0, 0] no stand.
            bool isFull = true;
            if (runners[_base1Index] > 0)
            {
                animation = animations[_base1Index];
            }
            else
            {
                isFull = false;
            }
            if (runners[_base2Index] > 0)
            {
                animation = animations[_base2Index];
            }
            else
            {
                isFull = false;
            }
            if (runners[_base3Index] > 0)
            {
                animation = animations[_base3Index];
            }
            else
            {
                isFull = false;
            }
            if (isFull)
            {
                animation = animations[_baseFullIndex];
            }
        }

        // Only the chosen stand stays active, and with no choice this team's stands all turn off.
        // The other team's stands are left as they are.
        foreach (var stand in animations)
        {
            stand.animation.gameObject.SetActive(stand == animation);
        }

        // My team's runners go to the left score board and the enemy's to the right.
        GameStandPeople scoreAnimation = isMyTeam ? _scoreAnimationL : _scoreAnimationR;
        if (scoreAnimation != null)
        {
            scoreAnimation.UpdateRunner(isHomein, runners);
        }
    }

    // ベンチスキル

    public void BenchSkillShow(List<GamePlayerData> players, Dictionary<long, PlayerAvatarAnimation> avatarDictinary, bool isMyTeam, BaseGameAnimation.OnBaseGameAnimationComplete callback, List<BenchWipeAnimation.BenchSkillParam> listForPlay, List<BenchWipeAnimation.BenchSkillParam> list, int remain)
    {
        // The wipe is set up only when listForPlay has entries, but whether it is shown depends on
        // list.Count. The other team's flag is passed as false, so CoShowBenchSkillAnimation hides
        // that team's wipe and clears its flag.
        if (listForPlay.Count > 0)
        {
            BenchSkillSetup(players, avatarDictinary, isMyTeam, listForPlay, list, remain);
        }

        StartCoroutine(CoShowBenchSkillAnimation(callback, isMyTeam && list.Count > 0, (!isMyTeam && list.Count > 0)));
    }

    /// <summary>
    /// Returns the same wipe that BenchSkillSetup and the coroutines use for that team.
    /// </summary>
    public BenchWipeAnimation GetBenchWipeAnimation(bool isMyTeam)
    {
        BenchWipeAnimation animation = isMyTeam ? _myTeamWipe : _enemyTeamWipe;
        return animation;
    }

    /// <summary>
    /// Sets up unconditionally, unlike the single-team show. The other team is passed false and its
    /// wipe is left untouched by the play coroutine.
    /// </summary>
    public void BenchSkillPlay(List<GamePlayerData> players, Dictionary<long, PlayerAvatarAnimation> avatarDictinary, bool isMyTeam, BaseGameAnimation.OnBaseGameAnimationComplete callback, List<BenchWipeAnimation.BenchSkillParam> listForPlay, List<BenchWipeAnimation.BenchSkillParam> list, int remain)
    {
        BenchSkillSetup(players, avatarDictinary, isMyTeam, listForPlay, list, remain);
        StartCoroutine(CoPlayBenchSkillAnimation(callback, isMyTeam && listForPlay.Count > 0, (!isMyTeam && listForPlay.Count > 0)));
    }

    /// <summary>
    /// The coroutine works on both teams, chosen by the shown flags alone.
    /// </summary>
    public void BenchSkillNameHide(bool isMyTeam, BaseGameAnimation.OnBaseGameAnimationComplete callback)
    {
        StartCoroutine(CoBenchSkillNameHide(callback));
    }

    /// <summary>
    /// Runs the teams one after another, my team first. Each waits until SkillNameHide's callback
    /// clears the flag. Because the flags are now false, a later hide or slide-out skips these
    /// wipes and a later show animates them again.
    /// </summary>
    private IEnumerator CoBenchSkillNameHide(BaseGameAnimation.OnBaseGameAnimationComplete callback)
    {
        // スキル発動名を非表示
        if (_benchSkillMyTeamShown)
        {
            _myTeamWipe.SkillNameHide(
                () =>
                {
                    _benchSkillMyTeamShown = false;
                }, 0.3f);
            while (_benchSkillMyTeamShown) yield return 0;
        }
        if (_benchSkillEnemyShown)
        {
            _enemyTeamWipe.SkillNameHide(
                () =>
                {
                    _benchSkillEnemyShown = false;
                }, 0.3f);
            while (_benchSkillEnemyShown) yield return 0;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Slides out every wipe whose shown flag is set, for both teams.
    /// </summary>
    public void BenchSkillSlideOut(bool isMyTeam, BaseGameAnimation.OnBaseGameAnimationComplete callback)
    {
        StartCoroutine(CoSlideOutBenchSkillAnimation(callback));
    }

    /// <summary>
    /// Both slide-outs start in the same frame. Then each shown wipe is awaited in turn: one frame
    /// first, then until isPlaying is false. Each flag is cleared only after its wait.
    /// </summary>
    private IEnumerator CoSlideOutBenchSkillAnimation(BaseGameAnimation.OnBaseGameAnimationComplete callback)
    {
        // 左右からそれぞれのワイプを退場させる
        if (_benchSkillMyTeamShown)
        {
            _myTeamWipe.SlideOut();
        }
        if (_benchSkillEnemyShown)
        {
            _enemyTeamWipe.SlideOut();
        }

        // 演出完了するまで待つ
        if (_benchSkillMyTeamShown)
        {
            yield return 0;
            while (_myTeamWipe.isPlaying) yield return 0;
            _benchSkillMyTeamShown = false;
        }
        if (_benchSkillEnemyShown)
        {
            yield return 0;
            while (_enemyTeamWipe.isPlaying) yield return 0;
            _benchSkillEnemyShown = false;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Each team is set up only if its listForPlay has entries. The same count decides whether the
    /// team's wipe is shown or hidden, so an empty enemy list hides the enemy wipe.
    /// </summary>
    public void BenchSkillShow(Dictionary<long, PlayerAvatarAnimation> avatarDictinary, BaseGameAnimation.OnBaseGameAnimationComplete callback, List<GamePlayerData> myTeamPlayers, List<BenchWipeAnimation.BenchSkillParam> myteamListForPlay, List<BenchWipeAnimation.BenchSkillParam> myteamList, int myTeamRemain, List<GamePlayerData> enemyPlayers, List<BenchWipeAnimation.BenchSkillParam> enemyListForPlay, List<BenchWipeAnimation.BenchSkillParam> enemyList, int enemyRemain)
    {
        if (myteamListForPlay.Count > 0)
        {
            BenchSkillSetup(myTeamPlayers, avatarDictinary, true, myteamListForPlay, myteamList, myTeamRemain);
        }
        if (enemyListForPlay.Count > 0)
        {
            BenchSkillSetup(enemyPlayers, avatarDictinary, false, enemyListForPlay, enemyList, enemyRemain);
        }

        StartCoroutine(CoShowBenchSkillAnimation(callback, (myteamListForPlay.Count > 0), (enemyListForPlay.Count > 0)));
    }

    /// <summary>
    /// showCount counts Show calls started and showedCount their completion callbacks. A wipe
    /// already shown is neither shown again nor counted. Example: my team already shown and the
    /// enemy not gives showCount 1, and the wait ends when the enemy's Show completes. A team not
    /// playing is hidden at once, and its hide animation is also awaited before the callback.
    /// </summary>
    private IEnumerator CoShowBenchSkillAnimation(BaseGameAnimation.OnBaseGameAnimationComplete callback, bool myTeamPlay, bool enemyTeamPlay)
    {
        int showCount = 0;
        int showedCount = 0;
        if (myTeamPlay)
        {
            if (!_benchSkillMyTeamShown)
            {
                showCount++;
                _myTeamWipe.Show(
                    () =>
                    {
                        showedCount++;
                        _benchSkillMyTeamShown = true;
                    });
            }
        }
        else
        {
            _myTeamWipe.Hide();
            _benchSkillMyTeamShown = false;
        }
        if (enemyTeamPlay)
        {
            if (!_benchSkillEnemyShown)
            {
                showCount++;
                _enemyTeamWipe.Show(
                    () =>
                    {
                        showedCount++;
                        _benchSkillEnemyShown = true;
                    });
            }
        }
        else
        {
            _enemyTeamWipe.Hide();
            _benchSkillEnemyShown = false;
        }

        // 演出完了するまで待つ
        while (showCount > showedCount) yield return 0;

        // 非表示にしたワイプの演出が終わるまで待つ
        if (!myTeamPlay)
        {
            while (_myTeamWipe.isPlaying) yield return 0;
        }
        // Polled only after the show wait, so the hide and show animations overlap.
        if (!enemyTeamPlay)
        {
            while (_enemyTeamWipe.isPlaying) yield return 0;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Same setup rule as the two-team show; only teams with entries in listForPlay play.
    /// </summary>
    public void BenchSkillPlay(Dictionary<long, PlayerAvatarAnimation> avatarDictinary, BaseGameAnimation.OnBaseGameAnimationComplete callback, List<GamePlayerData> myTeamPlayers, List<BenchWipeAnimation.BenchSkillParam> myteamListForPlay, List<BenchWipeAnimation.BenchSkillParam> myteamList, int myTeamRemain, List<GamePlayerData> enemyPlayers, List<BenchWipeAnimation.BenchSkillParam> enemyListForPlay, List<BenchWipeAnimation.BenchSkillParam> enemyList, int enemyRemain)
    {
        if (myteamListForPlay.Count > 0)
        {
            BenchSkillSetup(myTeamPlayers, avatarDictinary, true, myteamListForPlay, myteamList, myTeamRemain);
        }
        if (enemyListForPlay.Count > 0)
        {
            BenchSkillSetup(enemyPlayers, avatarDictinary, false, enemyListForPlay, enemyList, enemyRemain);
        }

        StartCoroutine(CoPlayBenchSkillAnimation(callback, (myteamListForPlay.Count > 0), (enemyListForPlay.Count > 0)));
    }

    /// <summary>
    /// Both wipes start in the same frame and are awaited one after the other, with isPlaying
    /// polled at once and no frame yielded first. The shown flags are left unchanged, so a later
    /// hide or slide-out still acts on these wipes.
    /// </summary>
    private IEnumerator CoPlayBenchSkillAnimation(BaseGameAnimation.OnBaseGameAnimationComplete callback, bool myTeamPlay, bool enemyTeamPlay)
    {
        if (myTeamPlay)
        {
            _myTeamWipe.Play(false);
        }
        if (enemyTeamPlay)
        {
            _enemyTeamWipe.Play(false);
        }

        if (myTeamPlay)
        {
            while (_myTeamWipe.isPlaying) yield return 0;
        }
        if (enemyTeamPlay)
        {
            while (_enemyTeamWipe.isPlaying) yield return 0;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Hides every wipe whose shown flag is set, then invokes the callback.
    /// </summary>
    public void BenchSkillHide(BaseGameAnimation.OnBaseGameAnimationComplete callback)
    {
        StartCoroutine(CoHideBenchSkillAnimation(callback));
    }

    /// <summary>
    /// Both hides start before any wait. Each flag is cleared only after its wipe stops playing,
    /// and polling begins in the same frame, unlike the slide-out.
    /// </summary>
    private IEnumerator CoHideBenchSkillAnimation(BaseGameAnimation.OnBaseGameAnimationComplete callback)
    {
        if (_benchSkillMyTeamShown)
        {
            _myTeamWipe.Hide();
        }
        if (_benchSkillEnemyShown)
        {
            _enemyTeamWipe.Hide();
        }

        if (_benchSkillMyTeamShown)
        {
            while (_myTeamWipe.isPlaying) yield return 0;
            _benchSkillMyTeamShown = false;
        }

        if (_benchSkillEnemyShown)
        {
            while (_enemyTeamWipe.isPlaying) yield return 0;
            _benchSkillEnemyShown = false;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Avatars are set up from players, list and the dictionary before Setup receives listForPlay
    /// and remain.
    /// </summary>
    private void BenchSkillSetup(List<GamePlayerData> players, Dictionary<long, PlayerAvatarAnimation> avatarDictinary, bool isMyTeam, List<BenchWipeAnimation.BenchSkillParam> listForPlay, List<BenchWipeAnimation.BenchSkillParam> list, int remain)
    {
        BenchWipeAnimation animation = isMyTeam ? _myTeamWipe : _enemyTeamWipe;

        animation.SetupPlayerAvatars(players, list, avatarDictinary);
        animation.Setup(listForPlay, remain);
    }
}
