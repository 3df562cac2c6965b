/*
 * Sets one alpha or colour on a group of widgets at once and remembers the last value set. The
 * group is the inspector list or, when that is empty, the widgets that are active under this
 * object at Awake.
 */
using UnityEngine;
using Beltelio.Scene;
using Beltelio;

public class ChangeAlphaParent : BaseScript
{
	[SerializeField] private UIWidget[] targets = new UIWidget[0];
	private float _currentAlphaRate = 1f;
	private Color _currentColor = Color.white;

	public override void Awake()
	{
		base.Awake();
		if (targets == null || targets.Length == 0)
		{
			// Widgets activated after Awake are not added to the group.
			targets = Beltelio.Util.ObjectUtil.GetActiveComponentsInChildren<UIWidget>(this.gameObject);
		}
	}

	public float alphaRate
	{
		get
		{
			return _currentAlphaRate;
		}
		set
		{
			// The stored rate is only the last value set; alpha changed on a widget elsewhere is
			// not read back.
			_currentAlphaRate = value;
			for (int i = 0; i < targets.Length; i++)
			{
				targets[i].alpha = value;
			}
		}
	}

	public Color widgetColor
	{
		get
		{
			return _currentColor;
		}
		set
		{
			_currentColor = value;
			for (int i = 0; i < targets.Length; i++)
			{
				targets[i].color = value;
			}
		}
	}
}
