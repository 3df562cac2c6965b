/*
 * Drives the central team score. UpdateNumber picks a digit sprite prefix from the decoration
 * type, then either tweens the number or sets it at once. It can also shake the display, play
 * sparks and play a sound. Excellent scores additionally show a separate effect number with its
 * own animation.
 */
using UnityEngine;
using Obtero.Models.Data;

// 中央チームのスコアを制御するクラス
// 数字のtweenになったり等
public class DuelTeamPointController : MonoBehaviour 
{
	[SerializeField]
	private NumberImageTweener _number;
	[SerializeField]
	private NumberImage _effectNumber;
	[SerializeField]
	private Animation _effectAnimation;
	[SerializeField]
	private MotionObject _motionObject;
	[SerializeField]
	private SparkEffect _sparkEffect;
	
	private const string normalNumberPrefix = "header_num_normal_";
	private const string greatNumberPrefix = "header_num_great_";
	private const string excellentNumberPrefix= "header_num_excellent_";
	public void UpdateNumber(long target, 
	                         TeamEventDuelPointLargeData.PointDecorationType numType, 
	                         bool useEffect, 
	                         bool useAnimation)
	{
		var useSE = false;
		if(_effectAnimation.isPlaying)
		{
			// Stops a running effect animation so that the new update can restart it from the
			// beginning.
			_effectAnimation.Stop();
		}
		switch(numType)
		{
		case TeamEventDuelPointLargeData.PointDecorationType.Normal:
			_number.numberPrefixName = normalNumberPrefix;
			break;
		case TeamEventDuelPointLargeData.PointDecorationType.Grade:
			_number.numberPrefixName = greatNumberPrefix;
			break;
		case TeamEventDuelPointLargeData.PointDecorationType.Excellent:
			_number.numberPrefixName = excellentNumberPrefix;
			useSE = true;
			break;
		// Any other type keeps whatever prefix was set before.
		default:
			break;
		}

		// Stops any tween in progress so the new target replaces it.
		_number.Stop ();
		if(useAnimation)
		{
			_number.TweenTo(target, 0.3f, Holoville.HOTween.EaseType.Linear,
			                NumberImageTweener.ResetType.Complete,
			                () => _number.SetNumber(target),
			                null);
		}
		else
		{
			_number.SetNumber(target);
		}
		if(useEffect)
		{
			_motionObject.Shake(20.0f, null, 0.1f);
			_sparkEffect.Play();
			Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BossDamage, 0);
		}

		// Set only for Excellent: this shows the effect number with its animation, while every
		// other type hides it.
		if(useSE)
		{
			_effectNumber.SetNumber(target);
			_effectNumber.gameObject.SetActive(true);
			_effectAnimation.Play();
		}
		else
		{
			_effectNumber.gameObject.SetActive(false);
		}
	}
}
