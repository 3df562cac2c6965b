/*
 * Rival panel holding a level number and a multi-layer HP gauge. Setup fills both and shows the
 * gauge, UpdateHpGauge either tweens the gauge or sets it instantly, and Show/Hide toggle the
 * whole panel.
 */
using Beltelio.Scene;
using UnityEngine;

// PitchingDuel、BattingDuel それぞれ親にいるライバル情報（投手・打者）
public class DuelRivalInfo : BaseScript 
{
	[SerializeField]
	private MiniGameHitPointMultiLayerGauge _hpGauge;
	[SerializeField]
	private NumberImage _levelNumber;
	[SerializeField]
	private GameObject _levelRoot;

	public void Setup(int level, int remainLife, int initLife, int largestLife)
	{
		_levelNumber.number = level;
		_hpGauge.Setup(remainLife, initLife, largestLife, 5);
		ShowHpGauge();
	}

	public void UpdateHpGauge(int remainLife, bool useAnimation = true)
	{
		if( useAnimation )
		{
			// Tweens to the new value over 0.3 seconds.
			_hpGauge.To(remainLife, 0.3f, null);
		}
		else
		{
			// Stops any running tween first, so the value set directly here is not overwritten.
			_hpGauge.Stop ();
			_hpGauge.currentPoint = remainLife;
		}
	}

	public void Show(bool showLevel)
	{
		// showLevel controls only the level row; the panel itself is always activated.
		_levelRoot.SetActive (showLevel);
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
}
