/*
 * Win result. Play runs two coroutines side by side. One loops forever over the text animations,
 * starting each one's matching light 0.01 s after it, with 0.05 s to the next text and a 2 s pause
 * between rounds. The other switches the background lights on one every 0.1 s.
 */
using UnityEngine;
using System.Collections;
using Obtero.Logic;

public class GameResultWinAnimation : BaseGameAnimation {
	[SerializeField]
	private Animation[] _textAnimations;

	[SerializeField]
	private Animation[] _textLightAnimations;

	[SerializeField]
	private Animation[] _bgLightAnimations;

	public override void Play(params object[] args) 
	{
		base.Play(args);
	
		foreach (Animation ani in _bgLightAnimations)
		{
			ani.gameObject.SetActive(false);
			// The lights are hidden and set to loop before the coroutine reveals them, so each
			// keeps cycling once shown.
			ani.wrapMode = WrapMode.Loop;
		}

		StartCoroutine(CoPlayAnimation());
		StartCoroutine(CoBgLightAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		// This loop never ends on its own. It stops only when its coroutines are stopped, for
		// example when the GameObject is deactivated.
		while (true) 
		{
			for (int i = 0; i < _textAnimations.Length; i++)
			{
				_textAnimations[i].Play();
				yield return new WaitForSeconds(0.01f);
				// _textLightAnimations needs at least as many entries as _textAnimations. With 4
				// texts, one round takes 4 × 0.06 = 0.24 s before the 2 s pause.
				_textLightAnimations[i].Play();
				yield return new WaitForSeconds(0.05f);
			}

			yield return new WaitForSeconds(2f);
		}

	}

	private IEnumerator CoBgLightAnimation()
	{
		foreach (Animation ani in _bgLightAnimations)
		{
			ani.gameObject.SetActive(true);
			ani.Play();
			// With 5 lights, the last one starts 0.4 s after the first.
			yield return new WaitForSeconds(0.1f);
		}
	}

}
