/*
 * Plays the sound effect with the serialized id, 5 by default, on each OnClick call.
 */
using UnityEngine;
using Beltelio;

public class TapSound : MonoBehaviour {

	[SerializeField]private int _playSoundId = 5;

	public void OnClick () {
		Singleton<SoundManager>.Instance.PlaySE (_playSoundId);
	}
}
