using System;
using UnityEngine;

/// <summary>
/// Colours the widget it sits on by a colour name from a table the subclass holds.
/// </summary>
public abstract class ColorSelectorBase : MonoBehaviour
{
	public const string defaultColorName = "btn_default";

	[SerializeField]
	private string _colorName = defaultColorName;

	public string ColorName
	{
		get { return _colorName; }
		set
		{
			_colorName = value;
			ApplyColor();
		}
	}

	public abstract Color GetColor(string colorName);

	public abstract String[] GetColorNames();

	protected virtual void Awake()
	{
		ApplyColor();
	}

	/// <summary>Gives the widget on this object the colour its name stands for.</summary>
	public void ApplyColor()
	{
		var widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = GetColor(_colorName);
		}
	}
}
