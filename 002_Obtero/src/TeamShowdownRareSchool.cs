/*
 * Plays the rival entry sequence. Setup moves one smoke effect under each avatar and points its
 * RenderQueueAdjuster at that avatar's depth widget. Show starts CoShow, which enters the avatars
 * in TeamShowdownRivalAvatarController.enterOrders order 0.2s apart and waits until every started
 * Enter has called back. It then returns all smokes under this object, fires the completion
 * callback once and deactivates. Without a valid Setup, Show logs an error, completes immediately
 * and returns null.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チーム対抗戦登場演出コンポーネント
/// </summary>
public class TeamShowdownRareSchool : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// 登場演出完了時のコールバック定義
	/// </summary>
	public delegate void OnCompleteDelegate();

	#region SerializeField

	/// <summary> 煙オブジェクト </summary>
	[SerializeField]
	private ParticleSystem[] _smokes;

	#endregion

	#region privateフィールド

	/// <summary> 煙を管理するRenderQueueAdjuster </summary>
	private List<RenderQueueAdjuster> _smokeRenders;

	/// <summary>
	/// 演出対象のオブジェクト
	/// </summary>
	private TeamShowdownRivalAvatar[] _playerAvatars;

	/// <summary>
	/// 表示コルーチン
	/// </summary>
	private IEnumerator _coShow;

	/// <summary>
	/// 表示完了時のデリゲート
	/// </summary>
	private OnCompleteDelegate _onShowComplete;

	#endregion

	/// <summary>
	/// 指定した要素でセットアップ
	/// </summary>
	/// <param name="playerAvatars"> 演出対象のアバターオブジェクト </param>
	/// <param name="avatarPositions"> 演出対象のアバターオブジェクトの妥当なUIDepth情報が入ったビュー </param>
	public void Setup(TeamShowdownRivalAvatar[] playerAvatars, TeamShowdownAvatarPosition[] avatarPositions)
	{
		// A failed setup nulls the avatars so that a later Show completes at once.
		if (playerAvatars == null || playerAvatars.Length == 0 || avatarPositions == null || avatarPositions.Length == 0)
		{
			Debug.LogError("invalid setup TeamShowdownRareSchoolAvatar");
			_playerAvatars = null;
			return;
		}

		// Built once. Smoke i pairs with avatar i and position i, so _smokes and avatarPositions
		// need at least as many entries as playerAvatars.
		if (_smokeRenders == null)
		{
			_smokeRenders = new List<RenderQueueAdjuster>();
			foreach (var smoke in _smokes)
			{
				_smokeRenders.Add(smoke.gameObject.GetComponent<RenderQueueAdjuster>());
			}
		}

		_playerAvatars = playerAvatars;

		// 演出対象のアバターの煙エフェクトにDepthを与える
		for (int i = 0; i < _playerAvatars.Length; i++)
		{
			if (playerAvatars[i] == null)
				continue;

			// Null avatar slots are skipped and leave their smoke where it is.
			_smokeRenders[i].transform.parent = playerAvatars[i].transform;
			_smokeRenders[i].transform.localPosition = new Vector3(0.0f, -70.0f, 0.0f);
			_smokeRenders[i].transform.localScale = Vector3.one;

			_smokeRenders[i].targetWidget = avatarPositions[i].avatarDepth;
		}
	}

	/// <summary>
	/// 登場演出を開始
	/// </summary>
	/// <param name="onComplete">演出完了時に呼ばれるコールバック</param>
	public Coroutine Show(OnCompleteDelegate onComplete = null)
	{
		_onShowComplete = onComplete;

		if (_playerAvatars == null)
		{
			Debug.LogError("Call Setup first!");
			OnShowComplete();
			return null;
		}

		if (_coShow != null) StopCoroutine(_coShow);

		_coShow = CoShow();
		return StartCoroutine(_coShow);
	}

	/// <summary>
	/// 表示コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator CoShow()
	{
		// Counts Enter calls that have not yet called back.
		var showCounter = 0;

		// アバターがいなかったらそこは演出のウェイト無視
		var enterOrders = TeamShowdownRivalAvatarController.enterOrders;
		for (var i = 0; i < enterOrders.Length; i++)
		{
			// This bounds the loop index, so with three avatars only the first three entries of
			// enterOrders are used.
			if (i < 0 || _playerAvatars.Length <= i) continue;
			if (_playerAvatars[enterOrders[i]] == null) continue;

			// Incremented before Enter, so a callback that fires inside Enter still brings the
			// count back to zero.
			showCounter++;
			_playerAvatars[enterOrders[i]].Enter(delegate { --showCounter; });

			yield return new WaitForSeconds(0.2f);
		}
		// Completion depends on every started Enter invoking its callback.
		while (0 < showCounter)
		{
			yield return null;
		}

		// RenderQueueAdjusterオブジェクトをシーンの親に移動する
		for (int i = 0; i < _smokeRenders.Count; i++)
		{
			// Every smoke is reparented, including any that Setup left in place.
			_smokeRenders[i].transform.parent = transform;
		}

		OnShowComplete();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 登場演出の完了時コールバック
	/// </summary>
	private void OnShowComplete()
	{
		if (_onShowComplete != null)
		{
			_onShowComplete();
			_onShowComplete = null;
		}
	}

	public override void Format()
	{
		base.Format();
		_onShowComplete = null;
	}
}
