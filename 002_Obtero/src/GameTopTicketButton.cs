/*
 * Shows one game ticket: its index, start time and the two teams, with an in-game marker while an
 * inning is waiting or being played. A null game hides the whole button and any non-null game
 * turns it back on, so one instance can be reused across refreshes.
 */
using UnityEngine;
using Beltelio.Util;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;

/// <summary>
/// ゲームチケット群のボタン
/// </summary>
public class GameTopTicketButton : MonoBehaviour
{
	/// <summary>
	/// ゲーム中のUIのオブジェクト
	/// </summary>
	[SerializeField] UnityEngine.GameObject _inGame;
	/// <summary>
	/// ゲーム回数の認識用
	/// </summary>
	[SerializeField] private UILabel _gameIndexLabel;
	/// <summary>
	/// 試合時刻の時
	/// </summary>
	[SerializeField] private UILabel _gameHour;
	/// <summary>
	/// 試合時刻の分
	/// </summary>
	[SerializeField] private UILabel _gameMinute;
	/// <summary>
	/// 左側の球団名
	/// </summary>
	[SerializeField] private ShirinkWidthLabel _leftBlockName;
	/// <summary>
	/// 左側のチーム名
	/// </summary>
	[SerializeField] private ShirinkWidthLabel _leftTeamName;
	/// <summary>
	/// 右側の球団名
	/// </summary>
	[SerializeField] private ShirinkWidthLabel _rightBlockName;
	/// <summary>
	/// 右側のチーム名
	/// </summary>
	[SerializeField] private ShirinkWidthLabel _rightTeamName;

	public void SetUp(GameData game)
	{
		if (game == null) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		// Only WaitingInning and PlayInning count as in progress; every other status hides the
		// marker.
		_inGame.SetActive(game.gameStatus == GameData.GameStatus.WaitingInning || game.gameStatus == GameData.GameStatus.PlayInning);
		_gameIndexLabel.text = game.gameIndex.ToString();
		// The hour is unpadded and the minute has two digits, so 9:05 shows as 9 and 05.
		_gameHour.text = string.Format("{0}", game.playAt.Hour);
		_gameMinute.text = string.Format("{0:00}", game.playAt.Minute);
		_leftBlockName.text = game.team.shortBlockName;
		_leftTeamName.text = game.team.shortName;
		_rightBlockName.text = game.otherTeam.shortBlockName;
		_rightTeamName.text = game.otherTeam.shortName;
	}
}
