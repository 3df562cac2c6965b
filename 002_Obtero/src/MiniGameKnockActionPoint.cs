/*
 * Shows the running action-point total and then animates it into its target with an optional bonus
 * count-up. Setup must run first. On its first call it records the root's resting position. On
 * later calls it restores that position along with the default sign and left pivot, because
 * CoFirePoint moves the root, enlarges it and restyles the number. AddPoint counts the shown
 * number up toward _currentPoint. FirePoint restarts CoFirePoint, which hides the root and calls
 * the supplied callback once at its end.
 */
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class MiniGameKnockActionPoint : BaseScript
{
	[SerializeField]
	NumberImageTweener _pointNumber = null;
	[SerializeField]
	Transform _moveRoot = null;
	[SerializeField]
	Transform _centerScreen = null;
	[SerializeField]
	Transform _moveTarget = null;
	[SerializeField]
	SparkEffect _spark = null;
	[SerializeField]
	SparkEffect _moveRootSpark = null;
	[SerializeField]
	MiniGameKnockUIFooter _knockFooter = null;

	Vector3? _originPosition = null;

	readonly Vector3 _largeScale = new Vector3(2, 2, 1);

	float _bpCardBonus = 0;
	float _chanceTimeBonus = 0;

	int _currentPoint = 0;
	int _finalPoint = 0;

	public delegate void CompleteDelegate();
	CompleteDelegate _onBonusComplete = null;

	public bool isInited { get; private set; }

	public void Setup(int point)
	{
		isInited		= true;
		_currentPoint	= point;
		// A non-null origin means an earlier Setup already ran and CoFirePoint may have moved and
		// restyled the root, so that state is put back here.
		if (_originPosition != null)
		{
			_moveRoot.localPosition		= _originPosition.Value;
			_pointNumber.signType		= NumberImage.SignType.Default;
			_pointNumber.pivot			= UIWidget.Pivot.Left;
		}
		else
		{
			_originPosition				= _moveRoot.localPosition;
		}

		_moveRoot.localScale			= Vector3.one;

		_pointNumber.number				= point;
		_moveRoot.gameObject.SetActive(true);
	}

	public void AddPoint(int point)
	{
		_currentPoint	+= point;
		// Each call kills any running count-up and tweens from the shown value to the new total
		// over 0.3 s.
		_pointNumber.TweenTo(_currentPoint, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Kill, null, null);
	}

	public void FirePoint(float bpCardBonus, float chanceTimeBonus, int finalPoint, CompleteDelegate onComplete)
	{
		_bpCardBonus		= bpCardBonus;
		_chanceTimeBonus	= chanceTimeBonus;
		_finalPoint			= finalPoint;
		_onBonusComplete	= onComplete;

		// Stopping by name only works because the coroutine is started by the same string, so a
		// second FirePoint restarts the sequence instead of running two at once.
		StopCoroutine("CoFirePoint");
		StartCoroutine("CoFirePoint");
	}

	System.Collections.IEnumerator CoFirePoint()
	{
		_pointNumber.signType			= NumberImage.SignType.Plus;
		_pointNumber.pivot				= UIWidget.Pivot.Center;

		// ピボットが中心になるのでXは中点になるよう移動する
		var bound						= NGUIMath.CalculateRelativeWidgetBounds(_moveRoot.transform);
		var newPosition					= _moveRoot.transform.localPosition;
		// Switching from a left to a centre pivot would shift the number, so the root moves right
		// by half its width to keep it in place. For example, a width of 100 moves it by 50.
		newPosition.x					+= bound.size.x / 2;
		_moveRoot.transform.localPosition = newPosition;

		// Setting the same number again redraws it with the plus sign and centre pivot just
		// applied.
		_pointNumber.SetNumber(_pointNumber.number);

		HOTween.To(_moveRoot, 0.3f, new TweenParms()
				.Prop("position", _centerScreen.position)
				.Prop("localScale", _largeScale)
				.Ease(EaseType.EaseOutSine)
		);

		yield return new WaitForSeconds(0.3f);

		// 演出が違う場合だけ
		bool hasBonus = _bpCardBonus * _chanceTimeBonus > 1;
		if (hasBonus == true)
		{
			yield return new WaitForSeconds(0.2f);

			// Only footer bonus events that are currently active shoot their effect toward the
			// screen centre.
			if ( _knockFooter.eventBPCard.gameObject.activeInHierarchy==true )
			{
				_knockFooter.eventBPCard.ShootDouble(_centerScreen.position, null);
			}

			if ( _knockFooter.eventFierceFighting.gameObject.activeInHierarchy==true )
			{
				_knockFooter.eventFierceFighting.ShootDouble(_centerScreen.position, null);
			}

			yield return new WaitForSeconds(0.4f);

			_moveRootSpark.Play();
			// The shown number tweens up to the final, bonus-applied total while the root pulses
			// to 1.5 times the large scale and back.
			_pointNumber.TweenTo(_finalPoint, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Complete, null, null);

			HOTween.To(_moveRoot, 0.3f, new TweenParms()
					.Prop("localScale", _largeScale * 1.5f)
					.Ease(EaseType.EaseOutExpo)
			);

			yield return new WaitForSeconds(0.3f);

			HOTween.To(_moveRoot, 0.2f, new TweenParms()
					.Prop("localScale", _largeScale)
					.Ease(EaseType.EaseOutExpo)
			);

			yield return new WaitForSeconds(0.9f);
		}
		else
		{
			yield return new WaitForSeconds(0.4f);
		}


		// The root flies into _moveTarget and returns to normal scale before the spark plays.
		HOTween.To(_moveRoot, 0.2f, new TweenParms().Prop("position", _moveTarget.position).Prop("localScale", Vector3.one).Ease(EaseType.EaseInSine));

		yield return new WaitForSeconds(0.2f);

		_spark.Play();

		OnShowBonusComplete();
	}

	void OnShowBonusComplete()
	{
		_moveRoot.gameObject.SetActive(false);

		// The callback is cleared after it runs, so each FirePoint completes at most once.
		if (_onBonusComplete != null)
		{
			_onBonusComplete();
			_onBonusComplete	= null;
		}
	}
}
