/*
 * Experience bar built on Meter. Each value change is mirrored into a slider and into a countdown
 * of the experience left to the current max. Each level-up sets the next max to 300.
 */
using UnityEngine;
using System;

public class ExpMeter : Meter {

	[SerializeField]
	private UISlider slider;

	[SerializeField]
	public MotionNumber limitExp;

	public override void Setup(int number, int max) {
		base.Setup(number, max);

		// Maps percent 0..1 onto 0.2..1.0, so the bar never looks empty; e.g. 50 of 100 gives 0.5
		// * 0.8 + 0.2 = 0.6.
		slider.value =  ((percent * 0.8f) + 0.2f);
		limitExp.number =  (max - number);
	}

	public override void AddInSpeed(float n, Action completeCallback = null, Action levelupCallback = null, Action<float> updateCallback = null, float speed = 150f) {
		base.AddInSpeed(n, completeCallback, levelupCallback, updateCallback, speed);
	}

	protected override void OnAddUpdate(float val)
	{
		base.OnAddUpdate(val);

		slider.value = ((percent * 0.8f) + 0.2f);
		limitExp.number = (int)(max - number);

	}

	protected override void OnComplete()
	{
		base.OnComplete();
	}

	protected override void OnOverLimit()
	{
		// 次のレベルの上限値は固定
		nextNum = 300;

		// nextNum is set before the base call because Meter copies it into max there.
		base.OnOverLimit();
		slider.value = percent;
		limitExp.number = (int)(max - number);
	}



}
