/*
 * Drives the team showdown UI, which pairs a rival status panel with a hit point gauge that can
 * show an avatar face. Awake replaces the serialized gauge prefab with one loaded from Resources
 * under the gauge type's name. Setup then clones both objects once, hides them and sets them up.
 * The rival panel is shown and hidden with the start UI and the gauge with the play UI. Score and
 * combo points are subtracted from the gauge after the score number reaches it.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Util;

/// <summary>
/// チーム対戦イベントのUIクラス.
/// </summary>
public class MiniGameTeamShowdownUIController : MiniGameEventUIControllerBase
{
	/// <summary>
	/// ヒットポイント表示コントロール.
	/// </summary>
	[SerializeField]
	private MiniGameHitPointGauge _hitPointPrefab;
          
	/// <summary>
	/// 対戦相手ステータス表示（プレハブ）.
	/// </summary>
	[SerializeField]
	private MiniGameRivalStatus _rivalStatusPrefab;
          
            
	/// <summary>
	/// 対戦相手ステータス表示.
	/// </summary>
	private MiniGameRivalStatus _rivalStatus;
          
	/// <summary>
	/// ヒットポイント表示コントロール.
	/// </summary>
	private MiniGameHitPointGauge _hitPointGauge;

	public override void Awake()
	{
		base.Awake();
		// as the scene file pointed it: the hit point gauge's prefab, with its face icon's parts
		_hitPointPrefab = Resources.Load<MiniGameHitPointGauge>(typeof(MiniGameHitPointGauge).Name);
	}

	public override void Setup()
	{
		if (_hitPointGauge == null) {
			_hitPointGauge = _hitPointPrefab.CloneGameObject<MiniGameHitPointGauge>(transform);
		}
          
		if (_rivalStatus == null) {
			_rivalStatus = _rivalStatusPrefab.CloneGameObject<MiniGameRivalStatus>(transform);
		}
          
		_rivalStatus.transform.localPosition = new Vector3(-142f, 145f, 0f);

		_rivalStatus.gameObject.SetActive(false);
		_rivalStatus.Setup();
		_hitPointGauge.gameObject.SetActive(false);
		_hitPointGauge.Setup();
        // Both slide points use y 220 when the camera reports a safe area, otherwise 245; x goes
        // from 760 to 5.
        _hitPointGauge.SetupSilde(new Vector3(760, CameraManager.hasSafeArea ? 220 : 245, 0),new Vector3(5, CameraManager.hasSafeArea ? 220 : 245, 0));
	}

	public void SetAvatarFaceAtlas(UIAtlas atlas)
	{
		_hitPointGauge.avatarFaceAtlas = atlas;
	}

	public override IEnumerator CoShootScoreNumber()
	{
		yield return StartCoroutine(score.CoShootScoreNumber(_hitPointGauge.transform.position, 0.3f, Holoville.HOTween.EaseType.EaseInCubic));
        
		// ヒットポイントからスコアを減算.
		_hitPointGauge.Add(-score.getPoint - combo.point, 0.4f, null);
	}
	
	public override IEnumerator CoShootComboNumber()
	{
		yield return StartCoroutine(combo.CoShootPoints(_hitPointGauge.transform.position));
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

	public override void ShowPlayUI()
	{
		_hitPointGauge.gameObject.SetActive(true);
		_hitPointGauge.Show();
	}

	public override void HidePlayUI()
	{
		_hitPointGauge.Hide(null);
	}
}
