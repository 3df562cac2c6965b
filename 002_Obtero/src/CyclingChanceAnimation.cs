/*
 * Plays a timed "chance" effect over an item panel. Awake hides the panel at once, and Setup
 * stores an amount and displays it. Play keeps the callback and starts CoPlayChance, which slides
 * the panel in, plays the omamori animation after half a second, and turns the trail on a frame
 * later. Once the omamori animation stops, it fires the burst and background particles, slides the
 * panel out and calls the callback once. Format drops any callback still pending.
 */
using System.Collections;
using UnityEngine;

public class CyclingChanceAnimation : Beltelio.Scene.BaseScript
{
    public delegate void CompleteDelegate();

    [SerializeField]
	private Animation _ChanceOmamori;

    [SerializeField]
	private ParticleSystem _ChanceTrail;

    [SerializeField]
	private ParticleSystem _ChanceBG;

    [SerializeField]
	private ParticleSystem _ChanceBurst;

    [SerializeField]
	private Animation _ChanceSignal;

    [SerializeField]
	private NumberImage _countNumberImage;

    [SerializeField]
	private SlideInOutObject _itemRoot;

    private int _amount;

    private CompleteDelegate _onComplete;

	public override void Awake ()
	{
        base.Awake();
		_itemRoot.SlideOut(true);
	}

    public void Setup(int amount)
    {
        _amount = amount;
        _countNumberImage.SetNumber(amount);
    }

    public void Play(CompleteDelegate onComplete = null)
	{
		_onComplete = onComplete;
		StartCoroutine(CoPlayChance());
	}

	private IEnumerator CoPlayChance()
	{
		_ChanceOmamori.gameObject.SetActive(false);
		_ChanceTrail.gameObject.SetActive(false);
		_ChanceSignal.Play("CyclingSignalChanceTime");

		_itemRoot.SlideIn(false);

		yield return new WaitForSeconds(0.5f);

		_ChanceOmamori.gameObject.SetActive(true);
		_ChanceOmamori.Play("CyclingChanceOmamoriAnimation");

        // The count shows one less than the stored amount, so Setup(3) displays 2 from here on;
        // nothing restores the original number.
        _countNumberImage.SetNumber(_amount - 1);

		// The trail is enabled one frame after the omamori starts, and its leftover particles are
		// cleared first so old ones don't reappear.
		yield return null;
		_ChanceTrail.Clear();
		_ChanceTrail.gameObject.SetActive(true);

        while (_ChanceOmamori.isPlaying) {
            yield return null;
        }

		_ChanceOmamori.gameObject.SetActive(false);
		_ChanceBurst.Play();
		_ChanceBG.Play();

		_itemRoot.SlideOut(false);

		if (_onComplete != null) {
			_onComplete();
			// Cleared after the call, so one Play triggers the callback at most once.
			_onComplete = null;
		}
	}

	public override void Format()
	{
		base.Format();
		_onComplete = null;
	}
}
