/*
 * Plays the yell-battle lose effect each time the object is enabled: the text and effect are
 * hidden and the effect made transparent, then a coroutine reveals them and fades the effect in.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 応援合戦NGエフェクト
/// </summary>
public class GameYellBattleLoseText : BaseGameAnimation
{
	[SerializeField]
	private GameObject _resultText;

	[SerializeField]
	private MotionObject _effect;

	public override void OnEnable()
	{
		base.OnEnable();
		this._resultText.SetActive(false);
		this._effect.alpha = 0f;
		this._effect.gameObject.SetActive(false);
		base.StartCoroutine(this.CoStartAnimation());
	}

	private IEnumerator CoStartAnimation()
	{
		// Waits one frame, shows both objects, then after 0.8 seconds fades the effect to full
		// alpha over 0.6 seconds.
		yield return null;
		this._resultText.SetActive(true);
		this._effect.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		this._effect.ChangeAlpha(1f, 0.6f, null, EaseType.Linear);
		yield break;
	}
}
