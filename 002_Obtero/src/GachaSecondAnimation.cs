/*
 * Plays the second gacha stage. The avatar spins, the machine charges and shoots a ball tinted by
 * item grade, and the ball bounces and is caught. Then the girl rings the bell, the scene shakes
 * and a light effect whites out. Calls must come in order: Awake ensures three objects have
 * Animation components, Prepare creates the light effect once and resets all visuals, and Play
 * parents the player, picks ball sprites and starts CoPlayAnimation. isHigh selects a faster,
 * stronger variant throughout. Completion is reported through the stored callback from inside the
 * white-out, not when the coroutine ends.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;

public class GachaSecondAnimation : BaseScript
{
	/// <summary>
	/// Called once, when the white-out has hidden the stage.
	/// </summary>
	public delegate void OnCompleteDelegate();

	#region SerializeField

	[SerializeField]
	private GameObject _container;

	[SerializeField]
	private GirlAvatarAnimation _girl;

	[SerializeField]
	private Animation _garaponAnimation;

	[SerializeField]
	private GameObject _ball;

	[SerializeField]
	private MotionObject _ballMotion;

	[SerializeField]
	private UISprite _ballSprite;

	[SerializeField]
	private GameObject _bg;

	[SerializeField]
	private MotionObject _bgMotion;

	[SerializeField]
	private GameObject _catch;

	[SerializeField]
	private UISprite _catchBall;

	[SerializeField]
	private GameObject _playerContainer;

	[SerializeField]
	private UIWidget _playerDepth;

	[SerializeField]
	private GachaRollAvatar _rollAvatar;

	[SerializeField]
	private GameObject _avatarRotation;

	[SerializeField]
	private ParticleSystem _bounceEffect;

	[SerializeField]
	private ParticleSystem _bounceMiniEffect;

	[SerializeField]
	private ParticleSystem _shootEffect;

	[SerializeField]
	private ParticleSystem _catchEffect;

	[SerializeField]
	private ParticleSystem _catchMinitEffect;

	[SerializeField]
	private Transform _changeLightTarget;

	[SerializeField]
	private MobCrowd _crowd;

	[SerializeField]
	private UISprite _highSpeedBall;

	[SerializeField]
	private UISprite _normalSpeedBall;

	[SerializeField]
	private MotionObject _girlMotion;

	[SerializeField]
	private MotionObject _crowdMotion;

	[SerializeField]
	private MotionObject _catchMotion;

	[SerializeField]
	private GameObject _bellOnomatope;

	[SerializeField]
	private GameObject _timeObject;

	[SerializeField]
	private ChangeItemLightEffect _changeItemLightPrefab;

	#endregion

	#region Attributes

	/// <summary>
	/// A per-instance clone of _changeItemLightPrefab, created by Initialize and used for the light
	/// line and the white-out.
	/// </summary>
	private ChangeItemLightEffect _changeItemLightEffect;

	private bool _isInitialized = false;

	private OnCompleteDelegate _onCompleteCallback;

	#endregion

	#region Method

	/// <summary>
	/// Guarded by _isInitialized, so repeated Prepare calls create the light-effect clone only
	/// once.
	/// </summary>
	private void Initialize()
	{
		if ( this._isInitialized == true ) { return; }

		this._changeItemLightEffect = ObjectUtil.CloneGameObject( this._changeItemLightPrefab );
		this._changeItemLightEffect.transform.parent = this.transform;
		this._changeItemLightEffect.transform.localPosition = Vector3.zero;
		this._changeItemLightEffect.transform.localScale = Vector3.one;
		// Depth 100 places the light effect above the other widgets at lower depths.
		this._changeItemLightEffect.depth = 100;

		this._isInitialized = true;
	}

	public override void Awake()
	{
		// The scene file's avatar rotation, ball and catch each carried a legacy Animation.
		foreach (GameObject animated in new GameObject[] { _avatarRotation, _ball, _catch }) if (animated.GetComponent<Animation>() == null) animated.AddComponent<Animation>();
		base.Awake();
	}

	/// <summary>
	/// Prepare must run before Play, because it is what creates _changeItemLightEffect, which
	/// CoPlayAnimation later positions and triggers.
	/// </summary>
	public void Prepare()
	{
		this.Initialize();

		this._bellOnomatope.SetActive( false );
		this._catchBall.gameObject.SetActive( false );
		this._ball.gameObject.SetActive( false );
		this._changeItemLightEffect.Clear();
		this._catchEffect.Clear();
		this._catchEffect.gameObject.SetActive( false );
		this._catchMinitEffect.Clear();
		this._catchMinitEffect.gameObject.SetActive( false );
		this._bounceEffect.Clear();
		this._bounceEffect.gameObject.SetActive( false );
		this._bounceMiniEffect.Clear();
		this._bounceMiniEffect.gameObject.SetActive( false );
		this._shootEffect.Clear();
		this._shootEffect.gameObject.SetActive( false );
		// The container starts offset and at 0.9 scale, and the bg starts at 0.95 scale.
		// CoPlayAnimation tweens both to zero position and unit scale.
		this._container.transform.localPosition = new Vector3( -20.0f, 80.0f, 0.0f );
		this._container.transform.localScale = Vector3.one * 0.9f;
		this._container.gameObject.SetActive( true );
		this._bg.transform.localScale = Vector3.one * 0.95f;
		this._bg.transform.localPosition = Vector3.zero;
		this._bg.gameObject.SetActive( true );
		this._rollAvatar.gameObject.SetActive( true );
		// The roll avatar is shown here and hidden again once the ball lands.
		this._rollAvatar.isActive = true;
	}

	public void Play(
		PlayerAvatarAnimation player,
		GachaGameItemData gameItemData,
		bool isHigh,
		bool isRight,
		OnCompleteDelegate onCompleteCallback )
	{
		this._onCompleteCallback = onCompleteCallback;

		// The player is reparented into _playerContainer and reset to its local origin, so its
		// placement follows the container's tweens.
		player.transform.parent = this._playerContainer.transform;
		player.transform.localScale = Vector3.one;
		player.transform.localPosition = Vector3.zero;
		// The player's render queue follows _playerDepth, which keeps its draw order in line with
		// that widget.
		player.renderQueueAdjuster.targetWidget = this._playerDepth;

		int grade = gameItemData.GetGameItemData().grade;
		// The sprite names come from the item's grade. For grade 3 these give "gacha_ball_3_blur"
		// for the fast ball and "gacha_ball_3" for the normal and caught balls.
		this._highSpeedBall.spriteName = "gacha_ball_" + grade.ToString() + "_blur";
		this._normalSpeedBall.spriteName = "gacha_ball_" + grade.ToString();
		this._catchBall.spriteName = "gacha_ball_" + grade.ToString();

		// Play returns at once; the sequence continues frame by frame in the coroutine.
		StartCoroutine( this.CoPlayAnimation( isHigh, isRight ) );
	}

	private IEnumerator CoPlayAnimation(
		bool isHigh,
		bool isRight )
	{
		this._crowd.Play();

		string animationName;
		if ( isRight )
		{
			animationName = "GachaRollAvatarRight";
		}
		else
		{
			animationName = "GachaRollAvatarLeft";
		}
		Animation avatarRotationAnimation = this._avatarRotation.GetComponent<Animation>();
		// isRight selects the left or right spin clip. A speed of 2.0 on the high path plays the
		// same clip in half the time.
		avatarRotationAnimation.Play( animationName );
		if ( isHigh )
		{
			avatarRotationAnimation[ animationName ].speed = 2.0f;
		}
		else
		{
			avatarRotationAnimation[ animationName ].speed = 1.0f;
		}

		HOTween.To(
			this._container.transform,
			0.2f,
			new TweenParms()
				.Prop( "localScale", Vector3.one )
				.Prop( "localPosition", Vector3.zero )
				.Ease( EaseType.EaseOutBack ) );
		HOTween.To(
			this._bg.transform,
			0.2f,
			new TweenParms()
				.Prop( "localScale", Vector3.one )
				.Ease( EaseType.EaseOutBack ) );
		// This 0.4 s wait outlasts the 0.2 s zoom-in tweens before the machine starts charging.
		yield return new WaitForSeconds( 0.4f );

		// ガラポンチャージ
		this._garaponAnimation.Play( "GachaCharge" );
		yield return new WaitForSeconds( 0.4f );

		// ガラポン発射
		this._garaponAnimation.Play( "GachaShoot" );
		this._ball.gameObject.SetActive( true );

		Animation ballAnimation = this._ball.GetComponent<Animation>();
		if ( isHigh )
		{
			ballAnimation.Play( "GachaBallShootHigh" );
			SoundManager.Instance.PlaySE( SeId.GachaBallShoot );
			this._shootEffect.gameObject.SetActive( true );
			this._shootEffect.Play();
			// Each frame the loop checks whether the shoot clip has finished, so the bounce starts
			// exactly when it ends.
			while ( ballAnimation.isPlaying )
			{
				yield return new WaitForEndOfFrame();
			}
			// Setup runs before Shake on both motions.
			this._ballMotion.Setup();
			this._bgMotion.Setup();
			this._ballMotion.Shake();
			this._bgMotion.Shake();
			this._bounceEffect.gameObject.SetActive( true );
			this._bounceEffect.Play();
			ballAnimation.Play( "GachaBallBounceHigh" );
			// The high path pans the container to x 573 and the bg to x 110 in 0.2 s, while the
			// normal path makes the same moves in 0.6 s.
			HOTween.To(
				this._container.transform,
				0.2f,
				new TweenParms()
					.Prop( "localPosition", new Vector3( 573.0f, 0.0f, 0.0f ) ) );
			HOTween.To(
				this._bg.transform,
				0.2f,
				new TweenParms()
					.Prop( "localPosition", new Vector3( 110.0f, 0.0f, 0.0f ) ) );
		}
		else
		{
			ballAnimation.Play( "GachaBallShootNormal" );
			SoundManager.Instance.PlaySE( SeId.GachaBallShoot );
			while ( ballAnimation.isPlaying )
			{
				yield return new WaitForEndOfFrame();
			}
			ballAnimation.Play( "GachaBallBounceNormal" );
			this._bounceMiniEffect.gameObject.SetActive( true );
			this._bounceMiniEffect.Play();
			HOTween.To(
				this._container.transform,
				0.6f,
				new TweenParms()
					.Prop( "localPosition", new Vector3( 573.0f, 0.0f, 0.0f ) ) );
			HOTween.To(
				this._bg.transform,
				0.6f,
				new TweenParms()
					.Prop( "localPosition", new Vector3( 110.0f, 0.0f, 0.0f ) ) );
		}

		// 少女呼ぶ
		this._girl.Play( GirlAvatarAnimation.AnimationName.BellWait );

		// This loop waits on the same Animation component, so it lasts until whichever bounce clip
		// was started has ended.
		while ( ballAnimation.isPlaying )
		{
			yield return new WaitForEndOfFrame();
		}

		SoundManager.Instance.StopLoopSE();
		this._girl.Play( GirlAvatarAnimation.AnimationName.BellReady );
		// Hiding the roll avatar and swapping the flying ball for _catchBall make the catch look
		// continuous.
		this._rollAvatar.gameObject.SetActive( false );

		this._ball.gameObject.SetActive( false );
		this._catchBall.gameObject.SetActive( true );
		this._catch.GetComponent<Animation>().Play( "GachaCatch" );
		SoundManager.Instance.PlaySE( SeId.CollectionResult );
		// A high launch gets the full catch burst; otherwise the smaller effect plays.
		if ( isHigh )
		{
			this._catchEffect.gameObject.SetActive( true );
			this._catchEffect.Play();
		}
		else
		{
			this._catchMinitEffect.gameObject.SetActive( true );
			this._catchMinitEffect.Play();
		}
		yield return new WaitForSeconds( 0.5f );

		this._girl.Play( GirlAvatarAnimation.AnimationName.Bell );
		this._bellOnomatope.SetActive( true );
		SoundManager.Instance.PlaySE( SeId.GachaResultChime );
		yield return new WaitForSeconds( 0.5f );

		// 光のエフェクト
		this._changeItemLightEffect.transform.position = this._changeLightTarget.transform.position;
		this._changeItemLightEffect.Line();

		this._girlMotion.Setup();
		this._crowdMotion.Setup();
		this._bgMotion.Setup();
		this._catchMotion.Setup();

		// These shakes loop until ShakeStop is called inside the white-out callback.
		this._girlMotion.ShakeLoop();
		this._crowdMotion.ShakeLoop();
		this._bgMotion.ShakeLoop();
		this._catchMotion.ShakeLoop();

		yield return new WaitForSeconds( 0.5f );

		// The coroutine ends right after this call. Hiding the stage and stopping the shakes
		// happen in the onWhiteOut callback.
		this._changeItemLightEffect.WhiteOut( onWhiteOut:() =>
			{
				this._timeObject.SetActive( true );
				this._container.gameObject.SetActive( false );
				this._girlMotion.ShakeStop();
				this._crowdMotion.ShakeStop();
				this._bgMotion.ShakeStop();
				this._catchMotion.ShakeStop();
				this._bg.gameObject.SetActive( false );
				// Because the callback is set to null after it runs, it fires at most once per
				// Play, and a null callback is skipped.
				if ( this._onCompleteCallback != null )
				{
					this._onCompleteCallback();
					this._onCompleteCallback = null;
				}
			}, null );
	}

	#endregion
}
