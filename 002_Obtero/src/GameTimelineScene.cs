/*
 * Runs the game timeline screen for the selected game. InitAsync shows the loading indicator and
 * uses CoLoadAvatars to render face images for both teams' members into one atlas, mapping each
 * playerId to its avatar data; GetAvatar and avatarFaceAtlas expose these afterwards. StartScene
 * blocks input with a clear shield and sets up the header. InitilaizeView then picks the weather
 * background, starts loading the sky prefab, and initializes and starts the timeline root. Only
 * after Startup completes are the shield and loading indicator hidden.
 */
using System;
using Obtero;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using UnityEngine;

public class GameTimelineScene : SceneRoot
{
    [SerializeField]
    private GameHeader _gameHeader;

    [SerializeField]
    private GameTimelineRoot _dtRoot;

    [SerializeField]
    private AssetBundleSprite _fieldBackgroundSprite;
    /// <summary>
    /// Filled with the lowercased weather attribute name, so WeatherAttribute.None gives
    /// background_game_background_new_none.
    /// </summary>
    private const string fieldBackgroundABNameBase = "background_game_background_new_{0}";
    private const string fieldBackgroundAtlas = "GameBackgroundAtlas";
    private const string fieldBackgroundSpriteName = "bg_game";

    [SerializeField]
    private Transform _skyRoot;

    [SerializeField]
    private GameObject _defaultSky;
    private GameObject _sky;

    /// <summary>
    /// Keyed by playerId and rebuilt on each CoLoadAvatars run, where a playerId seen twice keeps
    /// the later team's entry.
    /// </summary>
    private Dictionary<long, PlayerAvatarAnimationData> _avatarDictionary = new Dictionary<long, PlayerAvatarAnimationData>();

    public GameHeader gameHeader
    {
        get
        {
            return _gameHeader;
        }
    }
    public UIAtlas avatarFaceAtlas
    {
        get;
        private set;
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    public bool isAnimete()
    {
        return gameHeader.isTweening();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.OnlyBack;
    }

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    /// <summary>
    /// On the error path the loading indicator is hidden here, because StartScene does nothing when
    /// the detail is missing. On success it stays up until the timeline has started.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
        var detail = GameServiceGenerated.New().GetSelectedGameDetail();
        if (detail == null)
        {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                Localization.instance.Get("game_start_error_detail_not_found_title"),
                Localization.instance.Get("game_start_error_detail_not_found_message"),
                SystemMessageManager.DialogButtonType.Ok,
                () =>
                {
                    Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>(null);
                },
                SeId.Button
            );
            base.InitAsync(onComplete);
            Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
            return;
        }
        StartCoroutine(CoLoadAvatars(false, ()=>
        {
            base.InitAsync(onComplete);
        }));
    }

    public override void StartScene()
    {
        base.StartScene();
        // ゲーム情報を取得
        var detail = GameServiceGenerated.New().GetSelectedGameDetail();
        if (detail != null)
        {
            // ゲームヘッダー
            Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
            // The header setup has to finish before the view is built, and only the innermost
            // callback releases the shield and the loading indicator.
            _gameHeader.Setup(()=>
            {
                InitilaizeView(()=>
                {
                    Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
                    Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
                });
            });
        }
    }

    private void InitilaizeView(Action onComplete)
    {
        // 背景設定
        var attr = WeatherAttribute.None;
        // The weather stays None unless the revive-weather feature is enabled, so otherwise the
        // None background is used.
        if(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
            attr = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
        var bgABName = string.Format(fieldBackgroundABNameBase, attr.ToString().ToLower());
        _fieldBackgroundSprite.UpdateSpriteName(bgABName, fieldBackgroundAtlas, fieldBackgroundSpriteName);

        // The sky load is started but not awaited, so timeline initialization runs alongside it
        // and onComplete can fire before the sky is in place.
        LoadAssetBundleView();

        // 初期化
        _dtRoot.Initialize (()=>
            {
                // 回で行ける所まで処理を進める
                _dtRoot.Startup(()=>
                    {
                        if (onComplete != null) onComplete ();
                    });
            });
    }

	/// <summary>
	/// Loads the main background prefab for the weather. When it loads, the default sky is hidden
	/// and a clone is placed at the origin of _skyRoot with unit scale; when the result is null,
	/// the default sky is shown instead.
	/// </summary>
	private void LoadAssetBundleView()
	{
		// 背景設定
		var attr = WeatherAttribute.None;
		if(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
			attr = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
		AssetInfo info = AssetInfo.GetGameMainBg (attr);
		this.GetContext ().BeginLoad<GameObject> (info.AssetBundleName, info.AssetName).ContinueWith (op => {
			GameObject skyPrefab = op.Result;
			if(skyPrefab != null) {
				_defaultSky.SetActive(false);
				_sky = ObjectUtil.CloneGameObject(skyPrefab, _skyRoot);
				_sky.transform.localPosition = Vector3.zero;
				_sky.transform.localScale = Vector3.one;

                //get component in child
                ParticleSystemRenderer[] rendererChilds = skyPrefab.GetComponentsInChildren<ParticleSystemRenderer>();
                foreach (var child in rendererChilds) {
                    var mats = child.sharedMaterials;
                    if (mats == null || mats.Length <= 0) continue;

                    foreach (var mat in mats) {
                        if (mat != null) {
                            var shader = mat.shader;
                            // A null, unnamed or Unity error shader is replaced with the mobile
                            // additive particle shader, so particles from the bundle can still
                            // render.
                            if (shader == null || string.IsNullOrEmpty(shader.name) || shader.name.Equals("Hidden/InternalErrorShader")) {
                                Debug.Log("Reassign Particle Renderer's Shader: " + child.name);
                                mat.shader = Shader.Find("Mobile/Particles/Additive");
                            }
                        }
                    }
                }

                // These setup passes run on the clone's children, after the clone has been placed.
                UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
                ComponentSetupper.FindAndAddComponentInChildren(_sky.gameObject);
                ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
            } else {
                _defaultSky.SetActive(true);
            }
        });
    }

    public PlayerAvatarAnimationData GetAvatar(long id)
    {
        // Unknown ids, including any requested before the avatars load, return null.
        if (_avatarDictionary.ContainsKey(id))
        {
            return _avatarDictionary[id];
        }
        return null;
    }

    /// <summary>
    /// Yields a frame before building the lists. The opponent is the inning type opposite the
    /// identity, and a null team list is skipped.
    /// </summary>
    private IEnumerator CoLoadAvatars(bool waitLoadComplete, Action onComplete)
    {
        var detail = GameServiceGenerated.New().GetSelectedGameDetail();
        yield return 0;
        _avatarDictionary.Clear();
        
        List<PlayerAvatarAnimationData> allPlayer = new List<PlayerAvatarAnimationData>();
        
        // 選手リストをAssetsImageLoaderに新規で追加する
        
        var myTeam = detail.GetMember(detail.identityGameInningType); // 味方
        
        var enemyTeam = detail.GetMember (detail.identityGameInningType .Reverse()); // 相手
        
        if (myTeam != null)
        {
            foreach (var item in myTeam)
            {
                var avatar = item.playerAvatarAnimationData;
                allPlayer.Add(avatar);
                _avatarDictionary[item.playerId] = avatar;
            }
        }
        
        if (enemyTeam != null)
        {
            foreach (var item in enemyTeam)
            {
                var avatar = item.playerAvatarAnimationData;
                allPlayer.Add(avatar);
                _avatarDictionary[item.playerId] = avatar;
            }
        }
        
        // avatarFaceAtlas stays null until the render callback, which then completes the scene's
        // init.
        avatarFaceAtlas = null;
        Debug.Log ("■["+Time.time+"]StartupRenderAvatarFaces");
       
        Singleton<RenderManager>.Instance.RenderAvatarFaces (
            (UIAtlas atlas) => 
        {
            Debug.Log ("■["+Time.time+"]CompleteRenderAvatarFaces");
            avatarFaceAtlas        = atlas;
            if (onComplete != null) onComplete ();
        },
        allPlayer);
    }
}
