using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

/// <summary>
/// 甲子園データ.
/// 
/// <para>NHK杯と甲子園のデータを保持するクラス</para>
/// </summary>
public class KoshienData
{
	/// <summary>
	/// 1回戦以前で消えるチーム数
	/// </summary>
	public static readonly int skipPhase = 1;
	
	/// <summary>
	/// 16 強
	/// </summary>
	public static readonly int finlaRound32 = 5;
	/// <summary>
	/// 32 強
	/// </summary>
	public static readonly int finalRound64 = 6;
	/// <summary>
	/// 64 強
	/// </summary>
	public static readonly int finalRound128 = 7;
	
	/// <summary>
	/// ブロック判定に使用する最小勝利数
	/// </summary>
	public static readonly int blockTournamentTopWinCount = 4;
	/// <summary>
	/// 優勝判定に使用する最低限の勝利数 
	/// </summary>
	public static readonly int tournamentTopWinCount = 7;

	/// <summary>
	/// The seasonId.
	/// </summary>
	/// <value>The season identifier.</value>
	public int seasonId { get; set; }
	/// <summary>
	/// The leagueId.
	/// </summary>
	/// <value>The league identifier.</value>
	public int leagueId { get; set; }
	/// <summary>
	/// The section.
	/// </summary>
	/// <value>The section.</value>
	public int section { get; set; }

	/// <summary>
	/// The newspaper image name.
	/// </summary>
	/// <value>The newspaper image name.</value>
	public string newspaperImageName { get; set; }

	/// <summary>
	/// 現在表示中の新聞データがあるかどうか
	/// </summary>
	public bool hasNewspaper { get { return !string.IsNullOrEmpty (this.newspaperImageName); } }

	/// <summary>
	/// Games and entry teams are set from a response; the queries below assume they are non-null.
	/// </summary>
	private List<KoshienGameDetailData> _koshienGames;

	public List<KoshienGameDetailData> koshienGames { get { return _koshienGames; } set { _koshienGames = value; } }

	private List<KoshienEntryTeamDetailData> _koshienEntryTeams;

	public List<KoshienEntryTeamDetailData> koshienEntryTeams { get { return _koshienEntryTeams; } set { _koshienEntryTeams = value; } }

	private SeasonLargeData _season;
	
	/// <summary>
	/// Falls back to the current season while none was set, so it never returns null unless that is
	/// also null.
	/// </summary>
	public SeasonLargeData season { get { return this._season == null ? MasterDataManager.currentSeason : this._season; } set { this._season = value; } }

	/// <summary>
	/// シーズンから大会の参加数を取得する
	/// </summary>
	public int GetEntryTeamCount ()
	{
		// Uses the season id stored here, not the season property.
		return KoshienData.GetEntryTeamCount (this.seasonId, this.leagueId);
	}

	/// <summary>
	/// シーズンと種別から参加数を取得する
	/// </summary>
	/// <param name="seasonId"></param>
	/// <returns></returns>
	public static int GetEntryTeamCount (int seasonId, int leagueId)
	{
		// An unknown season gives the round-6 entry count.
		SeasonLargeData season = MasterDataManager.GetSeason (seasonId);
		if (season != null) {
			return season.GetKoshienTotalSpotNum (leagueId);
		}
		return Const.koshienRound6EntryNum;
	}

	/// <summary>
	/// シーズンと種別から最終ラウンドを取得する
	/// </summary>
	/// <param name="seasonId"></param>
	/// <returns></returns>
	public static int GetFinalRound (int seasonId, int leagueId)
	{
		// Entry count picks the last round: up to the round-5 count gives 5, up to the round-6
		// count gives 6, more gives 7.
		int koshienEntryTeamNum = KoshienData.GetEntryTeamCount (seasonId, leagueId);
		if (koshienEntryTeamNum <= Const.koshienRound5EntryNum) {
			return KoshienData.finlaRound32;
		} else if (koshienEntryTeamNum <= Const.koshienRound6EntryNum) {
			return KoshienData.finalRound64;
		}
		return KoshienData.finalRound128;
	}

	/// <summary>
	/// Defaults to season 1, league 1, section 0 and no newspaper.
	/// </summary>
	public KoshienData ()
	{
		this.seasonId = 1;
		this.leagueId = 1;
		this.section = 0;
		this.newspaperImageName = string.Empty;
	}
	
	/// <summary>
	/// Shallow copy: the game and team lists are shared with the source. A null source leaves every
	/// field at its language default, seasonId 0 included.
	/// </summary>
	public KoshienData (KoshienData data)
	{
		if (data != null) {
			this.koshienGames = data.koshienGames;
			this.koshienEntryTeams = data.koshienEntryTeams;
			// Copies the resolved season, so a null source season becomes the current season.
			this.season = data.season;
			this.seasonId = data.seasonId;
			this.leagueId = data.leagueId;
			this.section =data.section;
			this.newspaperImageName = data.newspaperImageName;
		}
	}
	
	/// <summary>
	/// Parses the format written by GetInitString, e.g. "seasonId=10,leagueId=1,section=0". Keys
	/// absent from the string keep the defaults set first; a non-numeric value throws.
	/// </summary>
	public void InitWithString (string str)
	{
		this.seasonId = 1;
		// Without a league on the user, league 1 is assumed.
		this.leagueId = MyUserData.Instance.league != null ? MyUserData.Instance.league.id : 1;
		this.section = 0;
		
		/*{seasonId=10, leagueId=1, section=0}*/
		String[] s1 = str.Split (',');
		var key = "";
		foreach (var item in s1) {
			key = "seasonId=";
			// Substring match: a token holding the key anywhere is parsed from just after it.
			if (item.IndexOf(key) >= 0) {
				var seasonIdText = item.Substring (item.IndexOf (key) + key.Length);
				Debug.Log (seasonIdText);
				this.seasonId = Int32.Parse (seasonIdText);
			}
			key = "leagueId=";
			if (item.IndexOf(key) >= 0) {
				var leagueIdText = item.Substring (item.IndexOf (key) + key.Length);
				Debug.Log (leagueIdText);
				this.leagueId = Int32.Parse (leagueIdText);
			}
			key = "section=";
			if (item.IndexOf(key) >= 0) {
				var sectionText = item.Substring (item.IndexOf (key) + key.Length);
				Debug.Log (sectionText);
				this.section = Int32.Parse (sectionText);
			}
		}
	}

	public static string GetInitString(int seasonId, int leagueId, int section = 0) {
		return "seasonId=" + seasonId + ",leagueId=" + leagueId + ",section=" + section;
	}
	
	/// <summary>
	/// seasonId, leagueId and section are left unchanged; only the season object and lists are
	/// replaced.
	/// </summary>
	public void SetContent (KoshienTournamentResponse content)
	{
		this.season = content.season;
		this.koshienGames = content.koshienGames;
		this.koshienEntryTeams = content.koshienEntryTeams;
		this.newspaperImageName = content.newspaperImageName;
	}
	
	/// <summary>
	/// トーナメントゲームデータを、インデックス順にソートして返す
	/// </summary>
	/// <returns>The koshien game details.</returns>
	/// <param name="section">指定したセクションのトーナメント一覧</param>
	public List<KoshienGameDetailData> GetGameDetails (int section)
	{
		// Returns a new list, so sorting it does not reorder the stored games.
		List<KoshienGameDetailData> games = this._koshienGames.FindAll (delegate(KoshienGameDetailData a) {
			return a.section == section;
		});
		//ソート
		games.Sort (delegate(KoshienGameDetailData a, KoshienGameDetailData b) {
			// Ascending by tournamentIndex; subtraction is fine for small index values.
			return a.tournamentIndex - b.tournamentIndex;
		});
		return games;
	}
	
	/// <summary>
	/// ブロック内のチーム一覧を順位順にソートして返す.
	/// </summary>
	/// <returns>The block teams.</returns>
	/// <param name="section">Section.</param>
	public List<KoshienEntryTeamDetailData> GetSectionTeams (int section)
	{
		// Ascending by place, so the first entry is the block leader.
		List<KoshienEntryTeamDetailData> teams = this._koshienEntryTeams.FindAll (delegate(KoshienEntryTeamDetailData a) {
			return a.section == section;
		});
		teams.Sort (delegate(KoshienEntryTeamDetailData a, KoshienEntryTeamDetailData b) {
			return a.place - b.place;
		});
		return teams;
	}
	
	/// <summary>
	/// チーム一覧から勝利数が一番多い値を返す.
	/// </summary>
	/// <returns>The max win count.</returns>
	public int GetSectionMaxWinCount ()
	{
		// Across all sections; 0 when the team list is empty.
		int max = 0;
		foreach (KoshienEntryTeamDetailData team in this._koshienEntryTeams) {
			if (team.winCount > max) {
				max = team.winCount;
			}
		}
		return max;
	}
	
	/// <summary>
	/// ブロックの勝利数一番多い値を返す.
	/// </summary>
	/// <returns>The max win count.</returns>
	/// <param name="section">Section.</param>
	public int GetSectionMaxWinCount (int section)
	{
		int max = 0;
		List<KoshienEntryTeamDetailData> teams = this.GetSectionTeams (section);
		foreach (KoshienEntryTeamDetailData team in teams) {
			if (team.winCount > max) {
				max = team.winCount;
			}
		}
		return max;
	}
	
	/// <summary>
	/// ブロックの決勝に上がったチーム.
	/// </summary>
	/// <returns>The block top team.</returns>
	/// <param name="section">Section.</param>
	public KoshienEntryTeamDetailData GetSectionTopTeam (int section)
	{
		// First team in place order with at least 4 wins; null when no team reached that.
		return GetSectionTeams (section).Find (delegate(KoshienEntryTeamDetailData a) {
			return a.winCount >= KoshienData.blockTournamentTopWinCount;
		});
	}
	
	/// <summary>
	/// 優勝校を返す。
	/// </summary>
	public KoshienEntryTeamDetailData GetTopTeam ()
	{
		// Exact match on 7 wins; null until the final has been decided.
		return _koshienEntryTeams.Find (delegate(KoshienEntryTeamDetailData a) {
			return a.winCount == KoshienData.tournamentTopWinCount;
		});
	}

	/// <summary>
	/// 準優勝校を返す。
	/// </summary>
	public KoshienEntryTeamDetailData GetFinishSecondTeam ()
	{
		// Exactly 6 wins, so the champion is excluded.
		return _koshienEntryTeams.Find (delegate(KoshienEntryTeamDetailData a) {
			return a.winCount == KoshienData.tournamentTopWinCount - 1;
		});
	}

	/// <summary>
	/// ベスト４校リストを返す
	/// </summary>
	public List<KoshienEntryTeamDetailData> GetBest4Teams ()
	{
		// At least 5 wins, which includes the finalists.
		return GetOverWinCountTeam (tournamentTopWinCount - 2);
	}

	/// <summary>
	/// ベスト８校リストを返す
	/// </summary>
	public List<KoshienEntryTeamDetailData> GetBest8Teams ()
	{
		return GetOverWinCountTeam (tournamentTopWinCount - 3);
	}

	/// <summary>
	/// 指定した勝利数以上現在も残っている学校のリストを取得します。
	/// </summary>
	/// <returns>チームリスト</returns>
	/// <param name="winCount">勝利回数</param>
	public List<KoshienEntryTeamDetailData> GetOverWinCountTeam (int winCount)
	{
		// Counts wins only; returns an empty list, not null, when none qualify.
		return _koshienEntryTeams.FindAll (delegate(KoshienEntryTeamDetailData a) {
			return a.winCount >= winCount;
		});
	}

	/// <summary>
	/// Whether any koshien/nhk game is still in progress.
	/// </summary>
	/// <returns><c>true</c>, if a game is in progress, <c>false</c> otherwise.</returns>
	public bool IsInProgress ()
	{
		foreach (KoshienGameDetailData game in this.koshienGames) {
			// Statuses 1 through 4 inclusive count as in progress.
			if (1 <= (int)game.gameStatus && (int)game.gameStatus <= 4) {
				return true;
			}
		}
	
		return false;
	}

	//この下はページャありのKoshienList系のメソッド
	public PagerData historyPager { get; private set; }
	
	/// <summary>
	/// History rows keyed by page number, starting from 1.
	/// </summary>
	private Dictionary<int, List<KoshienEntryTeamHistoryData>> _historyPages = new Dictionary<int, List<KoshienEntryTeamHistoryData>>();
	
	/// <summary>
	/// Clears the history.
	/// </summary>
	public void ClearHistory ()
	{
		// Also drops the pager, unlike ClearDatas which keeps it.
		this._historyPages.Clear ();
		this.historyPager = null;
	}

	/// <summary>
	/// Clears the datas.
	/// </summary>
	public void ClearDatas()
	{
		this._historyPages.Clear ();
	}

	/// <summary>
	/// Gets the page data.
	/// </summary>
	/// <returns>The page data.</returns>
	/// <param name="page">ページ数（１～）</param>
	public List<KoshienEntryTeamHistoryData> GetPageData (int page)
	{
		if (this._historyPages.ContainsKey (page)) {
			return this._historyPages [page];
		}
		return null;
	}
	
	/// <summary>
	/// 指定したページでページャを取得する
	/// </summary>
	/// <param name="response">Response.</param>
	public void StoreResponse (KoshienListResponse response)
	{
		// A page fetched again overwrites the stored one; the pager always becomes the latest
		// response's.
		this._historyPages [response.pager.currentPage] = response.koshienEntryTeams;
		this.historyPager = response.pager;
	}
	
	/// <summary>
	/// ページ毎の行数を取得する
	/// </summary>
	/// <returns>The page rows.</returns>
	/// <param name="page">Page.</param>
	public int GetPageRows (int page)
	{
		List<KoshienEntryTeamHistoryData> list = this.GetPageData (page);
		// A page never fetched counts as 0 rows.
		return null != list ? list.Count : 0;
	}
}
