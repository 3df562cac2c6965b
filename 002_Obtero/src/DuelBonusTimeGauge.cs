/*
 * Drives the duel bonus gauge, whose fill is either set at once or tweened. At fever max the
 * common view is swapped for a fever view that shows the remaining bonus time taken from the duel
 * state.
 */
using UnityEngine;
using Holoville.HOTween;

public class DuelBonusTimeGauge : Beltelio.Scene.BaseScript
{
	[SerializeField] private UISlider		_gauge;
	[SerializeField] private UILabel		_remainTime;

	[SerializeField] private GameObject		_commonRoot;
	[SerializeField] private GameObject		_feverMax;
	[SerializeField] private SparkEffect	_spark;

	public delegate void OnComplete();

	private Tweener		_changeTweener;

	public float gaugeValue
	{
		get{ return _gauge.value; }
		set{ _gauge.value = value; }
	}

	public void Setup(float percent)
	{
		gaugeValue = percent;
	}

	public void UpdateGauge(float percent, bool useEffect = false, float time = 0.3f)
	{
		// Tweens on this object are killed first, so a new value never competes with an old one.
		// HOTween finds gaugeValue by its name, so renaming the property breaks the tween.
		HOTween.Kill(this);

		_changeTweener = HOTween.To(this, time, new TweenParms().Prop("gaugeValue", percent));

		if(_spark != null && useEffect)
		{
			_spark.Play();
		}
	}

	public void ChangeTo(float percent)
	{
		gaugeValue = percent;
	}

	public bool IsFeverMax()
	{
		return _feverMax.activeSelf;
	}

	public void ShowFeverMax(OnComplete onComplete = null)
	{
		_commonRoot.SetActive(false);
		_feverMax.SetActive(true);

		UpdateRemainTime();

		if(onComplete != null)
		{
			onComplete();
		}
	}

	public void HideFeverMax(OnComplete onComplete = null)
	{
		_feverMax.SetActive(false);

		// The fill is zeroed directly, not tweened, before the common view returns.
		_gauge.value = 0f;
		_commonRoot.SetActive(true);

		if(onComplete != null)
		{
			onComplete();
		}
	}

	public void UpdateRemainTime()
	{
		var state = DuelLogic.GetState();
		_remainTime.text = state.GetBonusTimeRemainTimeText();
	}

	public override void Format()
	{
		base.Format();

		if(_changeTweener != null)
		{
			_changeTweener.Kill();
			_changeTweener = null;
		}
	}
}
