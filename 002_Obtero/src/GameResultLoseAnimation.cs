/*
 * Lose result. Init hides every sweat animation. Play starts a coroutine that, after one frame,
 * shows and plays each sweat animation in array order.
 */
using UnityEngine;
using System.Collections;
using Obtero.Logic;

public class GameResultLoseAnimation : BaseGameAnimation
{
	[SerializeField]
	private Animation[] _sweatAnimations;

	public override void Init()
	{
		base.Init();
		foreach (Animation ani in _sweatAnimations)
		{
			ani.gameObject.SetActive(false);
		}
	}

	public override void Play(params object[] args)
	{
		base.Play(args);
		StartCoroutine(CoSweatAnimation());
	}

	private IEnumerator CoSweatAnimation()
	{
		yield return null;
		foreach (Animation ani in _sweatAnimations)
		{
			ani.gameObject.SetActive(true);
			ani.Play();
			// Starts are spaced 0.1 s apart: three animations begin at about 0, 0.1 and 0.2 s
			// after that first frame.
			yield return new WaitForSeconds(0.1f);
		}
	}

}
