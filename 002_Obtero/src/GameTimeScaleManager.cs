/*
 * Switches the application-wide time scale between normal and 1.5x speed and keeps a speed button
 * and its effect matched to the chosen speed. The chosen speed is always remembered, but it is
 * written to ApplicationManager.timeScale only while the manager is enabled, and disabling it
 * writes 1. Each speed change redraws the button, which is hidden during the first-game tutorial
 * phase. After Dispose the scale is back at 1, and any later attempt to apply a speed only logs an
 * error.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

/// <summary>
/// タイムスケール管理用のマネージャークラス
/// </summary>
public class GameTimeScaleManager : IDisposable
{
	public enum TimeScaleType
	{
		/// <summary>
		/// SetTimeScale maps x1_0 to 1 and x1_5 to 1.5.
		/// </summary>
		x1_0,
		x1_5,
	}

	private bool _enabled;
	private bool _disposed;
	private TimeScaleType _currentTimeScaleType;
	private Button _button;
	private GameTimeScaleButtonEffect _buttonEffect;


	/// <summary>
	/// TimeScaleを管理用のマネージャークラス
	/// </summary>
	public GameTimeScaleManager(Button button, GameTimeScaleButtonEffect buttonEffect)
	{
		// Starts disabled at normal speed and draws the button at once, so it shows x1_0 before
		// SetEnabled is first called.
		_enabled = false;
		_currentTimeScaleType = TimeScaleType.x1_0;
		_button = button;
		_buttonEffect = buttonEffect;

		ChangeUi();
	}

	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;		

		if (enabled) {
			SetTimeScaleType(_currentTimeScaleType);
		} else {
			// Writes 1 directly instead of going through SetTimeScale, so this reset still takes
			// effect after Dispose has set _disposed.
			Singleton<ApplicationManager>.Instance.timeScale = 1f;
		}
	}

	/// <summary>
	/// ボタンを押下した際のTimeScaleTypeの変更
	/// </summary>
	public void ToggleTimeScaleType()
	{
		if (_currentTimeScaleType == TimeScaleType.x1_0) {
			SetTimeScaleType(TimeScaleType.x1_5);
		} else {
			SetTimeScaleType(TimeScaleType.x1_0);
		}
	}

	/// <summary>
	/// TimeScaleの設定を行う
	/// </summary>
	public void SetTimeScaleType(TimeScaleType timeScaleType)
	{
		_currentTimeScaleType = timeScaleType;

		ChangeUi();

		if (_enabled) {
			SetTimeScale();
		}
	}

	/// <summary>
	/// ユーザーの状態で表示するボタンの状態を切り替える
	/// </summary>
	private void ChangeUi()
	{
		string labelSpriteName = string.Empty;
		bool effectEnabled = false;
		bool isInTutorial = MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame);

		if (_currentTimeScaleType == TimeScaleType.x1_5) {
			labelSpriteName = "x1_5";
			effectEnabled = true;
		} else {
			labelSpriteName = "x1_0";
			effectEnabled = false;
		}

		if (_button != null) {
			_button.gameObject.SetActive(isInTutorial == false);
			_button.UpdateLabelSprite(labelSpriteName);
		}

		if (_buttonEffect != null) {
			_buttonEffect.gameObject.SetActive(isInTutorial == false);
			_buttonEffect.effectEnabled = effectEnabled;
		}
	}

	/// <summary>
	/// アプリケーション上で時間の倍率を変更する
	/// </summary>
	private void SetTimeScale()
	{
		float timeScale = 1f;

		switch (_currentTimeScaleType)
		{
			case TimeScaleType.x1_0:
				timeScale = 1f;
				break;
			case TimeScaleType.x1_5:
				timeScale = 1.5f;
				break;
		}
		if (_disposed)
		{
			UnityEngine.Debug.LogError("[GameTimeScaleManager] Already Disposed.");
			return;
		}

		Singleton<ApplicationManager>.Instance.timeScale = timeScale;
	}

	/// <summary>
	/// クラスを破棄する
	/// </summary>
	public void Dispose()
	{
		_disposed = true;
		SetEnabled(false);
	}
}
