/*
 * Plays the goal banner. Play resets the text to hidden, fully transparent and scaled 2.46, then
 * starts CoPlayAnimation. The coroutine fades the text in while shrinking it to scale 1 over 0.3
 * s. It starts the spark effect at 0.2 s, begins the fade-out 0.9 s later and calls the callback
 * once. Format drops a pending callback.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CyclingGoalAnimation : Beltelio.Scene.BaseScript
{
    public delegate void CompleteDelegate();

    [SerializeField]
	private ColorObject _txtColor;

    [SerializeField]
	private ParticleSystem _sparkEffect;

    private CompleteDelegate _onComplete;

    private readonly float _initScale = 2.46f;

	private void InitAnimation()
	{
		transform.localPosition = Vector3.zero;
		_txtColor.gameObject.SetActive(false);
		_txtColor.transform.localScale = new Vector3(_initScale, _initScale, 1);
		_txtColor.alpha = 0;
	}

    public void Play(CompleteDelegate onComplete = null)
	{
		_onComplete = onComplete;
		InitAnimation();
		StartCoroutine(CoPlayAnimation());
	}

	public IEnumerator CoPlayAnimation()
	{
		_txtColor.gameObject.SetActive(true);
		_txtColor.ChangeAlpha(1, 0.3f);
		HOTween.To(_txtColor.transform, 0.3f,
			new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));

		yield return new WaitForSeconds(0.2f);

		_sparkEffect.Clear();
		_sparkEffect.Play();

		yield return new WaitForSeconds(0.9f);

        // The callback fires when the 0.3 s fade-out begins, about 1.1 s after Play, not when the
        // text has fully faded.
        _txtColor.ChangeAlpha(0, 0.3f);

        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    public override void Format()
    {
        base.Format();
        _onComplete = null;
    }
}
