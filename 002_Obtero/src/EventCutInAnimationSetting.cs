/*
 * Inspector-set delays, sounds and auto-close flag read by EventCutInAnimationScene. ShowTabToNext
 * toggles the optional tap prompt object and does nothing when none is assigned.
 */
using UnityEngine;

public class EventCutInAnimationSetting : MonoBehaviour
{
	[SerializeField]
	public float animationDelay;
	[SerializeField]
	public AudioClip soundClip;
	[SerializeField]
	public float soundDelay;


	[SerializeField]
	private GameObject _tapToNext;

	[SerializeField]
	public AudioClip tapSoundClip;
	[SerializeField]
	public bool autoClose;
	[SerializeField]
	public float tapToNextDelay = 1.0f;


	public void ShowTabToNext(bool isShow)
	{
		if (_tapToNext != null) {
			_tapToNext.SetActive (isShow);
		}
	}
}
