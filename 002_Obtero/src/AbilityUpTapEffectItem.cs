/*
 * On Awake it gives itself a random z rotation of 0 to 359 whole degrees and starts hidden; Play
 * does nothing.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AbilityUpTapEffectItem : Beltelio.Scene.BaseScript
{
	[SerializeField]
	ColorObject _colorObject;
	
	public override void Awake()
	{
		base.Awake();
		
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)UnityEngine.Random.Range(0, 360)));
		gameObject.SetActive(false);
	}
	
	public void Play()
	{

	}
}
