/*
 * Shows the combo count, and during fever the remaining fever seconds, then flies the number to
 * the fever gauge on the UI. SetValue cancels any flight in progress, picks the digit colour and
 * replays the bounce animation. Update starts the flight through ShootItem once that animation has
 * stopped, and the tween's completion triggers the gauge's hit effect and hides the number. A
 * non-null _shootTweener marks a flight in progress and keeps Update from starting a second one.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// 隕石ゲームのコンボ
/// </summary>
public class MeteorCombo : BaseScript
{
	#region fields

	[SerializeField] private NumberImage        _number;
	[SerializeField] private GameObject         _feverSecondsRoot;
	[SerializeField] private NumberImage        _feverSeconds;
	[SerializeField] private Animation          _bound;
	[SerializeField] private UserEventFeverGaugeUI _shootTarget;
	private Tweener _shootTweener;

	#endregion

	#region public methods

	/// <summary>
	/// Needs a MeteorController in a parent, because its uiController supplies the real target.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// as the scene file pointed it: the combo flies to the UI's fever gauge
		Destroy(_shootTarget.gameObject); _shootTarget = GetComponentInParent<MeteorController>().uiController.userEventFeverGauge;
	}

	public void Update()
	{
		// The OnComplete callback deactivates _bound, so a finished flight does not start again on
		// the next frame.
		if (_bound.gameObject.activeSelf 
			&& !_bound.isPlaying 
			&& _shootTweener == null)
		{
			ShootItem();
		}
	}

	/// <summary>コンボ数を設定</summary>
	public void SetValue(int number, bool isFever, float seconds)
	{
		_feverSecondsRoot.SetActive(isFever);
		if (isFever)
		{
			_feverSeconds.SetNumberFormat(seconds.ToString("N1"));
		}
		// Clearing the field after Kill lets Update shoot again once the new bounce has finished.
		if (_shootTweener != null)
		{
			_shootTweener.Kill();
			_shootTweener = null;
		}
		_bound.transform.localPosition = Vector3.zero;
		_bound.gameObject.SetActive(true);
		
		if (_bound.isPlaying)
		{
			_bound.Stop();
		}
		// Below 5 gives blue, 5 to 9 gives silver, and 10 or more gives gold; a combo of 7 uses
		// combo_silver_.
		if (number < 5)
		{
			_number.numberPrefixName = "combo_blue_";
		}
		else if (number < 10)
		{
			_number.numberPrefixName = "combo_silver_";
		}
		else
		{
			_number.numberPrefixName = "combo_gold_";
		}
		_number.SetNumber(number);
		_bound.Play();
	}

	/// <summary>ターゲットにボンビが飛んでいく</summary>
	public void ShootItem()
	{
		_bound.transform.localPosition = Vector3.zero;
		// The number restarts from the centre and moves in world space to the gauge over
		// MeteorConst.ComboShootTime, easing with EaseInBack.
		_shootTweener = HOTween.To(_bound.transform, MeteorConst.ComboShootTime, new TweenParms()
			.Prop("position", _shootTarget.transform.position)
			.Ease(EaseType.EaseInBack)
			.OnComplete(() =>
			{
				_shootTarget.OnHitEffect();
				_shootTweener = null;
				_bound.gameObject.SetActive(false);
			}));
	}

	#endregion
}
