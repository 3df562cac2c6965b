/*
 * Plays an umpire's safe-or-out call as a cut-in. Setup fetches a pooled umpire avatar and parents
 * it on first use, picks the result sprite, and starts with the viewport closed and the effects
 * hidden. Play stores a callback and runs CoPlayAnimation, which opens the viewport and slowly
 * pushes in on the umpire and background. It then snaps to the call pose with a shake and the
 * result text, adds the line effect, cheer and onomatope for only one outcome per side, closes the
 * viewport and calls the callback. MovePosition and MoveScale tween localPosition or localScale by
 * property name through HOTween.
 */
using System.Collections;
using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;
using Holoville.HOTween.Plugins.Core;

public class UmpireJudgeAnimation : SpeedScaleAnimation
{

	[SerializeField] protected GameObject _umpireContainer;
	[SerializeField] protected UIWidget _umpireDepthTarget;
	[SerializeField] protected MobAvatarAnimation _mobAvatarPrefab;
	[SerializeField] protected GameObject _onomatope;
	[SerializeField] private GameObject _dustEffect;
	[SerializeField] protected GameObject _LineEffect;
	[SerializeField] protected GameObject _text;
	[SerializeField] protected UISprite _judgeResult;
	[SerializeField] protected GameObject _bg;
	[SerializeField] private MotionObject _base;
	[SerializeField] private MotionObject _frontBase;
	[SerializeField] private Transform _viewportTop;
	[SerializeField] private Transform _viewportBottom;
	[SerializeField] private Transform _frameTop;
	[SerializeField] private Transform _frameBottom;

	/// <summary>
	/// Setup sets both to 0.1 s before Play reads them.
	/// </summary>
	private float _openTime;
	private float _closeTime;
	private bool _isSafe;
	private bool _isBattingTurn;
	
	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	/// <summary>
	/// Fetched once and kept across runs. The end of a run calls ReleaseBoneAnimation on it rather
	/// than returning it to the pool.
	/// </summary>
	private MobAvatarAnimation _umpireAvatar;

	public void Setup (bool isSafe, bool isBattingTurn)
	{
        if (_umpireAvatar == null)
        {
            // GetMobAvatar takes the avatar from the pool, then IntoContainer parents it and sets
            // its depth target.
            _umpireAvatar = IntoContainer<MobAvatarAnimation>(GetMobAvatar(_mobAvatarPrefab), _umpireContainer, _umpireDepthTarget);   
        }
		
		_isSafe = isSafe;
		_isBattingTurn = isBattingTurn;
		
		_judgeResult.spriteName = _isSafe ? "img_txt_safe" : "img_txt_out";
		_openTime = _closeTime = 0.1f;

		_umpireContainer.SetActive(true);
		// The waiting pose shown during the push-in. It is replaced by the call pose later in the
		// sequence.
		_umpireAvatar.Play(MobAvatarAnimation.AnimationName.PlateUmpireCallFourBallStay);
		_umpireAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;

		_umpireContainer.transform.localPosition = new Vector3 (-15, -165, 0);
		_umpireContainer.transform.localScale = new Vector3(1f, 1f, 1f);
		// The onomatope starts at y -1155 and moves up to y -15 when it is shown.
		_onomatope.transform.localPosition = new Vector3(0f, -1155f, 0f);
		_bg.transform.localScale = new Vector3(1f, 1f, 1f);

		// The viewport starts closed at y 0 and the frames at the origin. CoPlayAnimation opens
		// them to ±165.
		_viewportTop.localPosition    = new Vector3 (_viewportTop.localPosition.x    , 0 , 0);
		_viewportBottom.localPosition = new Vector3 (_viewportBottom.localPosition.x , 0 , 0);
		_frameTop.localPosition       = Vector3.zero;
		_frameBottom.localPosition    = Vector3.zero;
	    
	    _onomatope.SetActive(false);
	    _LineEffect.SetActive(false);
	    _text.SetActive(false);
        _dustEffect.SetActive(false);
	}

	public void Play (BaseGameAnimation.OnBaseGameAnimationComplete callback = null)
	{
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	public IEnumerator CoPlayAnimation()
	{
        
		// Waits one frame before anything moves.
		yield return null;
		
		Vector3 topTarget      = new Vector3 (0 , 165 , 0);
		Vector3 bottomTarget   = new Vector3 (0 , -165 , 0);
		Vector3 viewportTopTarget = new Vector3 (_viewportTop.localPosition.x   , 165 , 0);
		Vector3 viewportBottomTarget = new Vector3 (_viewportBottom.localPosition.x   , -165 , 0);

		_dustEffect.SetActive(true);

		MovePosition(_viewportTop.transform , _openTime , viewportTopTarget , EaseType.EaseInCubic);
		MovePosition(_viewportBottom.transform , _openTime , viewportBottomTarget , EaseType.EaseInCubic);
		MovePosition(_frameTop.transform    , _openTime , topTarget , EaseType.EaseInCubic);
		MovePosition(_frameBottom.transform , _openTime , bottomTarget , EaseType.EaseInCubic);

		// From here the waits add up to 2.65 s: 0.1 + 1.3 + 0.05 + 0.1 + 1 + 0.1.
		yield return new WaitForSeconds(_openTime);

		// Slow push-in: over 0.25 s, the background and umpire grow to 1.05 and the umpire moves
		// from y -165 to -200.
		MoveScale(_bg.transform, 0.25f, new Vector3(1.05f, 1.05f, 1f), EaseType.Linear);
		MoveScale(_umpireContainer.transform, 0.25f, new Vector3(1.05f, 1.05f, 1f), EaseType.Linear);
		MovePosition(_umpireContainer.transform, 0.25f, new Vector3(-15, -200, 0), EaseType.Linear);
		
		yield return new WaitForSeconds( 1.3f );

		_umpireAvatar.Play(_isSafe
								? MobAvatarAnimation.AnimationName.PlateUmpireCallSafe
								: MobAvatarAnimation.AnimationName.PlateUmpireCallOut);
		
		// Quick punch of 0.06 s: the background reaches 1.2 with EaseOutBack, and the umpire
		// doubles in size and moves to y -235.
		MoveScale(_bg.transform, 0.06f, new Vector3(1.2f, 1.2f, 1f), EaseType.EaseOutBack);
		MoveScale(_umpireContainer.transform, 0.06f, new Vector3(2f, 2f, 1f), EaseType.EaseOutCubic);
		MovePosition(_umpireContainer.transform, 0.06f, new Vector3(-15, -235, 0), EaseType.EaseOutCubic);
		
        yield return new WaitForSeconds(0.05f);
        
		// Both base layers start shaking 0.05 s into the 0.06 s punch, so the shake lines up with
		// the call.
		_base.Shake(5f, null, 0.1f);
        _frontBase.Shake(5f, null, 0.1f);
        
		_text.SetActive(true);
		_text.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.1f);

		// 成功の時だけ表示する
		if ((_isBattingTurn && _isSafe) || (!_isBattingTurn && !_isSafe))
		{
			// The condition is true exactly when isSafe equals isBattingTurn. For example, batting
			// and safe shows this, while batting and out skips it.
			_LineEffect.SetActive(true);
			_onomatope.SetActive(true);
			SoundManager.Instance.PlayVoice(VoiceId.GameCheerGreat, 1f);
			MovePosition(_onomatope.transform, 0.1f, new Vector3(0f, -15f, 0f), EaseType.EaseOutCubic);
		}
		
        yield return new WaitForSeconds( 1f );
        
		Vector3 topEndTarget      = Vector3.zero;
		Vector3 bottomEndTarget   = Vector3.zero;
		Vector3 viewportTopEndTarget = new Vector3 (_viewportTop.localPosition.x   , 0 , 0);
		Vector3 viewportBottomEndTarget = new Vector3 (_viewportBottom.localPosition.x   , 0 , 0);
		
		// Closes back to y 0 over _closeTime with EaseOutCubic. The wait below has the same
		// length.
		MovePosition(_viewportTop.transform        , _closeTime , viewportTopEndTarget, EaseType.EaseOutCubic);
		MovePosition(_viewportBottom.transform     , _closeTime , viewportBottomEndTarget, EaseType.EaseOutCubic);
		MovePosition(_frameTop.transform           , _closeTime , topEndTarget , EaseType.EaseOutCubic);
		MovePosition(_frameBottom.transform        , _closeTime , bottomEndTarget, EaseType.EaseOutCubic);

		yield return new WaitForSeconds (_closeTime);
		
        if(_callback != null)
        {
            _callback();
            _callback = null;
        }
        
        // Runs after the callback, once the close has had its full time.
        _umpireAvatar.ReleaseBoneAnimation();
        
	}

	private void MovePosition (Transform target, float duration, Vector3 targetPosition, EaseType easetype)
	{
		HOTween.To (target, duration , new TweenParms ()
			.Prop ("localPosition" , targetPosition)
			.Ease (easetype));
	}

	private void MoveScale (Transform target, float duration, Vector3 targetScale, EaseType easetype)
	{
		HOTween.To (target, duration , new TweenParms ()
			.Prop ("localScale" , targetScale)
			.Ease (easetype));
	}
	
    /// <summary>
    /// Registers a pool of two only if none exists for MobAvatarAnimation, then takes one from it.
    /// </summary>
    protected MobAvatarAnimation GetMobAvatar(MobAvatarAnimation mobAvatarPrefab)
    {
        if (!PoolingManager.Instance.IsPooling<MobAvatarAnimation>())
        {
            PoolingManager.Instance.AddPoolingObject(mobAvatarPrefab, 2, PoolingManager.ShortageBehaviour.Add);
        }
        MobAvatarAnimation mobAvatarAnimation = PoolingManager.Instance.GetPoolingObject<MobAvatarAnimation>();

        return mobAvatarAnimation;
    }
    
    /// <summary>
    /// Casts obj to T, which throws InvalidCastException for any other type. It then parents the
    /// object to the container at zero position and unit scale and points its render queue at
    /// targetDepth.
    /// </summary>
    protected T IntoContainer<T> (object obj, GameObject container, UIWidget targetDepth) where T : BaseAvatarAnimation
    {
        T result = (T)obj;
        result.transform.parent = container.transform;
        result.transform.localPosition = Vector3.zero;
        result.transform.localScale    = Vector3.one;
        result.renderQueueAdjuster.targetWidget = targetDepth;
        return result;
    }

}
