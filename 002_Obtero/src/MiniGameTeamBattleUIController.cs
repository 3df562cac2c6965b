/*
 * Drives the team battle UI. Setup clones a rival status panel and an action point display under
 * this transform on first use, places them at fixed local positions, hides them and calls their
 * own Setup. The rival panel is shown and hidden with the start UI, and the action point display
 * with the play UI. Scored points are added to the action points after the score number reaches
 * them, and item double effects are shot through the action point display.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Util;

/// <summary>
/// チームバトルのUIクラス.
/// </summary>
public class MiniGameTeamBattleUIController : MiniGameEventUIControllerBase
{
	/// <summary>
	/// 対戦相手ステータス表示（プレハブ）.
	/// </summary>
	[SerializeField]
	private MiniGameRivalStatus _rivalStatusPrefab;

	/// <summary>
	/// アクションポイント表示（プレハブ）.
	/// </summary>
	[SerializeField]
	private MiniGameActionPoint _actionPointPrefab;

	/// <summary>
	/// 対戦相手ステータス表示.
	/// </summary>
	private MiniGameRivalStatus _rivalStatus;

	/// <summary>
	/// アクションポイント表示.
	/// </summary>
	private MiniGameActionPoint _actionPoint;
	
	public override void Setup()
	{
		if (_rivalStatus == null) {
			_rivalStatus = _rivalStatusPrefab.CloneGameObject<MiniGameRivalStatus>(transform);
		}

		if (_actionPoint == null) {
			_actionPoint = _actionPointPrefab.CloneGameObject<MiniGameActionPoint>(transform);
		}
          
		// Positions are reapplied on every Setup, overriding wherever the prefab placed the
		// clones.
		_rivalStatus.transform.localPosition = new Vector3(-142f, 145f, 0f);
		_actionPoint.transform.localPosition = new Vector3(-155f, 280f, 0f);

		_rivalStatus.gameObject.SetActive(false);
		_actionPoint.gameObject.SetActive(false);

		_rivalStatus.Setup();
		_actionPoint.Setup();
	}

	public override void ShowStartUI()
	{
		base.ShowStartUI();
		_rivalStatus.Show();
	}

	public override void HideStartUI()
	{
		base.HideStartUI();
		_rivalStatus.Hide();
	}

	public override IEnumerator CoShootScoreNumber()
	{
		yield return StartCoroutine(score.CoShootScoreNumber(_actionPoint.transform.position, 0.3f, Holoville.HOTween.EaseType.EaseInCubic));

		_actionPoint.Add(score.getPoint, 0.4f, null);
	}

	public override void ShootItemDouble(Vector3 position, MiniGameShootDoubleNumber.OnCompleteDelegate callback = null)
	{
		_actionPoint.Shoot(position, callback);
	}

	public override void ShowPlayUI()
	{
		_actionPoint.Show();
	}

	public override void HidePlayUI()
	{
		_actionPoint.Hide();
	}
}
