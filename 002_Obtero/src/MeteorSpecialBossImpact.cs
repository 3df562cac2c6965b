/*
 * Plays the special boss entrance. A colour overlay fades in, the background and boss appear, the
 * overlay hides, and the embedded large explosion plays. The background and boss hide once that
 * explosion's coroutine ends. ChangeAlpha fades the explosion out and runs the caller's callback
 * before hiding it. UpdateTeamFever tints the sky and clouds by team fever level, and Reset
 * restores the hidden start state.
 */
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

/// <summary>
/// 特殊ボス出現演出
/// </summary>
public class MeteorSpecialBossImpact : MeteorEffectBase
{
	#region fields

	[SerializeField] private GameObject       _background;
	[SerializeField] private MeteorEffectExplosionLarge _explosionLarge;
	[SerializeField] private ColorObject              _color;
	[SerializeField] private UISprite[] _bossSprites;
	[SerializeField] private GameObject _boss;
	[SerializeField] private ColorObject _cloudColor;
	[SerializeField] private ColorObject _groundColor;
	[SerializeField] private ColorObject _skyColor;
	#endregion

	#region public methods

	/// <summary>
	/// A separate overload rather than an override, so it assigns the atlas to the boss sprites
	/// only.
	/// </summary>
	public void Setup(UIAtlas atlas)
	{
		foreach (var s in _bossSprites)
		{
			s.atlas = atlas;
		}
	}

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_color.ChangeAlpha(1.0f, 0.1f);
		yield return new WaitForSeconds(0.3f);
		_background.SetActive(true);
		_boss.SetActive(true);
		yield return null;
		_color.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.03f);
		SoundManager.Instance.PlaySE(SeId.ExplosionLarge);
		_explosionLarge.gameObject.SetActive(true);
		// Resetting before Play gives the explosion full alpha and hidden dusts, even after an
		// earlier fade-out.
		_explosionLarge.Reset();
		// Yielding the returned coroutine waits for the whole explosion, including its light
		// animation.
		yield return _explosionLarge.Play();
		_background.SetActive(false);
		_boss.SetActive(false);
	}

	public void ChangeAlpha(float a, float time = 0.3f, System.Action action = null)
	{
		_explosionLarge.ChangeAlpha(a, time, () =>
		{
			if (action != null)
				action();
			_explosionLarge.gameObject.SetActive(false);
		});
	}

	public void UpdateTeamFever(TeamEventFeverPointDetailData.Level level)
	{
		// Levels 1 and 2 use the low colour for both sky and clouds, 3 and 4 use the middle
		// colours, and LevelMax uses the high colours; any other value leaves the colours as they
		// are.
		switch (level)
		{
			case TeamEventFeverPointDetailData.Level.Level1:
			case TeamEventFeverPointDetailData.Level.Level2:
				_skyColor.color = MeteorBackground.lowColor;
				_cloudColor.color = MeteorBackground.lowColor;
				break;
			case TeamEventFeverPointDetailData.Level.Level3:
			case TeamEventFeverPointDetailData.Level.Level4:
				_skyColor.color = MeteorBackground.skyMiddleColor;
				_cloudColor.color = MeteorBackground.cloudMiddleColor;
				break;
			case TeamEventFeverPointDetailData.Level.LevelMax:
				_skyColor.color = MeteorBackground.skyHighColor;
				_cloudColor.color = MeteorBackground.cloudHighColor;
				break;
		}
	}

	public override void Reset()
	{
		base.Reset();
		_boss.SetActive(false);
		_background.SetActive(false);
		// The overlay stays active at alpha 0, so the next Play's fade to 1 starts from fully
		// transparent.
		_color.gameObject.SetActive(true);
		_color.alpha = 0f;
	}

	#endregion
}
