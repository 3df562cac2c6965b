/*
 * Drives a stand crowd's Animation from the runner state: UpdateRunner plays the scored clip when
 * a run comes home, plays the move clip while any runner is on base, and stops otherwise. isMyTeam
 * picks the L clip names when true and the R names when false. Every play goes through the CoPlay
 * coroutine, which also records the mode in current.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// スタンドにいる人を管理するクラス
/// </summary>
// The crowd carried the Animation its plays use, as the scene file filled it.
[RequireComponent(typeof(Animation))]
public class GameStandPeople : MonoBehaviour
{
	[SerializeField]
	private bool isMyTeam = true;

	private static string _moveAnimationNameL = "HitPeopleMoveL";

	private static string _scoredAnimationNameL = "HitPeopleScoredL";

	private static string _moveAnimationNameR = "HitPeopleMoveR";

	private static string _scoredAnimationNameR = "HitPeopleScoredR";

	private PlayMode current;

	private string moveAnimationName
	{
		get
		{
			return isMyTeam ? _moveAnimationNameL : _moveAnimationNameR;
		}
	}

	private string scoredAnimationName
	{
		get
		{
			return isMyTeam ? _scoredAnimationNameL : _scoredAnimationNameR;
		}
	}

	public void Stop()
	{
		StartCoroutine(CoPlay(PlayMode.None));
	}

	public void UpdateRunner(bool isHomein, System.Collections.Generic.List<long> runners)
	{
		if (isHomein)
		{
			Play(PlayMode.Scored);
		}
		else
		{
			bool hasRunner = false;
			// Any value above zero counts as a runner, so an empty list or a list of only zeros
			// leads to Stop, while {0, 12, 0} plays Move.
			foreach (long runner in runners)
			{
				if (runner > 0)
				{
					hasRunner = true;
				}
			}
			if (hasRunner)
			{
				Play(PlayMode.Move);
			}
			else
			{
				Stop();
			}
		}
	}

	private void Play(PlayMode mode)
	{
		StartCoroutine(CoPlay(mode));
	}

	private IEnumerator CoPlay(PlayMode mode)
	{
		current = mode;
		switch (mode)
		{
		case PlayMode.None:
			GetComponent<Animation>().Play(moveAnimationName);
			yield return 0;
			GetComponent<Animation>().Stop();
			break;
		case PlayMode.Move:
			GetComponent<Animation>().Play(moveAnimationName);
			break;
		case PlayMode.Scored:
			GetComponent<Animation>().Play(scoredAnimationName);
			break;
		}
	}

    private enum PlayMode
	{
		None,
		Move,
		Scored
	}
}
