/*
 * On click, stops any character voice and plays the clip named by _clipName; an empty name does
 * nothing.
 */
using UnityEngine;
using Beltelio;

public class TapSoundCharacterVoice : MonoBehaviour
{
	[SerializeField] string _clipName;
	
	public string clipName
	{
		set { _clipName = value; }
	}

	string _lastPlayCharacterVoice;

	public void OnClick()
	{
		if (!string.IsNullOrEmpty(_clipName))
		{
			SoundManager.Instance.StopCharacterVoice();
			SoundManager.Instance.PlayCharacterVoice(_clipName);
		}
	}
}
