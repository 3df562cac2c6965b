/*
 * Plays the draw-result scene for up to twelve avatars. `InitWithParam` takes the players and the
 * close callback. `InitAsync` loads a weather-dependent sky prefab, repairs broken particle
 * shaders on it, and only then lets the base initialization complete. `Init` prepares twelve
 * containers and pooled fallback avatars, hides the result text and sets the weather's soil
 * sprite. The coroutine then has every bound avatar stand, bow while the draw text appears, finish
 * the bow, stand again, and calls the close callback. Its timed waits add up to 1.0 + 0.3 + 1.0 +
 * 0.4 + 1.5 = 4.2 seconds, plus two end-of-frame waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Beltelio;
using Beltelio.Util;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Service;
using UnityEngine;

public class GameResultDrawScene : GameAdditionalEffectScene
{
    [SerializeField]
    private PlayerAvatarAnimation _avatarPrefab;
    [SerializeField]
    private List<GameAdditionalEffectMember> _avatarContainers;
    [SerializeField]
    private MotionObject _mainContainer;
    [SerializeField]
    private GameObject _resultText;

    [SerializeField]
    private AssetBundleSprite _fieldBackgroundSprite;

    /// <summary>
    /// `{0}` is the lowercased weather enum name. `WeatherAttribute.None` gives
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

    /// <summary>
    /// These come from the scene parameter, or from the pool in `Init` when the parameter supplied
    /// none.
    /// </summary>
    private List<PlayerAvatarAnimation> _players;

    private GameAdditionalEffectScene.Param _param;
    private System.Action _onCloseAction;

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A parameter of another type leaves `_players` null, so `Init` builds the avatar list
        // from the pool.
        _param = sceneParam as GameAdditionalEffectScene.Param;
        if (_param != null)
        {
            _onCloseAction = _param.onClose;
            _players = _param.players;
        }
    }

    /// <summary>
    /// The base `InitAsync` runs only inside the load callback, so `onComplete` waits until the sky
    /// or the default sky is in place.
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

        var assetInfo = AssetInfo.GetGameResultDrawBg(weather);
        this.GetContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName)
            .ContinueWith(op =>
            {
                GameObject skyPrefab = op.Result;
                // A null prefab keeps `_defaultSky` visible through the else branch.
                if (skyPrefab != null)
                {
                    _defaultSky.SetActive(false);
                    _sky = skyPrefab.CloneGameObject(_skyRoot);
                    _sky.transform.localPosition = Vector3.zero;
                    _sky.transform.localScale = Vector3.one;
                    // The prefab's shared particle materials are scanned. The clone uses those
                    // same material assets, so a shader replaced here applies to the clone too.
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
                                    // A shader that is missing, nameless or Unity's error shader
                                    // is swapped for `Mobile/Particles/Additive`, found by name.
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

                // Reached in both branches, so initialization finishes even without a loaded sky.
                base.InitAsync(onComplete);
            });
    }

    public override void Init()
    {
        base.Init();
        // as the scene file filled: the twelve players' containers
        GameAdditionalEffectMember.Fill(_avatarContainers, transform, 12);

        // One pooled avatar is taken per container. The pool is registered with one initial object
        // the first time it is needed.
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

        // The text stays hidden until 0.3 seconds into the bow.
        _resultText.SetActive(false);
        
        var weather = WeatherAttribute.None;
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            weather = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
        }
        // The lowercased weather name picks the soil sprite's asset bundle, while the atlas and
        // sprite names stay fixed.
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
        // Container i gets player i. Containers beyond the player count keep their current avatar,
        // hence the null checks below.
        int count = _avatarContainers.Count;
        for (int i = 0; i < count; ++i)
        {
            if (i < _players.Count)
            {
                _avatarContainers[i].playerAvatar = _players[i];
            }
        }

        // The loops below use a fixed count of twelve, so `_avatarContainers` must hold at least
        // twelve entries or the indexing throws.
        for (int i = 0; i < 12; ++i)
        {
            if (_avatarContainers[i].playerAvatar != null)
            {
                _avatarContainers[i].playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
                _avatarContainers[i].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
            }
        }

        // Two frames pass between `Play` and `GotoTime`, so the time jump applies to the `Stand`
        // animations just started.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // The offsets range from 0 to 1.0 seconds, so the standing avatars do not move in
        // lockstep. Indices below both counts were bound above, so `playerAvatar` here is
        // `_players[i]`.
        for (int i = 0; i < _players.Count; ++i)
        {
            if (i < _avatarContainers.Count)
                _avatarContainers[i].playerAvatar.GotoTime(UnityEngine.Random.Range(0, 1.0f));
        }

        // The avatars stand for one second before bowing.
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < 12; ++i)
        {
            if (_avatarContainers[i].playerAvatar != null)
                _avatarContainers[i].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Bow);
        }

        yield return new WaitForSeconds(0.3f);

        // The draw text appears while the bow is under way and stays up for the rest of the scene.
        _resultText.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        // One second after the text appears, each avatar plays `BowEnd`, and 0.4 seconds later
        // returns to `Stand`.
        for (int i = 0; i < 12; ++i)
            if (_avatarContainers[i].playerAvatar != null)
                _avatarContainers[i].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.BowEnd);


        yield return new WaitForSeconds(0.4f);


        for (int i = 0; i < 12; ++i)
            if (_avatarContainers[i].playerAvatar != null)
                _avatarContainers[i].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);

        // The final pose holds for 1.5 seconds before the close callback fires.
        yield return new WaitForSeconds(1.5f);
        EndAnimation();
    }

    /// <summary>
    /// The action is cleared after its first call, so an earlier call makes the coroutine's own
    /// call do nothing.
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
