/*
 * Drives the rare-school rival avatar. On setup it records its gate position and a point 900 units
 * to its left, then starts the dark shadow particle effect. Entering plays the rare-school run
 * with a replaced texture and shuttles twice between the gate and that offscreen point. It then
 * runs at a fixed speed to the avatar slot, clears the texture, idles and restarts the effect.
 * Level changes and Resume restart the effect from empty instead of continuing it, while Pause and
 * HideLevelEffect stop or hide it.
 */
using Obtero.Common;
using Obtero.Models.Data;
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class TeamShowdownRareSchoolPlayerAvatar : TeamShowdownRivalPlayerAvatar
{
	[SerializeField]
	private RenderQueueAdjuster _darkShadowEffect;

	// 画面左端のアウト位置
	private static readonly Vector3 _screenLeftOutPosition = new Vector3(-900f, 0f, 0f);
	// 移動速度
	private const float _speed = 1000f;

	private Vector3 _initPosition;
	private Vector3 _returnPosition;

	/// <summary>
	/// Cached ParticleSystem taken from the same GameObject as _darkShadowEffect, so deactivating
	/// either object hides both; it is filled lazily by the _darkShadow property.
	/// </summary>
	private ParticleSystem __darkShadow;

	[SerializeField]
	private AvatarMaterialReplacer _materialReplacer;

	private ParticleSystem _darkShadow
	{
		get
		{
			if (__darkShadow == null)
			{
				__darkShadow = _darkShadowEffect.GetComponent<ParticleSystem>();
			}
			return __darkShadow;
		}
	}

	// セットアップ
	public override void SetUp(ShowdownOpponentData player, ShowdownNpcOpponentData npcIdPlayer, TeamShowdownAvatarPosition avatarPosition, TeamShowdownController battleController)
	{
		// The NPC data is replaced by null here, so only player data reaches the base setup; the
		// base setup may already start the effect through the PlayLevelEffect override below.
		base.SetUp(player, null, avatarPosition, battleController);

		_initPosition = avatarPosition.gatePoint.localPosition;
		// The offscreen target is the gate shifted by -900 on x in local space, e.g. a gate at
		// (200,0,0) gives (-700,0,0).
		_returnPosition = _initPosition + _screenLeftOutPosition;

		_darkShadowEffect.targetWidget = avatarPosition.avatarDepth;
		_darkShadowEffect.gameObject.SetActive(false);

		// The effect is switched off after its depth target is assigned and then restarted with
		// that target in place.
		PlayParticalEffect();
	}

	public override void Enter(CompleteDelegate onComplete = null)
	{
		gameObject.SetActive(true);

		if (_playerAvatarAnimation == null)
		{
			if (onComplete != null)
				onComplete();
			return;
		}

		// Stops any tween still running on this transform so the scripted moves in CoEnter start
		// without interference.
		HOTween.Kill(_cacheTransform);

		// レアスクールの走りモーションを再生
		PlayRareSchoolRun();

		StartCoroutine(CoEnter(onComplete));
	}

	/// <summary>
	/// Four linear 0.5-second legs, gate to offscreen and back twice, take two seconds before the
	/// real approach; each yield on Move waits for that leg's coroutine to finish.
	/// </summary>
	private IEnumerator CoEnter(CompleteDelegate onComplete)
	{
		// バフ/デバフ表示を非表示
		HideLevelEffect();

		// ゲートから画面端へ移動
		yield return Move(0.5f, _returnPosition, avatarPosition.transform.localScale);
		// 非表示しているゲート位置へ移動
		yield return Move(0.5f, _initPosition, avatarPosition.transform.localScale);
		// ゲートから画面端へ移動
		yield return Move(0.5f, _returnPosition, avatarPosition.transform.localScale);
		// 非表示しているゲート位置へ移動
		yield return Move(0.5f, _initPosition, avatarPosition.transform.localScale);

		// アバター移動アニメーション
		float distance = Vector3.Distance(
			_cacheTransform.localPosition,
			_cacheTransform.parent.InverseTransformPoint(avatarPosition.transform.position)
		);
		// The approach runs at a constant 1000 local units per second, so a 500-unit gap gives a
		// 0.5-second tween; distance is measured in the parent's local space, while the tween
		// targets the world position.
		float duration = distance / _speed;

		if (_playerAvatarAnimation != null)
		{
			_playerAvatarAnimation.direction = (_cacheTransform.position.x > avatarPosition.transform.position.x) ? BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
		}

		Tweener tween = HOTween.To(_cacheTransform, duration, new TweenParms().Prop("position", avatarPosition.transform.position).Prop("localScale", avatarPosition.transform.localScale).Ease(EaseType.Linear));
		// Polled once per frame instead of waiting a fixed time, so the code continues only after
		// HOTween reports the tween complete.
		while (!tween.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		// マテリアル差し替え解除
		if (_playerAvatarAnimation != null)
		{
			// Undoes the texture swap made by PlayRareSchoolRun before the avatar goes idle.
			_playerAvatarAnimation.ClearReplaceMateial();
		}
		Idle(true);

		// バフ/デバフ表示
		PlayParticalEffect();

		if (onComplete != null)
			onComplete();
	}

	/// <summary>
	/// 指定した座標へ移動(見た目上の処理じゃないので特別な処理はしない)
	/// </summary>
	private Coroutine Move(float duration, Vector3 targetPosition, Vector3 targetScale)
	{
		// Returning the Coroutine lets CoEnter yield on it and wait for the whole move to end.
		return StartCoroutine(CoMove(duration, targetPosition, targetScale));
	}

	private IEnumerator CoMove(float duration, Vector3 targetPosition, Vector3 targetScale)
	{
		if (_playerAvatarAnimation != null)
		{
			// Faces FrontRight when the target lies left of the current local x, and FrontLeft
			// otherwise, including when both x values are equal.
			_playerAvatarAnimation.direction = (_cacheTransform.localPosition.x > targetPosition.x) ? BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
		}

		Tweener tween = HOTween.To(_cacheTransform, duration, new TweenParms().Prop("localPosition", targetPosition).Prop("localScale", targetScale).Ease(EaseType.Linear));
		while (!tween.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public override void PlayLevelEffect(int level, bool isLevelUp = true)
	{
		// Level and flag are ignored; any level change simply restarts the shadow effect.
		PlayParticalEffect();
	}

	/// <summary>
	/// エフェクトの再生を行う
	/// </summary>
	public void PlayParticalEffect()
	{
		// The particle object is turned on and restarted, and the effect root is kept active
		// so the particle system stays visible.
		_darkShadow.gameObject.SetActive(true);

		// 円影の作成
		var shadowEmission = _darkShadow.emission;
		// Pause disables emission, so it is switched back on here before the particles restart.
		shadowEmission.enabled = true;
		_darkShadow.Clear();
		_darkShadow.Play();

		_darkShadowEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// バフ/デバフ表示を非表示
	/// </summary>
	public override void HideLevelEffect()
	{
		base.HideLevelEffect();
		// The particle object is also the effect root, so the whole shadow stays hidden until
		// PlayParticalEffect runs again.
		_darkShadow.gameObject.SetActive(false);
	}

	public override void Pause()
	{
		base.Pause();

		_darkShadow.Pause();

		var shadowEmission = _darkShadow.emission;
		// Emission is disabled as well as paused; within this class, only PlayParticalEffect turns
		// it back on.
		shadowEmission.enabled = false;
	}

	public override void Resume()
	{
		base.Resume();

		// Resume restarts the shadow from empty instead of continuing the paused particles.
		PlayParticalEffect();
	}

	public void PlayRareSchoolRun()
	{
		var state = TeamShowdownLogic.GetState();
		// The material name ends with the current event id taken from the showdown state.
		string materialName = "showdown_rare_school_cycle_" + state.eventId.Value;

		if (_playerAvatarAnimation != null)
		{
			// The same name is passed for both texture arguments, and the swap and run are skipped
			// when no animation exists.
			_materialReplacer.UpdateTextureName(_playerAvatarAnimation, materialName, materialName);
			_playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.RareSchoolRun);
		}
	}
}
