/*
 * Thin wrapper over the gauge bar: shows it, plays it, stops it, returns the percent it reached,
 * and animates it to a given percent.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Service;
using Holoville.HOTween;

public class AbilityTimingGauge : BaseScript
{
	public delegate void OnTutorialCompleteDelegate();
	
	[SerializeField] AbilityTimingGaugeBar _gauge;

	OnTutorialCompleteDelegate _callback;
	
	public void Show(bool isBand)
	{
        // The bar is deactivated and then reactivated before Show, so each Show restarts it from
        // inactive.
        ObjectHide();

		_gauge.gameObject.SetActive(true);
        _gauge.Show(isBand);
	}

    public void Hide()
    {
		_gauge.Hide();
    }

	public void Play(bool isTutorial, OnTutorialCompleteDelegate callback = null)
	{
		_gauge.Play(isTutorial, callback);
	}

	/// <summary>
	/// The percent is read after Stop, so it is the value where the bar halted.
	/// </summary>
	public float Stop()
	{
		_gauge.Stop();
		
		return _gauge.percent;
	}

	private void ObjectHide()
	{
		_gauge.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns the started coroutine so callers can yield until the adjustment finishes.
	/// </summary>
	public Coroutine Adjust(float percent)
	{
		return StartCoroutine (_gauge.CoAdjust (percent));
	}
}
