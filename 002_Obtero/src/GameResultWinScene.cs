/*
 * Plays the victory result sequence: celebrating avatars in a row of slots, two result texts,
 * fireworks, confetti and light effects, then the close callback. InitWithParam takes the avatars
 * and the close callback from a Param. InitAsync loads a sky prefab for the current weather and
 * lets the base class finish loading only after that. Init fills missing avatars from the pool,
 * hides and clears every effect, and sets the weather soil background. StartScene runs
 * CoStartAnimation, whose timed steps end in EndAnimation and rely on _players, which Init makes
 * non-null.
 */
using Holoville.HOTween;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Service;
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Util;

public class GameResultWinScene : GameAdditionalEffectScene {

    #region Components
	[SerializeField]
	private PlayerAvatarAnimation	_avatarPrefab;

	[SerializeField]
	private List<GameAdditionalEffectMember>	_avatarContainers;

	[SerializeField]
	private MotionObject	_mainContainer;

	[SerializeField]
	private GameObject	_resultText_1;

	[SerializeField]
	private GameObject _resultText_2;

	[SerializeField]
	private ParticleSystem	_kamifubuki;

	[SerializeField]
	private ParticleSystem _fireWorks1;

	[SerializeField]
	private ParticleSystem _fireWorks2;

	[SerializeField]
	private ParticleSystem	_shine;

	[SerializeField]
	private ParticleSystem	_lightBall;

	[SerializeField]
	private ParticleSystem	_lightPole;

	[SerializeField]
	private MotionObject	_light;

    //背景画像
    [SerializeField]
    private AssetBundleSprite _fieldBackgroundSprite;
    private const string fieldBackgroundABNameBase = "background_game_result_animation_{0}";
    private const string fieldBackgroundAtlas = "GameResultAnimationAtlas";
    private const string fieldBackgroundSpriteName = "soil";

	[SerializeField]
    private Transform _skyRoot;
    [SerializeField]
    private GameObject _defaultSky;
    private GameObject _sky;

	#endregion

	#region Members
	private List<PlayerAvatarAnimation>	_players;
	private Param	_param;
	private System.Action	_onCloseAction;
	/// <summary>
	/// Facing per avatar slot, read by container index in CoStartAnimation. It and _animations hold
	/// 18 entries each, so neither may be shorter than _avatarContainers.
	/// </summary>
	private readonly BaseAvatarAnimation.Direction[]	_directions =
	{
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
			BaseAvatarAnimation.Direction.FrontLeft,
			BaseAvatarAnimation.Direction.FrontRight,
			BaseAvatarAnimation.Direction.FrontRight,
			BaseAvatarAnimation.Direction.FrontLeft,
			BaseAvatarAnimation.Direction.FrontRight,
			BaseAvatarAnimation.Direction.FrontRight,
			BaseAvatarAnimation.Direction.FrontLeft,
			BaseAvatarAnimation.Direction.FrontLeft,
	};
	/// <summary>
	/// Celebration animation per avatar slot, indexed the same way as _directions.
	/// </summary>
	private readonly PlayerAvatarAnimation.AnimationName[]	_animations =
	{
			PlayerAvatarAnimation.AnimationName.BanzaiJump,
			PlayerAvatarAnimation.AnimationName.Delight,
			PlayerAvatarAnimation.AnimationName.Delight,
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
			PlayerAvatarAnimation.AnimationName.BanzaiJump,
	};
	#endregion

    #region Event
    public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A parameter of another type, or null, leaves _players null and _onCloseAction unset.
		// Init then draws avatars from the pool, and EndAnimation calls nothing.
		_param = sceneParam as Param;
		if (_param != null)
		{
			_onCloseAction	= _param.onClose;
			_players	= _param.players;
		}
	}

	public override void InitAsync (System.Action onComplete)
	{
		LoadAssetBundleView(onComplete);
	}

    private void LoadAssetBundleView(System.Action onComplete)
    {
        // Weather stays None unless the revived weather feature is enabled. AssetInfo then picks
        // the win background for that weather.
        var currentWeather = WeatherAttribute.None;
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            currentWeather = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
        }

        var assetInfo = AssetInfo.GetGameResultWinBg(currentWeather);
        this.GetContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName)
            .ContinueWith((op) =>
            {
                var skyPrefab = op.Result;
                // A loaded sky replaces the default one under _skyRoot, with its local position
                // and scale reset so the prefab's own offsets don't shift it. A null result keeps
                // the default sky.
                if (skyPrefab != null)
                {
                    _defaultSky.SetActive(false);
                    _sky = skyPrefab.CloneGameObject(_skyRoot);
                    _sky.transform.localPosition = Vector3.zero;
                    _sky.transform.localScale = Vector3.one;

                    // Particle renderers whose shader is missing, unnamed or Unity's internal
                    // error shader get the mobile additive particle shader instead. Materials are
                    // reached through sharedMaterials, so the change edits the material assets
                    // themselves rather than per-renderer copies.
                    var particleSystemRenderers = skyPrefab.GetComponentsInChildren<ParticleSystemRenderer>();
                    foreach (var pr in particleSystemRenderers)
                    {
                        var mats = pr.sharedMaterials;
                        if (mats != null && mats.Length > 0)
                        {
                            foreach (var m in mats)
                            {
                                if (m != null)
                                {
                                    var s = m.shader;
                                    if (s == null || string.IsNullOrEmpty(s.name) || s.name.Equals("Hidden/InternalErrorShader"))
                                    {
                                        Debug.Log("Reassign Particle Renderer's Shader: " + pr.name);
                                        m.shader = Shader.Find("Mobile/Particles/Additive");
                                    }
                                }
                            }
                        }
                    }

                    //UIValueReplaceProcess
                    UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject, true);

                    //MonoBehaviourを含んでいるとエラーになるので
                    ComponentSetupper.FindAndAddComponentInChildren(_sky.gameObject);

                    //ActiveSwitcher
                    ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject, true);
                }
                else
                {
                    _defaultSky.SetActive(true);
                }
                // The base completion runs only inside this callback, after the sky has been
                // chosen, on both the loaded and the null branch. Without this, the scene could
                // report ready before its background exists.
                base.InitAsync(onComplete);
            });
    }

	public override void Init ()
	{
		base.Init ();

		// With no avatars from the param, one pooled avatar is taken per container. The pool is
		// registered on first need with one object and ShortageBehaviour.Add. The IsPooling check
		// inside the loop keeps it from being registered again.
		if (_players == null)
		{
			_players	= new List<PlayerAvatarAnimation>();
			for (int i	= 0; i < _avatarContainers.Count; i++)
			{
				if(!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
				{
					PoolingManager.Instance.AddPoolingObject<PlayerAvatarAnimation>(_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
				}
				PlayerAvatarAnimation	avatar	= PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
				_players.Add(avatar);
			}
		}

		// as the scene file filled: each result text carried its Animation
		foreach (GameObject text in new GameObject[] { _resultText_1, _resultText_2 }) if (text.GetComponent<Animation>() == null) text.AddComponent<Animation>();
		//全部隠す
		_resultText_1.SetActive(false);
		_resultText_2.SetActive(false);
		_light.gameObject.SetActive(false);
		// The light line starts at 0.2 of its width and height, and CoStartAnimation tweens it to
		// full size. Each particle system is also cleared so that particles left from an earlier
		// run don't reappear when it is reactivated.
		_light.gameObject.transform.localScale	= new Vector3 (0.2f, 0.2f, 1.0f);
		_kamifubuki.gameObject.SetActive(false);
		_kamifubuki.Clear();
		_fireWorks1.gameObject.SetActive(false);
		_fireWorks1.Clear();
		_fireWorks2.gameObject.SetActive(false);
		_fireWorks2.Clear();
		_lightBall.gameObject.SetActive(false);
		_lightBall.Clear();
		_lightPole.gameObject.SetActive(false);
		_lightPole.Clear();
		_shine.gameObject.SetActive(false);
		_shine.Clear();

        //背景画像更新
        WeatherAttribute currentWeather = WeatherAttribute.None;
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            currentWeather = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
        }
        // Example: WeatherAttribute.None gives the bundle name
        // background_game_result_animation_none, with the fixed atlas and soil sprite. The weather
        // here comes from the state's selected game, whereas LoadAssetBundleView reads the
        // selected game detail.
        var backgroundName = string.Format(fieldBackgroundABNameBase, currentWeather.ToString().ToLower());
        _fieldBackgroundSprite.UpdateSpriteName(backgroundName, fieldBackgroundAtlas, fieldBackgroundSpriteName);
    }

	public override void StartScene()
	{
		base.StartScene();
		StartCoroutine(CoStartAnimation());
	}

	/// <summary>
	/// After the two-frame wait, the timeline runs like this: text 1 and fireworks 1 at 0.6 s; text
	/// 2, fireworks 2, the light tween and confetti at 0.8 s; shine, light ball and pole at 0.85 s;
	/// the fly-away text at 1.05 s; EndAnimation at 2.05 s.
	/// </summary>
	private System.Collections.IEnumerator CoStartAnimation()
	{
		int		count	= _avatarContainers.Count;
		for (int i = 0; i < count; i++)
		{
			// Players beyond the container count are not shown. Containers beyond the player count
			// keep whatever avatar they already held, and only non-null ones are animated below.
			if (i < _players.Count)
			{
				_avatarContainers[i].playerAvatar	= _players[i];
			}
		}

		for (int i = 0; i < _avatarContainers.Count; i++)
		{
			if (_avatarContainers[i].playerAvatar != null)
			{
				_avatarContainers[i].playerAvatar.direction	= _directions[i];
				_avatarContainers[i].playerAvatar.Play(_animations[i]);
			}
		}

		//コンテナがはいりきるのを待つ
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < _players.Count; i++)
		{
			if (i < _avatarContainers.Count)
			{
				// Each avatar jumps to a random point between 0 and 2 seconds into its animation,
				// so the avatars don't move in step.
				_avatarContainers[i].playerAvatar.GotoTime(UnityEngine.Random.Range(0.0f, 2.0f));
			}
		}

		yield return new WaitForSeconds(0.6f);

		_resultText_1.gameObject.SetActive(true);
		_resultText_1.GetComponent<Animation>().Play("GameResultTextWinAnimation_1");
		_fireWorks1.gameObject.SetActive(true);
		_fireWorks1.Play();

		yield return new WaitForSeconds(0.2f);

		_resultText_2.gameObject.SetActive(true);
		_resultText_2.GetComponent<Animation>().Play("GameResultTextWinAnimation_2");
		_fireWorks2.gameObject.SetActive(true);
		_fireWorks2.Play();

		//光の線だけ出す
		_light.gameObject.SetActive(true);
		var param	= new TweenParms();
		param.Prop("localScale", new Vector3(1.0f, 1.0f , 1.0f));
		param.Ease(EaseType.Linear);
		// Grows the light linearly from the 0.2 scale set in Init to full size over 0.18 s; z
		// stays 1.
		HOTween.To(_light.transform, 0.18f, param);

		//光のエフェクトだしたり
		_kamifubuki.gameObject.SetActive(true);
		_kamifubuki.Play();

		yield return new WaitForSeconds(0.05f);

		//light
		_shine.gameObject.SetActive(true);
		_shine.Play();

		//light ball
		_lightBall.gameObject.SetActive(true);
		_lightBall.Play();

		//light pole（柱）
		_lightPole.gameObject.SetActive(true);
		_lightPole.Play();

		yield return new WaitForSeconds(0.2f);

		//文字を飛ばして
		_resultText_1.GetComponent<Animation>().Play("WinAnimation_1");
		_resultText_2.GetComponent<Animation>().Play("WinAnimation_2");

		// Gives the fly-away animations one second before the close callback runs.
		yield return new WaitForSeconds(1.0f);

		EndAnimation();
	}

	/// <summary>
	/// The callback is cleared after it runs, so a second call, whether from outside or after the
	/// coroutine, does nothing.
	/// </summary>
	public void EndAnimation()
	{
		if (_onCloseAction != null)
		{
			_onCloseAction();
			_onCloseAction	= null;
		}
	}
	#endregion
}
