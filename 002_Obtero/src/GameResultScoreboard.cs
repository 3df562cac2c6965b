/*
 * Draws a two-row line score, one row per team, each with a name, one cell per inning and a total.
 * Callers pick a row with a GameInningType, whose Index() chooses the row, and pass inning numbers
 * starting at 1; negative indexes and negative scores are ignored. SetupPlayedData fills a range
 * of innings from the game detail. It zeroes the skipped phases of non-final Koshien games and, on
 * the last inning, may mark the bottom half with X.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;

public class GameResultScoreboard : MonoBehaviour {

	[System.Serializable]
	public class ScoreboardTeam {
		[SerializeField]
		private SpacingLabel _teamName;
		[SerializeField]
		private List<UILabel> _scores;
		[SerializeField]
		private UILabel _totalScore;

		public SpacingLabel teamName {
			get { return _teamName; }
		}

		public List<UILabel> scores {
			get { return _scores; }
		}

		public UILabel totalScore {
			get { return _totalScore; }
		}

		/// <summary>A row as the scene file filled it: the name, a cell for each of the nine innings and the total.</summary>
		public ScoreboardTeam(Transform parent) {
			_teamName = NGUITools.AddChild<SpacingLabel>(parent.gameObject);
			_scores = new List<UILabel>();
			for (int i = 0; i < 9; i++) _scores.Add(NGUITools.AddChild<UILabel>(parent.gameObject));
			_totalScore = NGUITools.AddChild<UILabel>(parent.gameObject);
		}

		public void Reset() {
			_teamName.text = string.Empty;

			foreach(UILabel label in _scores) {
				label.text = string.Empty;
			}

			_totalScore.text = string.Empty;
		}
	}

	[SerializeField]
	private List<ScoreboardTeam> _teamScores;

	void Awake() {
		// A row for each team, batting first then fielding first, as the scene file filled the board.
		for (int i = _teamScores.Count; i < 2; i++) _teamScores.Add(new ScoreboardTeam(transform));
	}

	/// <summary>
	/// Start blanks every label, so any value set before Start runs is cleared.
	/// </summary>
	private void Start() {
		foreach(var teamScore in _teamScores) {
			teamScore.Reset();
		}
	}

	public void SetScore(GameInningType inningType, int inning, int score) {
		var teamIndex = inningType.Index();

		if(teamIndex < 0) {
			return;
		}

		var teamScore = _teamScores[teamIndex];
		var scoreIndex = inning - 1;

		if(scoreIndex < 0) {
			return;
		}

		if(score >= 0) {
			teamScore.scores[scoreIndex].text = score.ToString();

			// Scores of 10 or more are squeezed to 0.7 width to fit two digits. Nothing in this
			// class restores that scale, so a cell once squeezed stays narrow.
			if(score >= 10) {
				teamScore.scores[scoreIndex].transform.localScale = new Vector3(0.7f, 1.0f, 1.0f);
			}
		}
	}

	public void SetTotalScore(GameInningType inningType, int totalScore) {
		var teamIndex = inningType.Index();

		if(teamIndex < 0) {
			return;
		}

		var teamScore = _teamScores[teamIndex];

		if(totalScore >= 0) {
			teamScore.totalScore.text = totalScore.ToString();

			// Totals are squeezed only at 100 or more, when they need three digits.
			if(totalScore >= 100) {
				teamScore.totalScore.transform.localScale = new Vector3(0.7f, 1.0f, 1.0f);
			}
		}
	}

	public void SetTeamName(GameInningType inningType, string name) {
		var teamIndex = inningType.Index();

		if(teamIndex < 0) {
			return;
		}

		_teamScores[teamIndex].teamName.text = name;
	}

	/// <summary>
	/// 裏がサヨナラで終わる場合に　X　表示にするためのメソッド
	/// 試合終了後に、得点を表示させているのでここでは　X　に
	/// </summary>
	/// <param name="inning">Inning.</param>
	public void SetScoreX(GameInningType inningType, int inning) {
		var teamIndex = inningType.Index();

		if(teamIndex < 0) {
			return;
		}

		var scoreIndex = inning - 1;

		if(scoreIndex < 0) {
			return;
		}

		// Only the text changes here; the cell keeps whatever scale it already had.
		_teamScores[teamIndex].scores[scoreIndex].text = "X";
	}

	/// <summary>
	/// サヨナラゲームを　12X　なように得点とまとめて表示するときに使用
	/// </summary>
	/// <param name="inning">Inning.</param>
	public void SetScoreWithX(GameInningType inningType, int inning, int score) {
		var teamIndex = inningType.Index();

		if(teamIndex < 0) {
			return;
		}

		var scoreIndex = inning - 1;

		if(scoreIndex < 0) {
			return;
		}

		// For example, a bottom half ending with 2 runs shows "2X" at 0.7 width.
		_teamScores[teamIndex].scores[scoreIndex].text = string.Format("{0}X", score);
		_teamScores[teamIndex].scores[scoreIndex].transform.localScale = new Vector3(0.7f, 1.0f, 1.0f);
	}
		

	/// <summary>
	/// スコアボードの初期表示用
	/// </summary>
	/// <param name="detail">Detail.</param>
	/// <param name="startInning">Start inning.</param>
	/// <param name="endInning">End inning.</param>
	public void SetupPlayedData(Obtero.Models.State.GameState.GameDetailData detail, int startInning = 1, int endInning = 10) {
		for(var i = startInning; i <= endInning; i ++) {
			var battingFirstScore = detail.GetInningScore(GameInningType.BattingFirst, i);
			var fieldFirstScore = detail.GetInningScore(GameInningType.FieldFirst, i);

			// In a non-final Koshien game, innings whose phase is at or below
			// KoshienData.skipPhase show 0 for both teams, and the check below skips their
			// last-inning handling.
			if(detail.data.IsKoshienGame() && !detail.data.IsKoshienFinalGame() && Obtero.Models.State.GameState.GetPhase(i) <= KoshienData.skipPhase) {
				battingFirstScore = 0;
				fieldFirstScore = 0;
			}

			SetScore(GameInningType.BattingFirst, i, battingFirstScore);
			SetScore(GameInningType.FieldFirst, i, fieldFirstScore);

			if(detail.data.IsKoshienGame() && !detail.data.IsKoshienFinalGame() && Obtero.Models.State.GameState.GetPhase(i) <= KoshienData.skipPhase) {
				continue;
			}

			// On the last inning, a null scorebook list for the bottom half shows X. If the last
			// entry of the list has fewer than three outs, the cell shows the bottom score
			// followed by X. An empty list, or three outs, keeps the plain score.
			if(i == endInning) {
				// サヨナラゲームかどうかわからないので裏のスコアボードを表示する
				var scoreboardData = detail.GetScorebookDataList(GameInningType.FieldFirst, i);

				if(scoreboardData == null) {
					// なかったら　X　表示
					SetScoreX(GameInningType.FieldFirst, i);
				} else {
					if(scoreboardData.Count > 0) {
						var scorebookData = scoreboardData[scoreboardData.Count - 1];

						if(scorebookData.outCount < 3) {
							// スリーアウトになっていなかったら　裏の得点をまとめて表示
							SetScoreWithX(GameInningType.FieldFirst, i, fieldFirstScore);
						}
					}
				}
			}
		}
	}
}
