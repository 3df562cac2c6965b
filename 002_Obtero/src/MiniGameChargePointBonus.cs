using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The charge point bonus number: shown, then flown to a world position before it hides.
/// </summary>
public class MiniGameChargePointBonus : Beltelio.Scene.BaseScript
{
	[SerializeField] private NumberImage _bonus;
	[SerializeField] private Transform _shootTransform;

	private Vector3 _defaultShootPosition;

	public override void Awake()
	{
		base.Awake();
		_defaultShootPosition = _shootTransform.localPosition;
	}

	public void Show(int score)
	{
		_bonus.SetNumber(score);
		// The last shot left the number at its target.
		_shootTransform.localPosition = _defaultShootPosition;
		_shootTransform.gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	public void ShootBonus(Vector3 position, MiniGameCombo.OnCompleteDelegate callback)
	{
		StartCoroutine(CoShootBonus(position, callback));
	}

	private IEnumerator CoShootBonus(Vector3 position, MiniGameCombo.OnCompleteDelegate callback)
	{
		var tweener = HOTween.To(_shootTransform, 0.4f,
			new TweenParms().Prop("position", position)
							.Ease(EaseType.EaseInBack));
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		if (callback != null)
		{
			callback();
		}
		_shootTransform.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
