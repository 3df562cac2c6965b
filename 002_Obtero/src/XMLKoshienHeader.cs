/*
 * Shows a header label; SetParam sets its text and refreshes it at once.
 */
using UnityEngine;
using Beltelio.Scene;

public class XMLKoshienHeader : BaseScript
{
	[SerializeField] private UILabel _label;

	public void SetParam(string title)
	{
		_label.text = title;
		_label.Update();
	}
}
