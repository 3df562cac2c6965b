/*
 * A pooled point counter that waits at a center point, then shoots to a target, with a tail sprite
 * stretched back toward the center. SetUp resets it and hides it. Each HitValue shows it, takes
 * the new total at once and adds to a running bonus. ShootItem moves it and passes the total and
 * bonus to onHit when it arrives. It then shrinks the tail over MeteorConst.TailLifeTime and hands
 * the object back to the pool.
 */
using Beltelio;
using Obtero.Models.State;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class MeteorPointSumUI : MeteorUIPointBase
{
	[SerializeField] private NumberImage _numberImage;
	[SerializeField] private UISprite _tail;
	[SerializeField] private ParticleSystem _particle;
	/// <summary>
	/// Tail height per unit of distance to the center, so the tail is half as long as that
	/// distance.
	/// </summary>
	private static readonly float _tailScale = 0.5f;
	[SerializeField] private Vector3 _startPosition = Vector3.zero;
	[SerializeField] private Vector3 _centerPosition = Vector3.zero;

	private Tweener _positionTweener;
	private Tweener _scaleTweener;

	[SerializeField] private GameObject _bonusRoot;
	[SerializeField] private NumberImage _bonusNumber;
	protected long _currentBonus;

	private void Update()
	{
		if (_tail.gameObject.activeSelf)
		{
			// Each frame the tail turns toward _centerPosition and its height tracks half the
			// local distance; 300 units away gives 150.
			_tail.transform.localRotation = Vector3Ext.LookAt2D(_centerPosition, _tail.transform.position, Vector2.up);
			
			Vector4 localPosCenter = _tail.transform.worldToLocalMatrix * _centerPosition;
			Vector4 localPos = _tail.transform.worldToLocalMatrix * transform.position;
			_tail.height = (int)(Vector3.Distance(localPosCenter, localPos) * _tailScale);
		}
	}

	public override void SetUp(long value)
	{
		base.SetUp(value);
		// The bonus total starts again from zero on each SetUp.
		_currentBonus = 0;

		if (_currentValue > 0)
		{
			_numberImage.gameObject.SetActive(true);
			_numberImage.SetNumber(_currentValue);
			_particle.gameObject.SetActive(true);

			_bonusRoot.SetActive(false);
		}
		else
		{
			_numberImage.gameObject.SetActive(false);
			_numberImage.SetNumber(0);
			_particle.gameObject.SetActive(false);

			_bonusRoot.SetActive(false);
		}

		transform.localPosition = _startPosition;

		// Stays hidden until the first HitValue.
		gameObject.SetActive(false);
	}

	public override void HitValue(long value, long bonus = 0, long? max = null)
	{
		gameObject.SetActive(true);

		// The bonus is kept out of the base call and summed here instead.
		base.HitValue(value, 0, max);

		// No counting animation: the displayed value jumps straight to the target.
		_currentValue = _targetValue;
		if (_currentValue > 0)
		{
			_numberImage.gameObject.SetActive(true);
			_numberImage.SetNumber(_currentValue);
			_particle.gameObject.SetActive(true);
			_particle.Play();
		}
		else
		{
			_numberImage.gameObject.SetActive(false);
			_particle.gameObject.SetActive(false);
		}

		// Bonuses add up across hits, so bonuses of 5 and 3 show 8; once shown, the bonus root is
		// not hidden again here.
		_currentBonus += bonus;
		if(_currentBonus > 0)
		{
			_bonusRoot.SetActive(true);
			_bonusNumber.SetNumber(_currentBonus);
		}
	}

	public Coroutine ShootItem(Transform target, OnHit onHit, long? max = null)
	{
		return StartCoroutine(CoShootItem(target, onHit, max));
	}

	IEnumerator CoShootItem(Transform target, OnHit onHit, long? max = null)
	{
		SoundManager.Instance.PlaySE(SeId.GaugeUpRepeat);
		// A new shot during a flight kills the old position tween so two tweens do not both drive
		// the position.
		if ( (_positionTweener != null) && (!_positionTweener.isComplete) )
        {
			_positionTweener.Kill();
			_positionTweener = null;
        }
		transform.localPosition = _centerPosition;

		_tail.gameObject.SetActive(true);
		yield return new WaitForSeconds(MeteorConst.DropPointCenterStopTime);

		// Position moves in world space to the target while scale returns to 1, both over
		// ShootTime with a back ease.
		_positionTweener = HOTween.To(transform, MeteorConst.ShootTime, new TweenParms().Prop("position", target.position).Ease(EaseType.EaseInBack));
		_scaleTweener = HOTween.To(transform, MeteorConst.ShootTime, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInBack));

		yield return 0;

		_tail.gameObject.SetActive(true);

		while (!_positionTweener.isComplete)
        {
			yield return 0;
        }

		// onHit runs only after both tweens have finished.
		while (!_scaleTweener.isComplete)
		{
			yield return 0;
		}

		SoundManager.Instance.PlaySE(SeId.GaugeUp);
		if (onHit != null)
		{
			// onHit receives whatever total and bonus the HitValue calls have built up so far.
			onHit(_currentValue, _currentBonus, max);
		}
		
		_numberImage.gameObject.SetActive(false);

		float startTime = Time.time;
		float curTime = Time.time;
		while ((curTime - startTime) < MeteorConst.TailLifeTime)
		{
			curTime = Time.time;
			float diffTime = curTime - startTime;
			Vector4 localPosition = _tail.transform.worldToLocalMatrix * transform.position;
			// The tail shrinks linearly: halfway through TailLifeTime it is a quarter of the
			// distance (0.5 × 0.5).
			_tail.height = (int)(Vector3.Distance(_centerPosition, localPosition) * 0.5f * (1f - diffTime / MeteorConst.TailLifeTime));
			yield return 0;
		}
		_tail.height = 0;
		_tail.gameObject.SetActive(false);

		// SetUp resets the bonus total and start position before the next use.
		PoolingManager.Instance.ReleasePoolingObject(this);
	}
}
