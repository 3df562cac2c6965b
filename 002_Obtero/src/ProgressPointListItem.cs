/*
 * Score row placed after a run-scoring entry: it shows both teams' names and scores and highlights
 * the batting side. The attacker gets the select color names and the other side the nonselect
 * ones. An attacker value other than BattingFirst or FieldFirst leaves the colors as they were.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;

public class ProgressPointListItem : ProgressBaseListItem
{
	[SerializeField] private UIDragScrollView _scrollview;
	[SerializeField] private UILabel _battingFirstName;
	[SerializeField] private NumberImage _battingFirstScore;
	[SerializeField] private UILabel _fieldFirstName;
	[SerializeField] private NumberImage _fieldFirstScore;

	public void SetUp(string battingFirstName, string fieldFirstName, int battingFirstScore, int fieldFirstScore, GameInningType attacker)
	{
		_battingFirstName.text = battingFirstName;
		_fieldFirstName.text = fieldFirstName;
		_battingFirstScore.SetNumber(battingFirstScore);
		_fieldFirstScore.SetNumber(fieldFirstScore);


		if (attacker == GameInningType.BattingFirst)
		{
			_battingFirstName.color = ColorSelector.GetColorByName("txt_game_result_select_inning_team_name");
			_fieldFirstName.color = ColorSelector.GetColorByName("txt_game_result_nonselect_inning_team_name");
			_battingFirstScore.color = ColorSelector.GetColorByName("txt_game_result_select_inning_team_score");
			_fieldFirstScore.color = ColorSelector.GetColorByName("txt_game_result_nonselect_inning_team_score");
		}
		else if (attacker == GameInningType.FieldFirst)
		{
			_battingFirstName.color = ColorSelector.GetColorByName("txt_game_result_nonselect_inning_team_name");
			_fieldFirstName.color = ColorSelector.GetColorByName("txt_game_result_select_inning_team_name");
			_battingFirstScore.color = ColorSelector.GetColorByName("txt_game_result_nonselect_inning_team_score");
			_fieldFirstScore.color = ColorSelector.GetColorByName("txt_game_result_select_inning_team_score");
		}

		// Looked up on every SetUp, so the drag target follows the row's current parent after a
		// pooled row is moved back into the table; UIDragScrollView then passes drags on this row
		// to that scroll view.
		_scrollview.scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}
