/*
 * Shows a special meter with a count from 0 to 5. Setting percent fills the sprite through
 * GetFillAmount. UpdateTo tweens the percent property: while the count is behind the target it
 * fills to full, plays the max burst, raises the count and starts again from empty, and then
 * tweens up to the target percent. HOTween.Kill(this) cancels any fill chain still running.
 */
using UnityEngine;
using Holoville.HOTween;
using SmoothMoves;
using Beltelio.Scene;

/// <summary>
/// コーアスのゲージ
/// </summary>
public class CorpsTeamSpecialMeter : BaseScript
{
	[SerializeField] private UISprite			_meter;
	[SerializeField] private UISprite			_number;
	[SerializeField] private ColorObject		_light;
	[SerializeField] private ParticleSystem		_lightParticle;
	/// <summary>
	/// Rate in full meters per second, so a full fill from empty takes about 0.83 s.
	/// </summary>
	private const float				_meterParSecond = 1.2f;
	private const int				_maxNumber = 5;
	private float _percent;
	private int _current;

	public float percent
	{
		get { return _percent; }
		set { _percent = value; _meter.fillAmount = GetFillAmount(_percent); }
	}

	/// <summary>
	/// 構築
	/// </summary>
	public void Setup(float percent, int number)
	{
		this.percent = percent;
		_current = number;
		UpdateNumber(number);
	}

	/// <summary>
	/// 遷移更新
	/// </summary>
	public void UpdateTo(float percent,int number)
	{
		HOTween.Kill(this);

		// Example: current 2, target 3 at 0.4. The meter fills to 1 over 0.83 s, bursts and
		// becomes 3 at 0. On the recursive call, 0.4 is above 0, so it tweens there over 0.4 /
		// 1.2, about 0.33 s.
		if (_current < number) {
			HOTween.To(this, 1f/_meterParSecond, new TweenParms().Prop("percent", 1).OnComplete(delegate { 
				MeterMaxAnimation();
				_current++;
				UpdateNumber(_current);
				// At 5 the meter stays full and the chain stops, even if the target count is
				// higher.
				if (_current < _maxNumber) {
					this.percent = 0;
					UpdateTo(percent, number);
				}
			}));
		}
		else if (_current == number && percent > _percent) {
			HOTween.To(this, (percent - _percent) / _meterParSecond, new TweenParms().Prop("percent", percent));
		}
		else {
			// A lower count, or the same count at an equal or lower percent, is snapped to at once
			// without animation.
			Setup(percent, number);
		}
	}

	/// <summary>
	/// パーセントをゲージを元に変換
	/// </summary>
	private float GetFillAmount(float percent) {
		// For example, 0 maps to 0.25, 0.5 to 0.58 and 1 to 0.91.
		return percent * 0.66f + 0.25f;	// 0.25〜0.91の間で動く
	}

	/// <summary>
	/// 数字変更
	/// </summary>
	private void UpdateNumber(int number) {
		string spriteName;
		// Counts under 5 use the numbered sprite, and 5 or more use the max sprite.
		if (number < _maxNumber) {
			spriteName = string.Format("team_special_meter_num_{0}", number);
		}
		else {
			spriteName = "team_special_meter_num_max";
		}
		_number.spriteName = spriteName;
		_number.MakePixelPerfect();
	}

	/// <summary>
	/// 最大になった時にキラキラ再生
	/// </summary>
	public void MeterMaxAnimation() {
		GetComponent<Animation>().Play("MeterBounceAnimation");
		// The light grows from 2 to 3 times its size over 0.3 s while it fades to 0, then it is
		// hidden again.
		_light.gameObject.SetActive(true);
		_light.alpha = 1;
		_light.transform.localScale = new Vector3(2, 2, 1);
		HOTween.To(_light.transform, .3f, new TweenParms().Prop("localScale", new Vector3(3, 3, 1)).Ease(EaseType.EaseOutCubic));
		_light.ChangeAlpha(0, .3f, () => _light.gameObject.SetActive(false));
		_lightParticle.Play();
	}
}
