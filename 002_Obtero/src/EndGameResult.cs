/*
 * Shows the end-of-game result: both teams' names and scores, plus, if both side labels are
 * assigned, which side is the player's team.
 */
using static Obtero.Const;
using UnityEngine;

public class EndGameResult : MonoBehaviour
{
	[SerializeField]
	private UILabel _attackerName;
	[SerializeField]
	private UILabel _defenderName;

	[SerializeField]
	private UILabel _infoLabel_L;
	[SerializeField]
	private UILabel _infoLebel_R;

	[SerializeField]
	private NumberImage _attackerScore;
	[SerializeField]
	private NumberImage _defenderScore;

	public void SetUp(GameInningType myTeamType, string attackerName, string defenderName, int attackerPoint, int defenderPoint)
	{
		_attackerName.text = attackerName;
		_defenderName.text = defenderName;
		_attackerScore.SetNumber(attackerPoint);
		_defenderScore.SetNumber(defenderPoint);

		// Without both side labels assigned, only the names and scores are shown.
		if (_infoLabel_L != null && _infoLebel_R != null)
		{
			string myTeamName = Localization.instance.Get("game_side_name_1");
			string enemyTeamName = Localization.instance.Get("game_side_name_3");

			// Batting first puts the player's team name on the left; otherwise it goes on the
			// right.
			_infoLabel_L.text = (myTeamType == GameInningType.BattingFirst) ? myTeamName : enemyTeamName;
			_infoLebel_R.text = (myTeamType == GameInningType.BattingFirst) ? enemyTeamName : myTeamName;
		}
	}
}
