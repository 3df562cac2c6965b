/*
 * Frame animation for the boss cut-in, driven in the order Setup, Show, Open, Close. Show sweeps
 * in a middle bar. Open swaps the bar for top and bottom halves that split 150 units up and down.
 * Close brings the halves back to the centre.
 */
using Holoville.HOTween;
using UnityEngine;

public class CorpsBossCutinFrame : MonoBehaviour
{
	[SerializeField]
	private Transform _frameMiddle;

	[SerializeField]
	private Transform _frameTop;

	[SerializeField]
	private Transform _frameBottom;

	public void Setup()
	{
		_frameTop.gameObject.SetActive(false);
		_frameMiddle.gameObject.SetActive(false);
		_frameBottom.gameObject.SetActive(false);
	}

	public void Show()
	{
		_frameMiddle.gameObject.SetActive(true);

		// The bar starts flat (y scale 0) and 300 units to the right, then tweens to scale (2,2)
		// at the origin in 0.2 s.
		_frameMiddle.localScale = new Vector3(2f,0f,1f);
		_frameMiddle.localPosition = new Vector3(300f,0,0);
		HOTween.To(_frameMiddle, 0.2f, new TweenParms().Prop("localScale",new Vector3(2f,2f,1f)).Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
	}

	public void Open(float duration, EaseType easetype)
	{
		_frameMiddle.gameObject.SetActive(false);

		_frameTop.gameObject.SetActive(true);
		_frameBottom.gameObject.SetActive(true);

		_frameTop.localPosition = new Vector3(0,0,0);
		_frameBottom.localPosition = new Vector3(0,0,0);

		HOTween.To(_frameTop, duration, new TweenParms().Prop("localPosition",new Vector3(0,150f,0)).Ease(easetype));
		HOTween.To(_frameBottom, duration, new TweenParms().Prop("localPosition",new Vector3(0,-150f,0)).Ease(easetype));
	}

	public void Close(float duration, EaseType easetype)
	{
		// Close only moves the halves back and leaves them active; hiding is left to the caller
		// deactivating the object.
		HOTween.To(_frameTop, duration, new TweenParms().Prop("localPosition",Vector3.zero).Ease(easetype));
		HOTween.To(_frameBottom, duration, new TweenParms().Prop("localPosition",Vector3.zero).Ease(easetype));
	}
}
