/*
 * Plays the champion celebration. `InitWithParam` takes the players and the close callback.
 * `InitAsync` loads a weather-dependent sky prefab and only then lets the base initialization
 * complete. `Init` fills in pooled avatars when none were passed, and hides the text, light and
 * particle effects. It also puts every avatar container at its start position and sets the
 * weather's soil sprite. `StartScene` starts a coroutine that binds avatars to containers and has
 * container 0 cheer while the others run in. It then randomizes their animation times, switches
 * them to celebration poses, reveals the result text with light and particles, and finally calls
 * the close callback. From start to `EndAnimation`, the timed waits add up to 0.8 + 0.3 + 1.0 +
 * 0.1 + 0.05 + 1.5 = 3.75 seconds, plus four end-of-frame waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Util;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Service;
using UnityEngine;

public class GameResultChampionScene : GameAdditionalEffectScene
{
    [SerializeField]
    private PlayerAvatarAnimation _avatarPrefab;
    /// <summary>
    /// Index 0 is the avatar that stays in place and cheers first. Indices 1 and up run in from
    /// their start positions.
    /// </summary>
    [SerializeField]
    private List<GameAdditionalEffectMember> _avatarContainers;
    /// <summary>
    /// This list is read in parallel with `_avatarContainers`. `Init` writes a start position for
    /// every container index, so it needs at least as many entries as there are containers.
    /// </summary>
    [SerializeField]
    private List<MotionObject> _avatarContainerPosition;
    [SerializeField]
    private MotionObject _mainContainer;

    [SerializeField]
    private MotionObject _resultText;

    /// <summary>
    /// These come from the scene parameter, or from the pool in `Init` when the parameter supplied
    /// none.
    /// </summary>
    private List<PlayerAvatarAnimation> _players;

    [SerializeField]
    private ParticleSystem _kamifubuki;
    [SerializeField]
    private ParticleSystem _shine;
    [SerializeField]
    private ParticleSystem _lightBall;
    [SerializeField]
    private ParticleSystem _lightPole;
    [SerializeField]
    private MotionObject _light;

    [SerializeField]
    private ParticleSystem _shineText;


    /// <summary>
    /// Read by container index `i` in `Init`. With 18 entries, more than 18 containers would make
    /// that loop throw.
    /// </summary>
    private readonly Vector3[] _startPositions = new Vector3[]
    {
        new Vector3(-0.45f, -262.0f, 0.0f),
        new Vector3(-556, -200, -5),
        new Vector3( 568, -130,  5),
        new Vector3(-625, -288, -20),
        new Vector3( 630, -300, -25),
        new Vector3(-660, -350, -40),
        new Vector3( 500, -250, -15),
        new Vector3(-630, -210, -10),
        new Vector3( 658, -348, -35),
        new Vector3(-626, -439, -45),
        new Vector3( 630, -458, -50),
        new Vector3(-624, -505, -55),
        new Vector3(-676, -100,   5),
        new Vector3( 668, -178,   5),
        new Vector3(-636, -142,   5),
        new Vector3( 508,  -85,   5),
        new Vector3( 663, -520, -60),
        new Vector3( 690, -110,   5)
    };

    /// <summary>
    /// Read as `_positions[i - 1]`, so entry k is the run-in target for container k + 1. Container
    /// 1, for example, tweens from (-556, -200, -5) to (-56, -200, -5), keeping its y and z.
    /// </summary>
    private readonly Vector3[] _positions = new Vector3[]
    {
        new Vector3(-56, -200, -5),
        new Vector3( 68, -130,  5),
        new Vector3(-125, -288, -20),
        new Vector3( 130, -300, -25),
        new Vector3(-160, -350, -40),
        new Vector3( 200, -225, -15),
        new Vector3(-230, -210, -10),
        new Vector3( 258, -348, -35),
        new Vector3(-226, -439, -45),
        new Vector3( 130, -458, -50),
        new Vector3(-124, -505, -55),
        new Vector3(-276, -100,   5),
        new Vector3( 268, -178,   5),
        new Vector3(-136, -142,   5),
        new Vector3(   8,  -85,   5),
        new Vector3( 263, -520, -60),
        new Vector3( 190, -110,   5),
    };

    /// <summary>
    /// Read as `_directions[i - 1]` for containers 1 and up. Its 17 entries cover containers 1
    /// through 17.
    /// </summary>
    private readonly BaseAvatarAnimation.Direction[] _directions = new []
    {
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontRight,
        BaseAvatarAnimation.Direction.FrontLeft,
        BaseAvatarAnimation.Direction.FrontLeft
    };

    /// <summary>
    /// Read as `_animations[i]` with the container index itself, not `i - 1`. Container 5, for
    /// instance, plays entry 5, `GutsPoseWin`.
    /// </summary>
    private readonly PlayerAvatarAnimation.AnimationName[] _animations = new []
    {
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.GutsPoseWin,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.GutsPoseWin,
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.Delight,
        PlayerAvatarAnimation.AnimationName.BanzaiJump,
        PlayerAvatarAnimation.AnimationName.BanzaiJump
    };

    [SerializeField]
    private AssetBundleSprite _fieldBackgroundSprite;

    /// <summary>
    /// `{0}` is filled with the lowercased weather enum name. `WeatherAttribute.None` gives
    /// "background_game_result_animation_none".
    /// </summary>
    private const string fieldBackgroundABNameBase = "background_game_result_animation_{0}";
    private const string fieldBackgroundAtlas = "GameResultAnimationAtlas";
    private const string fieldBackgroundSpriteName = "soil";

    [SerializeField]
    private Transform _skyRoot;

    [SerializeField]
    private GameObject _defaultSky;

    private GameObject _sky;

    private GameAdditionalEffectScene.Param _param;
    private System.Action _onCloseAction;

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A parameter of another type leaves `_players` null, which makes `Init` build the avatar
        // list from the pool instead.
        _param = sceneParam as GameAdditionalEffectScene.Param;
        if (_param != null)
        {
            _onCloseAction = _param.onClose;
            _players = _param.players;
        }
    }

    /// <summary>
    /// The base `InitAsync` is not called here. It runs inside the load callback, so `onComplete`
    /// fires only after the sky has been placed or the default sky shown.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        LoadAssetBundleView(onComplete);
    }

    private void LoadAssetBundleView(Action onComplete)
    {
        var weather = WeatherAttribute.None;
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            weather = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
        }

        var assetInfo = AssetInfo.GetGameResultWinBg(weather);
        this.GetContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName)
            .ContinueWith(op =>
            {
                GameObject skyPrefab = op.Result;
                // A null prefab (a failed or empty load) falls through to the else branch and
                // keeps `_defaultSky` visible.
                if (skyPrefab != null)
                {
                    _defaultSky.SetActive(false);
                    _sky = skyPrefab.CloneGameObject(_skyRoot);
                    _sky.transform.localPosition = Vector3.zero;
                    _sky.transform.localScale = Vector3.one;
                    // The scan walks the prefab rather than the clone. The clone's renderers point
                    // at the same shared material assets, so a shader reassigned here also applies
                    // to the clone.
                    var renderers = skyPrefab.GetComponentsInChildren<ParticleSystemRenderer>();
                    foreach (var renderer in renderers)
                    {
                        var materials = renderer.sharedMaterials;
                        if (materials != null && materials.Length > 0)
                        {
                            foreach (var mat in materials)
                            {
                                if (mat != null)
                                {
                                    var shader = mat.shader;
                                    // A material whose shader is missing, nameless or Unity's
                                    // error shader is switched to `Mobile/Particles/Additive`,
                                    // looked up by name.
                                    if (shader == null || string.IsNullOrEmpty(shader.name) || shader.name.Equals("Hidden/InternalErrorShader"))
                                    {
                                        Debug.Log("Reassign Particle Renderer's Shader: " + renderer.name);
                                        mat.shader = Shader.Find("Mobile/Particles/Additive");
                                    }
                                }
                            }
                        }
                    }
                    UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
                    ComponentSetupper.FindAndAddComponentInChildren(_sky.gameObject);
                    ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
                }
                else
                {
                    _defaultSky.SetActive(true);
                }

                // Called in both branches, so scene initialization completes even when the sky
                // could not be loaded.
                base.InitAsync(onComplete);
            });
    }

    public override void Init()
    {
        base.Init();
    
        // The fallback creates one pooled avatar per container. The pool for the avatar type is
        // registered lazily, with one initial object, only when it does not exist yet.
        if (_players == null)
        {
            _players = new List<PlayerAvatarAnimation>();
            for (int i = 0; i < _avatarContainers.Count; ++i)
            {
                if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
                {
                    PoolingManager.Instance.AddPoolingObject(_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
                }

                PlayerAvatarAnimation avatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
                _players.Add(avatar);
            }
        }

        // The text starts hidden at 3x scale. The coroutine later tweens it to 1x so it drops into
        // place.
        _resultText.gameObject.transform.localScale = new Vector3(3, 3, 1);
        _resultText.gameObject.SetActive(false);

        // Every container is moved to its start position before the scene starts, so the run-in
        // tween always begins from the same spot.
        for (int i = 0; i < _avatarContainers.Count; ++i)
        {
            _avatarContainerPosition[i].gameObject.transform.localPosition = _startPositions[i];
        }
        _light.gameObject.SetActive(false);
        // The light starts at 0.2 scale and is tweened to full size during the reveal.
        _light.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        _shineText.gameObject.SetActive(false);
        // `Clear` removes particles left over from an earlier play, so each effect starts empty
        // when it is played again.
        _shineText.Clear();
        _kamifubuki.gameObject.SetActive(false);
        _kamifubuki.Clear();
        _lightBall.gameObject.SetActive(false);
        _lightBall.Clear();
        _lightPole.gameObject.SetActive(false);
        _lightPole.Clear();
        _shine.gameObject.SetActive(false);
        _shine.Clear();
        
        var weather = WeatherAttribute.None;
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            // Here the weather comes from the state's `selectedGame`, while the sky load reads it
            // from `GetSelectedGameDetail()`.
            weather = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
        }
        // The lowercased weather name picks the asset bundle for the soil sprite, while the atlas
        // and sprite names stay fixed.
        var abName = string.Format(fieldBackgroundABNameBase, weather.ToString().ToLower());
        _fieldBackgroundSprite.UpdateSpriteName(abName, fieldBackgroundAtlas, fieldBackgroundSpriteName);
    }

    public override void StartScene()
    {
        base.StartScene();

        StartCoroutine(CoStartAnimation());
    }

    private System.Collections.IEnumerator CoStartAnimation()
    {
        // Container i gets player i. Containers beyond the player count keep their current
        // `playerAvatar`, which is why the later loops check for null.
        int count = _avatarContainers.Count;
        for (int i = 0; i < count; ++i)
        {
            if (i < _players.Count)
            {
                _avatarContainers[i].playerAvatar = _players[i];
            }
        }

        // This indexes container 0 directly, so the list must hold at least one container.
        if (_avatarContainers[0].playerAvatar != null)
        {
            _avatarContainers[0].playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
            _avatarContainers[0].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Delight);
        }

        // Container 0 cheers alone for 0.8 seconds before the others start running.
        yield return new WaitForSeconds(0.8f);

        for (int i = 1; i < _avatarContainers.Count; ++i)
        {
            if (_avatarContainers[i].playerAvatar != null)
            {
                _avatarContainers[i].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.DelightRun);
                _avatarContainers[i].playerAvatar.direction = _directions[i - 1];

                // Each runner moves linearly from its start position to `_positions[i - 1]` in 0.3
                // seconds, while playing `DelightRun`.
                HOTween.To(_avatarContainerPosition[i].transform, 0.3f, new TweenParms().Prop("localPosition", _positions[i - 1]).Ease(EaseType.Linear));

            }
        }
        
        // Two frames pass between `Play` and `GotoTime`, so the time jump applies to the
        // animations just started.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Each avatar jumps to a random point between 0 and 0.5 seconds, so identical animations
        // do not move in lockstep. Indices below both counts were bound above, so `playerAvatar`
        // here is `_players[i]`.
        for (int i = 0; i < _players.Count; ++i)
        {
            if (i < _avatarContainers.Count)
            {
                _avatarContainers[i].playerAvatar.GotoTime(UnityEngine.Random.Range(0, 0.5f));
            }
        }

        // This 0.3 second wait matches the run-in tween's duration, so the runners have arrived
        // before they switch to their poses.
        yield return new WaitForSeconds(0.3f);

        for (int i = 1; i < _avatarContainers.Count; ++i)
        {
            if (_avatarContainers[i].playerAvatar != null)
            {
                _avatarContainers[i].playerAvatar.direction = _directions[i - 1];
                // The direction is set again before the pose animation starts. Container 5, for
                // example, faces `_directions[4]` (`FrontRight`) and plays `GutsPoseWin`.
                _avatarContainers[i].playerAvatar.Play(_animations[i]);
            }
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // The celebration poses get a second random offset of 0 to 0.5 seconds, after the same
        // two-frame wait.
        for (int i = 0; i < _players.Count; ++i)
        {
            if (i < _avatarContainers.Count)
            {
                _avatarContainers[i].playerAvatar.GotoTime(UnityEngine.Random.Range(0, 0.5f));
            }
        }

        // The poses play for one second before the result appears.
        yield return new WaitForSeconds(1.0f);

        {
            // The text scales from 3 to 1 in 0.1 seconds with an `EaseOutBack` overshoot. The
            // light grows from 0.2 to 1 in 0.18 seconds but stays inactive until it is switched on
            // 0.1 seconds later.
            _resultText.gameObject.SetActive(true);
            HOTween.To(_resultText.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBack));
            HOTween.To(_light.transform, 0.18f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.Linear));
        }

        yield return new WaitForSeconds(0.1f);
        // The shake starts once the text's 0.1 second scale-in has finished.
        _resultText.Shake(20);
        _light.gameObject.SetActive(true);
        _kamifubuki.gameObject.SetActive(true);
        _kamifubuki.Play();
        _shineText.gameObject.SetActive(true);
        _shineText.Play();

        // The second group of particles starts 0.05 seconds after the confetti and text shine.
        yield return new WaitForSeconds(0.05f);
        _shine.gameObject.SetActive(true);
        _shine.Play();
        _lightBall.gameObject.SetActive(true);
        _lightBall.Play();
        _lightPole.gameObject.SetActive(true);
        _lightPole.Play();

        // The effects play for 1.5 seconds before the close callback fires.
        yield return new WaitForSeconds(1.5f);
        EndAnimation();
    }

    /// <summary>
    /// Clearing the action makes this run the callback at most once. If it is called before the
    /// coroutine ends, the coroutine's own call then does nothing.
    /// </summary>
    public void EndAnimation()
    {
        if (_onCloseAction != null)
        {
            _onCloseAction();
            _onCloseAction = null;
        }
    }
}
