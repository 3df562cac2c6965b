/*
 * Mirrors one text onto a label and its shadow; reads come from the main label.
 */
using UnityEngine;

public class DoubleLabel : MonoBehaviour {
	[SerializeField] UILabel _label;
	[SerializeField] UILabel _labelShadow;

	public string text {
		get {
			return _label.text;
		}
		set {
			_label.text = value;
			_labelShadow.text = value;
		}
	}
}
