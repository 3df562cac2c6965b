/*
 * Shows the yell battle result by comparing the two teams' yell counts. More yells than the enemy
 * is a win, and its text names the incentive product; fewer is a loss, and equal counts are a
 * draw. A tutorial game shows the tutorial root instead of the result root, but the sprite and
 * label are still set.
 */
using UnityEngine;
using Obtero;

public class GameResultYellBattle : MonoBehaviour {
	[SerializeField]
	private UISprite _yellBattleResult;
	[SerializeField]
	private UILabel _yellBattleLabel;
	[SerializeField]
	private GameObject _yellBattleResultRoot;
	[SerializeField]
	private GameObject _yellBattleTutorialRoot;

	public void SetUp(Obtero.Models.State.GameState.GameDetailData detail) {
		if(detail.isTutorialGame) {
			_yellBattleResultRoot.gameObject.SetActive(false);
			_yellBattleTutorialRoot.gameObject.SetActive(true);
		} else {
			_yellBattleResultRoot.gameObject.SetActive(true);
			_yellBattleTutorialRoot.gameObject.SetActive(false);
		}


		if(detail.identityYellCount > detail.enemyYellCount) {
			_yellBattleResult.spriteName = "subttl_yell_win";
			_yellBattleLabel.text = string.Format(Localization.instance.Get("game_result_yell_battle_win"), detail.yellBattleIncentive.GetProductName());
		} else if(detail.identityYellCount < detail.enemyYellCount) {
			_yellBattleResult.spriteName = "subttl_yell_lose";
			_yellBattleLabel.text = Localization.instance.Get("game_result_yell_battle_lose");
		} else {
			_yellBattleResult.spriteName = "subttl_yell_draw";
			_yellBattleLabel.text = Localization.instance.Get("game_result_yell_battle_draw");
		}
	}
}
