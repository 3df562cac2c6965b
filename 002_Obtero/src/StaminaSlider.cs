/*
 * Shows stamina against its maximum with number images, an icon, a gauge whose fill color follows
 * the icon tier, and a "current/max" label; each part is skipped when unassigned. SetStamina
 * redraws only when something differs. CoRecoveryStamina animates stamina toward a target over a
 * duration and redraws every frame.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class StaminaSlider : BaseScript
{
	[SerializeField]
	private NumberImage _current;
	[SerializeField]
	private NumberImage _max;
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UISlider _guage;

	[SerializeField]
	private UILabel _staminaLabel;


	private float stamina;
	private float maxStamina;
	private bool isRecovery;

	public void SetStamina(float stamina, float maxStamina, int staminaIcon = 0 )
	{
		// Redraws when a number image is unassigned or shows another number, or when the stored
		// values change.
		if (_current == null ||
			_max == null ||
		    _current.number != stamina ||
		    _max.number != maxStamina ||
		    this.stamina != stamina ||
			this.maxStamina != maxStamina )
		{
			this.stamina = stamina;
			this.maxStamina = maxStamina;

			UpdateView();
		}
	}

	public void UpdateView()
	{
		// Tiers 1 to 3 each pick their own bar color below; any other tier uses the default color.
		int iconNumber = SpriteNameUtil.GetStaminaIconNumber((int)stamina);

		if (_icon != null)
		{
			_icon.spriteName = SpriteNameUtil.GetStaminaIconSpriteName (37, (int)stamina);
			_icon.MakePixelPerfect();
		}

		if (_guage != null)
		{
			_guage.value = stamina / maxStamina;
			switch (iconNumber)
			{
			case 1:
				_guage.foregroundWidget.color = ColorSelector.GetColorByName( "img_stamina_bar_1" );
				break;
			case 2:
				_guage.foregroundWidget.color = ColorSelector.GetColorByName( "img_stamina_bar_2" );
				break;
			case 3:
				_guage.foregroundWidget.color = ColorSelector.GetColorByName( "img_stamina_bar_3" );
				break;
			default:
				_guage.foregroundWidget.color = ColorSelector.GetColorByName( "img_stamina_bar" );
				break;
			}
		}

		if (_current != null)
		{
			_current.SetNumber((long)stamina);
		}
		if (_max != null)
		{
			_max.SetNumber((long)maxStamina);
		}

		if (_staminaLabel != null)
		{
			// The label prints the float values as they are, without rounding.
			_staminaLabel.text = string.Format ("{0}/{1}", stamina, maxStamina);
		}
	}

	/// <summary>
	/// 回復するコルーチン
	/// </summary>
	/// <param name="duration">目標値に達するまでの時間</param>
	/// <param name="targetStamina">目標のスタミナ</param>
	public IEnumerator CoRecoveryStamina (float duration, float targetStamina)
	{
		# region 回復不能なときの処理
		// A second coroutine waits here until the running one clears isRecovery, so recoveries run
		// one after another rather than together.
		while (isRecovery)
		{
			//何もしない。回復が終わるまでスルーする。
			yield return 0;
		}

		//回復中ではないとき
		isRecovery = true;//回復中に設定
		#endregion

		//プレイヤーのスタミナの量
		float startStamina = stamina;

		// This is a rate per second: going from 20 to 50 over 3 seconds gives 10, added as 10 ×
		// Time.deltaTime each frame.
		float staminaAmount = (targetStamina - startStamina) / duration;

		if (staminaAmount > 0)
		{
			if (stamina >= targetStamina)
			{
				yield break;
			}
		}
		else if(staminaAmount < 0)
		{
			if (stamina <= targetStamina)
			{
				yield break;
			}
		}

		if (staminaAmount != 0)
		{
			while (staminaAmount > 0 ? stamina < targetStamina : stamina > targetStamina)
			{

				stamina += staminaAmount * Time.deltaTime;

				// Clamps the last step so stamina lands exactly on the target instead of
				// overshooting it.
				if (staminaAmount > 0 ? stamina > targetStamina : stamina < targetStamina)
				{
					stamina = targetStamina;
				}

				UpdateView();
				yield return 0;
			}
		}
		isRecovery = false;
	}

	public override void Init ()
	{
		UpdateView();
	}
}
