/*
 * Shows the season panel on My Page. SetData stores the season, block, rank, games and Koshien
 * data, then calls UpdateView. UpdateView picks one of four views from the season flags and turns
 * on only that view's root. The league view compares the player's rank with the Koshien qualifying
 * line, the Koshien view shows a tournament result label, the off-season view counts the days
 * until the league starts, and None hides all three. UpdateView reads only the stored fields, so
 * calling it again refreshes the panel without new data.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Beltelio;
using static Obtero.Const;
using Beltelio.Util;

public class MyPageSeasonViewController : MonoBehaviour
{
	[SerializeField]
	private GameObject _offSeasonRoot;
	[SerializeField]
	private NumberImage _remainDay;
	[SerializeField]
	private GameObject _seasonRoot;
	[SerializeField]
	private UISprite _seasonCurtain;
	[SerializeField]
	private GameObject _seasonEntry;
	[SerializeField]
	private NumberImage _remainRank;
	[SerializeField]
	private GameObject _seasonRankout;
	[SerializeField]
	private NumberImage _rank;
	[SerializeField]
	private GameObject _koshienRoot;
	[SerializeField]
	private UISprite _koshienResult;

	private static readonly string curtain_offseason = "label_seasonoff";
	private static readonly string curtain_rankin = "label_rankin";
	private static readonly string curtain_rankout = "label_rank";

	private static readonly string koshien_curtain_start = "label_koshienstart";
	private static readonly string koshien_1stlose = "label_1stlose";
	private static readonly string koshien_2ndlose = "label_2ndlose";
	private static readonly string koshien_3rdlose = "label_3rdlose";
	private static readonly string koshien_best16 = "label_best16";
	private static readonly string koshien_best8 = "label_best8";
	private static readonly string koshien_best4 = "label_best4";
	private static readonly string koshien_2ndvictory = "label_2ndvictory";
	private static readonly string koshien_victory = "label_victory";

	/// <summary>
	/// Set by each UpdateView and read at its end to turn on one root; None leaves every root off.
	/// </summary>
	private View _currentView;

	/// <summary>
	/// Result labels indexed by the team's win count, one table per bracket size. Each table has
	/// eight entries, so winCount must be 0 to 7. In the largest bracket, zero wins is a
	/// first-round loss; the smaller brackets shift the same labels to the right. Example: winCount
	/// 3 gives koshien_best16 in all three tables.
	/// </summary>
	public static readonly string[] koshienLabelName32 = {string.Empty, string.Empty, koshien_1stlose, 
		koshien_best16,	koshien_best8, koshien_best4, koshien_2ndvictory, koshien_victory};
	public static readonly string[] koshienLabelName64 = {string.Empty, koshien_1stlose, koshien_2ndlose, 
		koshien_best16,	koshien_best8, koshien_best4, koshien_2ndvictory, koshien_victory};
	public static readonly string[] koshienLabelName128 = {koshien_1stlose, koshien_2ndlose, 
		koshien_3rdlose, koshien_best16,	koshien_best8, koshien_best4, koshien_2ndvictory, koshien_victory};

	private SeasonLargeData _seasonData;
	private BlockMinimumData _blockData;
	private long? _currentRank;
	private List<GameData> _games;
	private KoshienEntryTeamLargeData _koshienTeamData;
	private KoshienSpotLargeData _koshienSpot;

	private enum View
	{
		None,
		OffSeason,
		Season,
		Koshien,
	}

	public void SetData (SeasonLargeData seasonData, BlockMinimumData blockData, long? currentRank, List<GameData> games,
	                     KoshienSpotLargeData koshienSpot = null, KoshienEntryTeamLargeData koshienTeamData = null)
	{
		_seasonData = seasonData;
		_blockData = blockData;
		_currentRank = currentRank;
		_games = games;
		_koshienSpot = koshienSpot;
		_koshienTeamData = koshienTeamData;

		UpdateView ();
	}

	public void UpdateView ()
	{
		if (_seasonData != null) {
			if (_seasonData.isLeagueOpen) {
				_currentView = View.Season;

				if (_blockData != null) {
					// The rank shows only when it is positive and a Koshien spot exists; otherwise
					// the entry widget is hidden and the off-season curtain is used.
					if (_currentRank.HasValue && _currentRank.Value > 0 && _koshienSpot != null) {
						long rank = _currentRank.Value;

						_seasonEntry.SetActive (true);

						// The qualifying line includes the additional spots. Example: num 8 and
						// additionalNum 2 give a limit of 10. Rank 10 gets the rank-in curtain;
						// rank 13 gets the rank-out curtain with 3 shown as the remaining gap.
						int koshienLimit = _koshienSpot.num + _koshienSpot.additionalNum;
						// A limit of zero uses the off-season curtain even when the rank is valid.
						if (koshienLimit == 0) {
							_seasonCurtain.spriteName = curtain_offseason;
							_seasonRankout.SetActive (false);
						} else if (rank <= koshienLimit) {
							_seasonCurtain.spriteName = curtain_rankin;
							_seasonRankout.SetActive (false);
						} else {
							_seasonCurtain.spriteName = curtain_rankout;
							_seasonRankout.SetActive (true);
							_remainRank.SetNumber (rank - koshienLimit);
						}

						_rank.SetNumber (rank);
					} else {
						_seasonCurtain.spriteName = curtain_offseason;
						_seasonEntry.SetActive (false);
						_seasonRankout.SetActive (false);
					}
				} else {
					_seasonCurtain.spriteName = curtain_offseason;
					_seasonEntry.SetActive (false);
					_seasonRankout.SetActive (false);
				}

				// Resizes the sprite to the image just chosen.
				_seasonCurtain.MakePixelPerfect ();

			} else if (_seasonData.isKoshienOpen) {
				_currentView = View.Koshien;

				// Users still in the tutorial see no Koshien result.
				if (!MyUserData.Instance.IsPassedTutorial ()) {
					_koshienResult.gameObject.SetActive (false);
				} else if (_koshienTeamData != null) {
					bool hasCandidateGame = false;

					var game = GetGame (_games);
					bool isShownCompleteGame = MyUserData.Instance.gameReadData.IsShownCompleteGame (game);
					if (game != null) {
						// A candidate game is the latest started game that is either before
						// EndGame or whose completion has not been shown yet. While one exists, a
						// team that is no longer alive is not yet treated as out.
						if (game.gameStatus < GameMinimumData.GameStatus.EndGame || !isShownCompleteGame) {
							hasCandidateGame = true;
						}
					}

					_koshienResult.gameObject.SetActive (true);

					// Example: isAlive is false and the latest game ended and was shown, so the
					// result is over; if that game was not yet shown, the start label stays.
					bool isOver = (isShownCompleteGame && _koshienTeamData.winCount >= KoshienData.tournamentTopWinCount)
					    || (!hasCandidateGame && !_koshienTeamData.isAlive);
					// Without block data the bracket size cannot be looked up, so an over result
					// is hidden.
					if (isOver && _blockData == null) {
						_koshienResult.gameObject.SetActive (false);
					} else if (isOver) {
						// 負け時
						int teamCount = KoshienData.GetEntryTeamCount (_seasonData.id, _blockData.leagueId);

						// The bracket table is chosen from the entry count for this season and
						// league.
						if (teamCount > Obtero.Const.koshienRound6EntryNum) {// 128
							_koshienResult.spriteName = koshienLabelName128 [_koshienTeamData.winCount];
						} else if (teamCount > Obtero.Const.koshienRound5EntryNum) {// 64
							_koshienResult.spriteName = koshienLabelName64 [_koshienTeamData.winCount];
						} else { // 32
							_koshienResult.spriteName = koshienLabelName32 [_koshienTeamData.winCount];
						}

					} else {
						_koshienResult.spriteName = koshien_curtain_start;
					}
					_koshienResult.MakePixelPerfect ();
				} else {
					_koshienResult.gameObject.SetActive (false);
				}

			} else {
				_currentView = View.OffSeason;
				// TimeSpan.Days truncates, so the +1 counts a partial day as a whole one: 2 days 5
				// hours shows 3, and 5 hours shows 1.
				var diff = _seasonData.GetRealLeagueStartAt () - DateTimeUtil.Now;

				_remainDay.SetNumber (diff.Days + 1);
			}
		} else {
			_currentView = View.None;
		}

		_offSeasonRoot.gameObject.SetActive (_currentView == View.OffSeason);
		_seasonRoot.gameObject.SetActive (_currentView == View.Season);
		_koshienRoot.gameObject.SetActive (_currentView == View.Koshien);
	}

	// 最新のかあれば取得する
	private GameData GetGame (List<GameData> games)
	{
		GameData candidateGame = null;

		if (games != null && games.Count > 0) {
			// Scans from newest to oldest and returns the latest game past BeforeDecideStartingMember, or null if none
			// has started.
			for (int i = Mathf.Max (games.Count - 1, 0); 0 <= i; --i) {
				// Treats the last element as the newest game.
				var g = games [i];
				if (g.gameStatus > GameMinimumData.GameStatus.BeforeDecideStartingMember) {
					candidateGame = g;
					break;
				}
			}
		}
		return candidateGame;
	}
}
