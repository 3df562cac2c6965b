/*
 * Wraps a TypingText label: SetText and Clear set it at once, while ChangeText types it out and
 * reports isPlaying until the typing callback fires.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class TutorialTextAnimation : BaseScript
{

	[SerializeField]
	TypingText _label;


	bool _isPlaying;
	public bool isPlaying {get{return _isPlaying;}}

	public void SetText(string st)
	{
		_label.text = st;
	}

	public void Clear()
	{
		_label.text = string.Empty;
	}


	public void ChangeText(string st, float duration)
	{
		// Set before the coroutine starts, so a caller polling isPlaying in the same frame already
		// sees true.
		_isPlaying = true;
		StartCoroutine(CoChangeText(st, duration));
	}

	IEnumerator CoChangeText(string st, float duration)
	{
		bool isComplete = false;
		// Total typing time is the per-character duration times the length. The flag clears at the
		// first end-of-frame check after completion.
		_label.ChangeText(st,st.Length * duration,() => isComplete = true);

		while(!isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_isPlaying = false;
	}



}
