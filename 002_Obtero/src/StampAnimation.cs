/*
 * Plays a stamp effect: a sound, the stamp shrinking from _stampLargeSize to normal scale through
 * a HOTween tween, then an optional shake and spark. Two optional callbacks fire in turn, one when
 * the stamp lands and one when the whole sequence ends, and isPlaying stays true in between.
 * Complete cuts the sequence short, snaps the stamp to normal size and still fires the end
 * callback, which OnComplete clears so it runs only once.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;

using System.Collections;

using UnityEngine;

public class StampAnimation : BaseScript
{
	[SerializeField]
	private Transform _stampTransform;

	[SerializeField]
	private MotionObject _stampMotion;

	[SerializeField]
	private SparkEffect _stampSpark;

	[SerializeField]
	private Vector3 _stampLargeSize = new Vector3(1.7f, 1.7f, 1.0f);

	[SerializeField]
	private float time = 0.15f;

	[SerializeField]
	private EaseType _easeType = EaseType.EaseInSine;

	[SerializeField]
	private SeId _se = SeId.GetDicePopup;

	public bool	isPlaying	{ get; private set; }

	public delegate void CompleteDelegate();
	private CompleteDelegate _onStampComplete	= null;
	private CompleteDelegate _onAnimationComplete	= null;

	private Tweener _tweener = null;

	public override void Awake()
	{
		base.Awake();
		// as the prefab held it: the stamp's own transform, which a result nested too deep for its placeholder lacks
		if (_stampTransform == null) { _stampTransform = new GameObject("_stampTransform").transform; _stampTransform.parent = transform; }
	}

	public void Setup() {
		if (_stampMotion != null) {
			_stampMotion.Setup();
		}
		// The stamp stays hidden until Play shows it at the large size.
		_stampTransform.gameObject.SetActive (false);
	}
	
	[ContextMenu("Play")]
	public void Play()
	{
		Play( null, null );
	}

	public void Play( CompleteDelegate onStampComplete, CompleteDelegate onAnimationComplete)
	{
		_onStampComplete		= onStampComplete;
		_onAnimationComplete	= onAnimationComplete;
		isPlaying	= true;	//	再生中フラグを立てておく
		gameObject.SetActive(true);
		StartCoroutine(CoPlay ());
	}

	private IEnumerator CoPlay()
	{
		Singleton<SoundManager>.Instance.PlaySE( _se );
		_stampTransform.transform.localScale	= _stampLargeSize;
		_stampTransform.gameObject.SetActive(true);

		var tweenParams = new TweenParms()
			.Prop("localScale", Vector3.one)
				.Ease(_easeType);

		HOTween.To( _stampTransform, time, tweenParams);

		// Waits slightly longer than the tween's duration, so the scale is back at 1 when the
		// landing callback runs.
		yield return new WaitForSeconds( time + 0.01f );
		
		
		if( _onStampComplete != null )
		{
			_onStampComplete();
			_onStampComplete	= null;
		}
		
		
		if (_stampMotion != null)
		{
			_stampMotion.Shake(20F);
		}
		if (_stampSpark != null)
		{
			_stampSpark.Play();
		}
		yield return new WaitForSeconds(0.10f);
		
		OnComplete();
	}

	public void Complete()
	{
		// Stopping the coroutine first keeps CoPlay's landing callback and its later OnComplete
		// from firing; a pending landing callback is dropped, not called.
		StopAllCoroutines();
		if (_stampMotion != null)
		{
			_stampMotion.Stop();
		}
		if ( _tweener != null )
		{
			_tweener.Kill();
		}

		gameObject.SetActive(true);
		_stampTransform.localScale	= Vector3.one;

		OnComplete();
	}

	private void OnComplete()
	{
		isPlaying	= false;	//	再生終了フラグを立てておく
		_tweener = null;
		_onStampComplete	= null;
		if( _onAnimationComplete != null )
		{
			_onAnimationComplete();
			_onAnimationComplete	= null;
		}
	}

	public override void Format()	//	このクラスを再利用したい用
	{
		_onStampComplete		= null;
		_onAnimationComplete	= null;
		
		base.Format();
	}
}
