/*
 * Setup hides and clears a flash particle system, and Play shows it and starts it.
 */
using UnityEngine;

public class MiniGameKnockChanceTimeShowEffect : Beltelio.Scene.BaseScript
{
	[SerializeField]
	ParticleSystem _flash;

	[HideInInspector]
	public bool isPlaying = false;

	public void Setup()
	{
		_flash.gameObject.SetActive(false);
		_flash.Clear();
	}

	public void Play()
	{
		_flash.gameObject.SetActive(true);
		_flash.Play();
	}
}
