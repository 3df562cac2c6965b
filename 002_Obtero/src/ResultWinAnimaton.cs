/*
 * Plays the ResultWinAnimaton clip through the inherited CoPlayAnimation with the caller's
 * callback. Awake hides the background light, and the private BgLight method is the only code here
 * that shows it again.
 */
using UnityEngine;

public class ResultWinAnimaton : ChildEffectGameAnimation
{
	[SerializeField]
	private GameObject _bgLight;

	[SerializeField]
	private MotionObject _ResultWin;

	private OnBaseGameAnimationComplete _callback;

	public override void Awake()
	{
		base.Awake();
		_bgLight.gameObject.SetActive(false);
	}

	private void BgLight()
	{
		_bgLight.gameObject.SetActive(true);
	}

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "ResultWinAnimaton"));
		Debug.Log("Play");
	}
}
