/*
 * Shows a skill name one character at a time, 0.1 s apart, by cycling four labels and playing each
 * label's Animation; Setup stores the name and hides the labels.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class ChargePointUseSplitTextAnimation : Beltelio.Scene.BaseScript {
	#region Serialize
	[SerializeField] DoubleLabel[] _labels;
	#endregion Serialize

	private string _skillName;

	public void Setup ( string skillName ) {
		_skillName = skillName;

		foreach (var label in _labels) {
			label.gameObject.SetActive (false);
		}
	}

	private IEnumerator _coShow;

	/// <summary>
	/// Returns the started Coroutine so callers can yield on it; a new call stops the previous run.
	/// </summary>
	public Coroutine Show () {
		if (_coShow != null) {
			StopCoroutine (_coShow);
		}
		_coShow = CoShow();

		return StartCoroutine (_coShow);
	}

	private IEnumerator CoShow () {
		for (int i = 0; i < _skillName.Length; i++) {
			Debug.Log (_skillName.Substring (i, 1));

			_labels [i % 4].gameObject.SetActive (true);
			_labels [i % 4].text = _skillName.Substring (i, 1);
			_labels [i % 4].GetComponent<Animation> ().Play ();

			yield return new WaitForSeconds (0.1f);
		}
	}
}
