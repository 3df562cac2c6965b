/*
 * Shows this object for the given number of seconds, then hides it through a coroutine started on
 * each Play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class LineRadiationObject : Beltelio.Scene.BaseScript {
	public override void Awake ()
	{
		base.Awake ();
	}

	public void Play( float time ) {
		gameObject.SetActive (true);
		StartCoroutine (CoPlay(time));
	}

	private IEnumerator CoPlay( float time ) {
		yield return new WaitForSeconds( time );
		gameObject.SetActive (false);
	}
}
