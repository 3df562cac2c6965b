/*
 * Fills a scorebook result icon: the label shows the localized text for the result code and the
 * sprite is tinted by the kind of result.
 */
using UnityEngine;

using Obtero.Models.Data;
using static Obtero.Const;

public class GameResultIcon : MonoBehaviour
{
	[SerializeField]
	UISprite _sprite;

	[SerializeField]
	UILabel _label;

	public void SetUp(int resultCode)
	{
		var text = Localization.instance.Get("game_scorebook_result_" + resultCode);
		_label.text = text;

		// Texts longer than three characters drop to font size 24; a two-character text, for
		// example, keeps 30.
		if (text.Length > 3)
		{
			_label.fontSize = 24;
		}
		else
		{
			_label.fontSize = 30;
		}

		_label.color = ColorSelector.GetColorByName("white");

		// Hits, home runs, successful steals, successful safety bunts and both back-home outcomes
		// share the hit tint; walks get their own; every other code falls to the default tint.
		switch (ScorebookData.GetCode(resultCode))
		{
			case ScoreBookResult.Hit_single:
			case ScoreBookResult.Hit_double:
			case ScoreBookResult.Hit_triple:
			case ScoreBookResult.Homerun:
			case ScoreBookResult.Infield_hit:
			case ScoreBookResult.Homerun_with_fine_play:
			case ScoreBookResult.Steal_success:
			case ScoreBookResult.Steal_third_success:
			case ScoreBookResult.Double_steal_success:
			case ScoreBookResult.Safety_bunt_success:
			case ScoreBookResult.Back_home_success:
			case ScoreBookResult.Back_home_fail:
				_sprite.color = ColorSelector.GetColorByName("icon_game_result_hit");
				break;
			case ScoreBookResult.Walk:
				_sprite.color = ColorSelector.GetColorByName("icon_game_result_walk");
				break;
			default:
				_sprite.color = ColorSelector.GetColorByName("icon_game_result_default");
				break;
		}
	}
}
