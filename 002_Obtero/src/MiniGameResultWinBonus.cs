using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The win on a mini-game result: the "win" (or "the team won") text, then the bonus points the
/// win gives, which pop up and fly to the gained points.
/// </summary>
public class MiniGameResultWinBonus : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private GameObject _txtWin;

	[SerializeField]
	private GameObject _txtWinTeammate;

	[SerializeField]
	private Transform _bonusRoot;

	[SerializeField]
	private NumberImage _bonusNumber;

	private long _bonusPoint;

	public long bonusPoint
	{
		get { return _bonusPoint; }
	}

	public void ShowTxtWin(bool isShow)
	{
		_txtWin.SetActive(isShow);
	}

	public void ShowTxtWinTeammate(bool isShow)
	{
		_txtWinTeammate.SetActive(isShow);
	}

	public void Setup(long bonusPoint)
	{
		_bonusPoint = bonusPoint;
		_bonusNumber.SetNumber(bonusPoint);
		_bonusRoot.gameObject.SetActive(false);
	}

	/// <summary>Pops the bonus points up.</summary>
	public IEnumerator coShowBonusPoint()
	{
		_bonusRoot.gameObject.SetActive(true);
		_bonusRoot.localScale = Vector3.zero;
		Tweener tweener = HOTween.To(_bonusRoot, 0.2f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack));
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>Flies the bonus points to the given world position, where they vanish.</summary>
	public IEnumerator CoShootPoint(Vector3 position)
	{
		Vector3 startPosition = _bonusRoot.localPosition;
		Tweener tweener = HOTween.To(_bonusRoot, 0.3f, new TweenParms()
			.Prop("position", position)
			.Ease(EaseType.EaseInCubic));
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_bonusRoot.gameObject.SetActive(false);
		_bonusRoot.localPosition = startPosition;
	}
}
