/*
 * Plays a looping background crowd on the start screen. From Start onward it repeatedly picks one
 * of six walk routines at random, waits for its tween to finish and pauses before the next. Each
 * routine sends one or two mob avatars 2500 units to the left with a walk clip and polls the
 * returned tween once per frame, so only one routine runs at a time.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartMobCrowdAnimationController : Beltelio.Scene.BaseScript
{
#pragma warning disable 649 // value never assigned body
	[SerializeField]
	private StartMobCrowdAvatarController[] _mobs = null;
#pragma warning restore 649

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		this.StartCoroutine(CoPlay());
	}

	//================
	// Coroutine
	//================
	private IEnumerator CoPlay()
	{
		// The loop never exits on its own; it ends only when Unity stops this object's coroutines.
		while(true)
		{
			// The integer overload excludes the upper bound, so the result is 0 to 5, one per
			// case.
			int random = UnityEngine.Random.Range(0, 6);
			switch(random)
			{
				case 0:
					yield return StartCoroutine(CoMob1());
					break;
				case 1:
					yield return StartCoroutine(CoMob2());
					break;
				case 2:
					yield return StartCoroutine(CoMob3());
					break;
				case 3:
					yield return StartCoroutine(CoMob4());
					break;
				case 4:
					yield return StartCoroutine(CoMob5());
					break;
				case 5:
					yield return StartCoroutine(CoMob6());
					break;
			}
			// Same overload, so the pause is either 0 or 1 second.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0, 2));
		}
	}

	private IEnumerator CoMob1()
	{
		this._mobs[0].Move(new Vector3(-2500f, 0, 0), 13f, "TownWalk_01");
		// Both mobs walk with the same duration, so waiting on the second tween covers the first.
		Tweener tweener = this._mobs[1].Move(new Vector3(-2500f, 0, 0), 13f, "TownWalk_01");
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator CoMob2()
	{
		Tweener tweener = this._mobs[2].Move(new Vector3(-2500f, 0, 0), 13.5f, "TownWalk_Oldman_01");
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator CoMob3()
	{
		Tweener tweener = this._mobs[3].Move(new Vector3(-2500f, 0, 0), 13f, "TownWalk_01");
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator CoMob4()
	{
		Tweener tweener = this._mobs[4].Move(new Vector3(-2500f, 0, 0), 16f, "TownWalk_01");
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator CoMob5()
	{
		Tweener tweener = this._mobs[5].Move(new Vector3(-2500f, 0, 0), 15f, "TownWalk_Oldman_01");
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator CoMob6()
	{
		Tweener tweener = this._mobs[6].Move(new Vector3(-2500f, 0, 0), 16f, "TownWalk_01");
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}
}
