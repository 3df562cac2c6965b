/*
 * Recomputes the drawing depth of the listed crowd avatars at the end of every frame, ordering
 * them by their vertical positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobCrowdTown : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private List<MobCrowdAvatarAnimation> _avatars;

	public override void Start()
	{
		base.Start();
		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		while (true)
		{
			AnimationPlay();
			yield return new WaitForEndOfFrame();
		}
	}

	private void AnimationPlay()
	{
		List<MobCrowdAvatarAnimation> avatars = new List<MobCrowdAvatarAnimation>();
		avatars.AddRange(_avatars);

		// Compares y values truncated to whole numbers, so avatars at 0.4 and 0.9 count as equal.
		// Lower y sorts first.
		avatars.Sort((x, y) =>
		{
			return (int)x.transform.localPosition.y - (int)y.transform.localPosition.y;
		});

		for(int i = 0; i < avatars.Count; i++)
		{
			// Depths step by 20 from 1: the lowest avatar gets 1, the next 21, then 41.
			avatars[i].depth = (i * 20) + 1;
			Debug.Log(i);
		}
	}
}
