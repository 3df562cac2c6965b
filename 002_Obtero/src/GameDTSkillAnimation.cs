/*
 * Plays the team DT skill sequence. Setup takes a pooled avatar the first time and reuses it
 * afterwards, places it in the avatar container, and starts it standing. Play puts every piece
 * back to its start position, hides all effects, settles whether the attribute-match effect shows,
 * and starts the coroutine. The coroutine moves the avatar out and back, slides the background and
 * onomatopoeia up, charges, waits for the light-circle clip, flashes into the skill pose, waits
 * for the onomatopoeia end clip, then slides everything down, hides the effects, releases the bone
 * animation and calls the callback once. Setup must run before Play, because the coroutine uses
 * _player.
 */
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// チームDTを撃った時の演出
/// </summary>
public class GameDTSkillAnimation : BaseGameAnimation
{
	/// <summary>
	/// システム動画終了後に呼ばれるコールバック
	/// </summary>
	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	[SerializeField]
	private MotionObject _onomatope;

	[SerializeField]
	private Animation _onomatopeEnd;

	[SerializeField]
	private GameObject _lineEffect;

	[SerializeField]
	private MotionObject _bg;

	[SerializeField]
	private Animation _lightCircle;

	[SerializeField]
	private Animation _flash;

	[SerializeField]
	private MotionObject _avatarContainer;

	[SerializeField]
	private UIWidget _playerDepth;

	[SerializeField]
	private GameObject _blackShield;

	[SerializeField]
	private ParticleSystem _chargeEffect;

	/// <summary>
	/// スキル属性と得点エリアの属性が一致した時に出すエフェクト
	/// </summary>
	[SerializeField]
	private GameObject _skillAttributeMatchEffect;


	// アニメーションを生成するプレイヤー
	private PlayerAvatarAnimation _player;

	// スキル属性と得点エリアの属性が一致していたら演出を出す
	private bool _showSkillAttributeMatchEffect = false;

	/// <summary>
	/// setter
	/// </summary>
	public bool showSkillAttributeMatchEffect
	{
		// Write-only. Play can still override the value set here.
		set 
		{
			_showSkillAttributeMatchEffect = value;
		}
	}

	/// <summary>
	/// もう一個ないと不自然なのでセットアップも
	/// </summary>
	public void Setup(PlayerAvatarAnimationData playerAvatarData)
	{
		if (_player == null)
		{
			// The pool is asked only once. Later Setups reconfigure the same avatar with new data.
			_player = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}

		_player.SetUp(playerAvatarData, null);
		_player.transform.parent = _avatarContainer.transform;
		_player.transform.localPosition = Vector3.zero;
		_player.transform.localScale = Vector3.one;
		_player.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// Ties the avatar's render ordering to the _playerDepth widget.
		_player.renderQueueAdjuster.targetWidget = _playerDepth;
		// Faces front-left. The negative X scale set in Play then mirrors the avatar horizontally.
		_player.direction = PlayerAvatarAnimation.Direction.FrontLeft;
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);
	}

	/// <summary>
	/// 実行
	/// </summary>
	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		// チュートリアル中はエフェクトを表示させる
		if (MyUserData.Instance.IsInGameTutorial())
		{
			_showSkillAttributeMatchEffect = true;
		}
		// エフェクト表示機能が有効でなければ、演出を出さない
		if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			_showSkillAttributeMatchEffect = false;
		}

		// Start layout: the avatar at (-205, -10), mirrored at 1.6x. The background and
		// onomatopoeia sit at y -780, below the view, ready to slide up.
		_avatarContainer.gameObject.transform.localPosition = new Vector3(-205, -10, 0);
		_avatarContainer.gameObject.transform.localScale = new Vector3(-1.6f, 1.6f, 0);
		_bg.gameObject.transform.localPosition = new Vector3(0, -780, 0);
		_onomatope.gameObject.transform.localPosition = new Vector3(0, -780, 0);
		_onomatope.gameObject.transform.localScale = new Vector3(1,1,1);
		_bg.gameObject.SetActive(false);
		_onomatope.gameObject.SetActive(false);
		_lightCircle.gameObject.SetActive(false);
		_flash.gameObject.SetActive(false);
		_blackShield.SetActive(false);
		_chargeEffect.gameObject.SetActive(false);
		// Clears particles left over from a previous run before the charge effect starts again.
		_chargeEffect.Clear();
		_skillAttributeMatchEffect.SetActive(false);
		_lineEffect.SetActive(false);

		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	private System.Collections.IEnumerator CoPlayAnimation()
	{
		// Waits one frame so the reset above takes effect before anything shows.
		yield return 0;

		_blackShield.SetActive(true);
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityS, 0);

		// The avatar hops up 20 units in 0.1 s, then drops to y -455 in 0.15 s, leaving the scene
		// at the bottom.
		HOTween.To(_avatarContainer.gameObject.transform, 0.1f,
			new TweenParms()
			.Prop("localPosition", new Vector3(-205, 10, 0))
			.Ease(EaseType.EaseOutCubic)
		);

		yield return new WaitForSeconds(0.1f);

		HOTween.To(_avatarContainer.gameObject.transform, 0.15f,
			new TweenParms()
			.Prop("localPosition", new Vector3(-205, -455, 0))
			.Ease(EaseType.EaseInCubic)
		);

		yield return new WaitForSeconds(0.2f);
		_lineEffect.SetActive(true);

		// While below the view, the avatar jumps from x -205 to centre, then rises to y -10 and
		// grows to 1.7x in 0.15 s.
		_avatarContainer.gameObject.transform.localPosition = new Vector3(0, -455, 0);
		HOTween.To(_avatarContainer.gameObject.transform, 0.15f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0, -10, 0))
			.Ease(EaseType.EaseOutExpo)
		);
		HOTween.To(_avatarContainer.gameObject.transform, 0.15f,
			new TweenParms()
			.Prop("localScale", new Vector3(-1.7f, 1.7f, 0))
			.Ease(EaseType.EaseOutExpo)
		);

		_chargeEffect.gameObject.SetActive(true);
		_chargeEffect.Play();

		_bg.gameObject.SetActive(true);
		HOTween.To(_bg.gameObject.transform, 0.15f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0f, 70f, 0f))
			.Ease(EaseType.EaseOutCubic)
		);

		_onomatope.gameObject.SetActive(true);
		HOTween.To(_onomatope.gameObject.transform, 0.15f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0, 270, 0))
			.Ease(EaseType.EaseOutCubic)
		);

		_player.Play(PlayerAvatarAnimation.AnimationName.ActiveSkillCharge);

		yield return new WaitForSeconds(0.2f);

		// While charging, the avatar settles back from 1.7x to 1.6x over 0.4 s.
		HOTween.To(_avatarContainer.gameObject.transform, 0.4f,
			new TweenParms()
			.Prop("localScale", new Vector3(-1.6f, 1.6f, 0f))
			.Ease(EaseType.Linear)
		);


		yield return new WaitForSeconds(0.1f);

		_lightCircle.gameObject.SetActive(true);
		Animation lightCircleAnimation = _lightCircle.GetComponent<Animation>();
		lightCircleAnimation.Play();

		// Polls once a frame until the light-circle clip stops.
		while (lightCircleAnimation.isPlaying)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);

		_flash.gameObject.SetActive(true);
		_flash.Play();
		_player.Play(PlayerAvatarAnimation.AnimationName.ActiveSkill);
		if (_showSkillAttributeMatchEffect)
		{
			_skillAttributeMatchEffect.SetActive(true);
		}

		// A 0.05 s punch to 2x scale and down to y -50. EaseOutBack overshoots slightly before
		// settling.
		HOTween.To(_avatarContainer.gameObject.transform, 0.05f,
			new TweenParms()
			.Prop("localScale", new Vector3(-2f, 2f, 0f))
			.Ease(EaseType.EaseOutBack)
		);
		HOTween.To(_avatarContainer.gameObject.transform, 0.05f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0f, -50, 0f))
			.Ease(EaseType.EaseOutBack)
		);

		_onomatopeEnd.Play();

		Animation onomatopeEndAnimation = _onomatopeEnd.GetComponent<Animation>();
		while (onomatopeEndAnimation.isPlaying)
		{
			yield return null;
		}
		// The onomatopoeia is hidden only after its end clip has finished playing.
		_onomatope.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.6f);

		// A small hop to y 30. Then the avatar and background both slide back down, the avatar to
		// -455 and the background to -780.
		HOTween.To(_avatarContainer.gameObject.transform, 0.06f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0, 30, 0))
			.Ease(EaseType.Linear)
		);

		yield return new WaitForSeconds(0.1f);

		HOTween.To(_avatarContainer.gameObject.transform, 0.2f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0, -455, 0))
			.Ease(EaseType.EaseInCubic)
		);

		HOTween.To(_bg.gameObject.transform, 0.2f,
			new TweenParms()
			.Prop("localPosition", new Vector3(0f, -780f, 0f))
			.Ease(EaseType.EaseInCubic)
		);

		_blackShield.SetActive(false);
		_lineEffect.SetActive(false);
		_flash.gameObject.SetActive(false);
		_chargeEffect.gameObject.SetActive(false);
		_skillAttributeMatchEffect.SetActive(false);
		// Reset, so the next run shows the effect only if the setter or the tutorial turns it on
		// again.
		_showSkillAttributeMatchEffect = false;

		yield return new WaitForSeconds(0.3f);

		_player.ReleaseBoneAnimation();

		if (_callback != null)
		{
			// The callback is copied and cleared before it is invoked. If the callback starts
			// another Play, the new _callback is not wiped afterwards.
			BaseGameAnimation.OnBaseGameAnimationComplete callback = _callback;
			_callback = null;
			callback.Invoke();
		}
	}

}
