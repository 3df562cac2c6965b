/*
 * Drives the raid-style event UI during a minigame. Setup clones one hit point gauge under this
 * transform on first use, picking the multi-raid gauge for TeamMultiRaid events, and later calls
 * reuse it. Score, combo and bonus numbers fly to the gauge's position, and their points are
 * subtracted from the gauge once each flight ends. Setup must therefore run before any show or
 * shoot call.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Util;

/// <summary>
/// RAIDイベントのUIクラス.
/// </summary>
public class MiniGameRaidUIController : MiniGameEventUIControllerBase
{
	/// <summary>
	/// ヒットポイント表示コントロール.
	/// </summary>
	[SerializeField]
	private MiniGameHitPointGauge _hitPointPrefab;
  
	/// <summary>
	/// ヒットポイント表示ゲージ（複数レイド）.
	/// </summary>
	[SerializeField]
	private MiniGameMultiRaidHitPointGauge _multiRaidHitPointPrefab;
  
	/// <summary>
	/// ヒットポイント表示コントロール.
	/// </summary>
	private MiniGameHitPointGauge _hitPointGauge;
	
	public override void Setup()
	{
		// The gauge is cloned only on the first Setup; later calls hide the existing gauge and
		// call its Setup again.
		if (_hitPointGauge == null) {
			Obtero.Models.State.MiniGameState miniGame = MiniGameHelper.GetMiniGameState();
			if (miniGame.miniGame.eventMinigameType == Obtero.Const.EventMinigameType.TeamMultiRaid) {
				_hitPointGauge = _multiRaidHitPointPrefab.CloneGameObject<MiniGameMultiRaidHitPointGauge>(transform);
			} else {
				_hitPointGauge = _hitPointPrefab.CloneGameObject<MiniGameHitPointGauge>(transform);
			}
		}
          
		_hitPointGauge.gameObject.SetActive(false);
		_hitPointGauge.Setup();
	}
	
	public override IEnumerator CoShootScoreNumber()
	{
		// The subtraction waits for the score flight (0.3, EaseInCubic) to finish; for example,
		// score 1200 with combo 300 lowers the gauge by 1500.
		yield return StartCoroutine(score.CoShootScoreNumber(_hitPointGauge.transform.position, 0.3f, EaseType.EaseInCubic));
        
		// ヒットポイントからスコアを減算.
		_hitPointGauge.Add(-score.getPoint - combo.point, 0.4f, null);
	}
	
	public override IEnumerator CoShootComboNumber()
	{
		yield return StartCoroutine(combo.CoShootPoints(_hitPointGauge.transform.position));
	}
	
	public override void ShowPlayUI()
	{
		_hitPointGauge.gameObject.SetActive(true);
		_hitPointGauge.Show();
	}

	public override void HidePlayUI()
	{
		_hitPointGauge.Hide(null);
	}

	public override IEnumerator CoShootBonusNumber(long bonusPoint)
	{
		bool isPlaying = true;
		bonus.ShootBonus(_hitPointGauge.transform.position, delegate {
			isPlaying = false;
		});

		// Polls once per frame until the bonus flight's completion delegate clears the flag, so
		// the gauge drops only after the bonus reaches it.
		while (isPlaying) { yield return 0; }
		_hitPointGauge.Add(-bonusPoint, 0.4f, null);
	}
}
