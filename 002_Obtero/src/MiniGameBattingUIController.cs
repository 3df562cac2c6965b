/*
 * Batting-specific UI on top of the shared mini-game UI. Setup hides all four onomatope objects,
 * picks the captain or normal pair for home run and strike from the current mini-game, and in team
 * showdown moves the ball status gauge. The Show methods activate and play the chosen pair, so
 * Setup must run before them.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Models;
using Obtero.Models.Data;

public class MiniGameBattingUIController : MiniGameUIController {
	#region dependency injection
	[SerializeField] MiniGameOnomatope _normalOnomatopeHomerun = null;
	[SerializeField] MiniGameOnomatope _normalOnomatopeStrike = null;
	[SerializeField] MiniGameOnomatope _captainOnomatopeHomerun = null;
	[SerializeField] MiniGameOnomatope _captainOnomatopeStrike = null;
	[SerializeField] MiniGameBallStatus _ballStatus = null;
	#endregion dependency injection

	/// <summary>
	/// Both point at either the captain or the normal objects and stay null until Setup runs.
	/// </summary>
	private MiniGameOnomatope _onomatopeHomerun;
	private MiniGameOnomatope _onomatopeStrike;

	#region envet
	public override void Setup (MiniGameScene.SceneParam param, MiniGameTap.OnClick onClickRect, MiniGameTap.OnClick onClickButton)
	{
		base.Setup (param, onClickRect, onClickButton);

		_normalOnomatopeHomerun.gameObject.SetActive (false);
		_normalOnomatopeStrike.gameObject.SetActive (false);
		_captainOnomatopeHomerun.gameObject.SetActive (false);
		_captainOnomatopeStrike.gameObject.SetActive (false);

		MiniGameState miniGameState = MiniGameHelper.GetMiniGameState ();
		if ( miniGameState.miniGame.IsCaptain()) {
			_onomatopeHomerun = _captainOnomatopeHomerun;
			_onomatopeStrike = _captainOnomatopeStrike;
		} else {
			_onomatopeHomerun = _normalOnomatopeHomerun;
			_onomatopeStrike = _normalOnomatopeStrike;
		}

		// In team showdown the gauge goes to (-165, 124) with a safe area and to (-165, 149)
		// without one.
		if (miniGameState.miniGame.IsTeamShowdown ()) {
			// チームショーダウンの場合はゲージを下げる
			_ballStatus.transform.localPosition = new Vector3 (-165, CameraManager.hasSafeArea ? 124 : 149, 0);
		}
	}
	#endregion event

	public void ShowOnomatopeHomerun() {
		_onomatopeHomerun.gameObject.SetActive (true);
		_onomatopeHomerun.Play ();
	}

	public void ShowOnomatopeStrike() {
		_onomatopeStrike.gameObject.SetActive (true);
		_onomatopeStrike.Play ();
	}

	public void ShowBallStatus( ThrowType type ) {
		_ballStatus.Show (type);
	}

	public void HideBallStatus() {
		_ballStatus.Hide();
	}
}
