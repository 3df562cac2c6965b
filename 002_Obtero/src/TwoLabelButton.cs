/*
 * Shows label text without a line break in a separate one-line label and hides the base label;
 * multi-line text stays on the base label.
 */
using UnityEngine;

#pragma warning disable 1591

public class TwoLabelButton : Button {
	[SerializeField]
	private UILabel _oneLineLabel;

	public override void SetUp(ButtonParams buttonParams) {
		base.SetUp (buttonParams);
		// Without a one-line label, the button keeps only the base Button setup.
		if (_oneLineLabel != null) {
			if (!string.IsNullOrEmpty(buttonParams.labelText)) {
				if (!buttonParams.labelText.Contains("\n")) {
					label.gameObject.SetActive (false);
					_oneLineLabel.text = buttonParams.labelText;
					_oneLineLabel.gameObject.SetActive (true);
				} else {
					_oneLineLabel.gameObject.SetActive (false);
				}
			} else {
				_oneLineLabel.gameObject.SetActive (false);
			}
		}
	}
}
