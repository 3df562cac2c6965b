/*
 * Shows an enemy's level number, its multi-layer HP gauge and an optional rare icon. Setup fills
 * all three and shows the gauge, and UpdateHpGauge then moves the gauge either with a 0.3 s tween
 * or at once.
 */
using UnityEngine;
using Obtero.Models.Data;
using Holoville.HOTween;
using Beltelio.Scene;

/// <summary>
/// コーアスのエネミーアバターの情報
/// </summary>
public class CorpsEnemyInfo : BaseScript
{
	[SerializeField] private MiniGameHitPointMultiLayerGauge	_hpGauge;
	[SerializeField] private NumberImage						_levelNumber;
	[SerializeField] private UISprite							_rareIcon;

	public void Setup (int level, int remainLife, int initLife, int largestLife, CorpsEnemySpecialityData speciality)
	{
		_levelNumber.number = level;
		_hpGauge.Setup(remainLife, initLife, largestLife, 5);
		// Setup shows the gauge again even if HideHpGauge hid it before.
		ShowHpGauge();
		SetRareIcon(speciality);
	}

	/// <summary>
	/// HPゲージ更新
	/// </summary>
	public void UpdateHpGauge(int remainLife, bool useAnimation = true)
	{
		if (useAnimation)
		{
			_hpGauge.To(remainLife, 0.3f);
		}
		else
		{
			// Halts the gauge before the value is set directly, without animation.
			_hpGauge.Stop();
			_hpGauge.currentPoint = remainLife;
		}
	}

	public void Show(bool isImmediate = false)
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowHpGauge()
	{
		_hpGauge.gameObject.SetActive(true);
	}

	public void HideHpGauge()
	{
		_hpGauge.gameObject.SetActive(false);
	}

	private void SetRareIcon(CorpsEnemySpecialityData speciality)
	{
		// Does nothing when no icon is wired. The icon is hidden when there is no speciality or
		// when its type has no sprite name, and shown otherwise.
		if (_rareIcon == null)
		{
			return;
		}

		if (speciality == null)
		{
			_rareIcon.gameObject.SetActive(false);
			return;
		}

		var iconName = SpriteNameUtil.GetRareZakoIconName(speciality.type);
		if (string.IsNullOrEmpty(iconName))
		{
			_rareIcon.gameObject.SetActive(false);
		}
		else
		{
			_rareIcon.spriteName = iconName;
			_rareIcon.gameObject.SetActive(true);
		}
	}
}
