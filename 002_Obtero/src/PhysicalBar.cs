using UnityEngine;

public class PhysicalBar : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private UISlider _physicalSlider;
	[SerializeField]
	private NumberImage _physicalCurrent;
	[SerializeField]
	private NumberImage _physicalMax;

	public override void Awake()
	{
		// A bar nested deep in a scene held its slider and numbers as children, as the scene file built them.
		if (_physicalSlider == null) { _physicalSlider = NGUITools.AddChild<UISlider>(gameObject); _physicalCurrent = NGUITools.AddChild<NumberImage>(gameObject); _physicalMax = NGUITools.AddChild<NumberImage>(gameObject); }
		base.Awake();
	}

	public override void Init()
	{
		_physicalCurrent.SetNumber(0);
		_physicalMax.SetNumber(0);
		_physicalSlider.value = 0.0f;
	}

	public void Set(int currentValue, int maxValue)
	{
		// The number image is rewritten only when the value changes.
		if (_physicalCurrent.number != currentValue)
		{
			_physicalCurrent.SetNumber(currentValue);
		}

		if (_physicalMax.number != maxValue)
		{
			_physicalMax.SetNumber(maxValue);	
		}

		// The fill is the plain ratio, so 30 of 60 gives 0.5.
		float percent = (float)currentValue / maxValue;
		_physicalSlider.value = percent;
	}
}
