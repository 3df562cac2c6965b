/*
 * Caches profile screen data between screen changes. Team and player ranking responses are stored
 * page by page, along with the latest pager, own ranking and revision id. It also keeps one team's
 * score record and picks the team top scene. Store methods fill the caches from server responses,
 * and Get methods read them back, giving null or zero for pages not yet stored. Each Clear method
 * resets one ranking kind only.
 */
using System.Collections.Generic;

using UnityEngine;

using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Models.State
{
    public class ProfileState : IBaseState
    {
        #region declaration

        /// <summary>
        /// Holds score data for one team only; SetTargetTeamScore replaces it, and readers must
        /// pass the matching team id.
        /// </summary>
        private TeamScoreInfo _targetTeamScoreInfo;

        /// <summary>
        /// Ranking rows keyed by page number, filled by the Store methods.
        /// </summary>
        private Dictionary<int, List<TeamRankingData>> _teamRankingPages = new Dictionary<int, List<TeamRankingData>>();
        private Dictionary<int, List<SeasonPlayerRankingDetailData>> _playerRankingPages = new Dictionary<int, List<SeasonPlayerRankingDetailData>>();

        /// <summary>
        /// Nullable so the Clear methods can set null; the public properties read null as 0, so a
        /// cleared state and a new one both report 0.
        /// </summary>
        private int? _seasonTeamRankingRevisionId = 0;
        private int? _seasonPlayerRankingRevisionId = 0;
        #endregion declaration

        public ProfileState()
        {
            // Starts as an empty list so callers can add to it without a null check.
            teamPlayerDatas = new List<TeamPlayerMinimumData>();
            _targetTeamScoreInfo = null;
        }

        #region property
        public List<TeamPlayerMinimumData> teamPlayerDatas { get; set; }

        public PagerData teamRankingPager { get; private set; }
        public PagerData playerRankingPager { get; private set; }

        public int seasonTeamRankingRevisionId { get { return _seasonTeamRankingRevisionId.HasValue ? _seasonTeamRankingRevisionId.Value : 0; } private set { _seasonTeamRankingRevisionId = value; } }
        public int seasonPlayerRankingRevisionId { get { return _seasonPlayerRankingRevisionId.HasValue ? _seasonPlayerRankingRevisionId.Value : 0; } private set { _seasonPlayerRankingRevisionId = value; } }

        public SeasonPlayerRankingLargeData ownPlayerRanking { get; private set; }
        public TeamRankingNormalData ownTeamRanking { get; private set; }
        #endregion property

        #region public funcion
        /// <summary>
        /// Resets only team ranking data; the player ranking caches are left as they are.
        /// </summary>
        public void ClearTeamRankingDatas()
        {
            _teamRankingPages.Clear();
            _seasonTeamRankingRevisionId = null;
            ownTeamRanking = null;
            teamRankingPager = null;
        }

        public void ClearPlayerRankingDatas()
        {
            _playerRankingPages.Clear();
            _seasonPlayerRankingRevisionId = null;
            ownPlayerRanking = null;
            playerRankingPager = null;
        }

        public void StoreTeamRankingResponse(ProfileTeamRankingResponse response)
        {
            // Storing the same page again overwrites its rows; the pager, own ranking and revision
            // id always take the values of the latest response.
            _teamRankingPages[response.pager.currentPage] = response.teamRankings;
            teamRankingPager = response.pager;
            ownTeamRanking = response.seasonTeamRanking;
            _seasonTeamRankingRevisionId = response.seasonRankingRevisionId;
        }

        public void StorePlayerRankingResponse(ProfileRankingResponse response)
        {
            _playerRankingPages[response.pager.currentPage] = response.playerRankings;
            playerRankingPager = response.pager;
            ownPlayerRanking = response.seasonPlayerRanking;
            _seasonPlayerRankingRevisionId = response.seasonRankingRevisionId;
        }

        public List<TeamRankingData> GetTeamRankingPageData(int page)
        {
            // Returns null for a page that was never stored; GetTeamRankingPageRows turns that
            // into 0 rows.
            return _teamRankingPages.ContainsKey(page) ? _teamRankingPages[page] : null;
        }

        public List<SeasonPlayerRankingDetailData> GetPlayerRankingPageData(int page)
        {
            return _playerRankingPages.ContainsKey(page) ? _playerRankingPages[page] : null;
        }

        public int GetTeamRankingPageRows(int page)
        {
            List<TeamRankingData> rankings = GetTeamRankingPageData(page);
            return rankings != null ? rankings.Count : 0;
        }

        public int GetPlayerRankingPageRows(int page)
        {
            List<SeasonPlayerRankingDetailData> rankings = GetPlayerRankingPageData(page);
            return rankings != null ? rankings.Count : 0;
        }

        /// <summary>
        /// ソート順からページ番号を算出
        /// </summary>
        /// <param name="sortOrder">ソート順</param>
        /// <returns>ページ番号(見つからない場合は-1)</returns>
        public int GetTeamRankingPageNo(int sortOrder)
        {
            // A negative sort order is treated as not found.
            if (sortOrder < 0)
            {
                return -1;
            }
            // Thirty rows per page with a zero based sort order: 0 and 29 give page 1, and 30
            // gives page 2.
            return (sortOrder / 30) + 1;
        }

        /// <summary>
        /// ソート順からページ番号を算出
        /// </summary>
        /// <param name="sortOrder">ソート順</param>
        /// <returns>ページ番号(見つからない場合は-1)</returns>
        public int GetPlayerRankingPageNo(int sortOrder)
        {
            if (sortOrder < 0)
            {
                return -1;
            }
            // Same paging as the team ranking: 59 gives page 2, and 60 gives page 3.
            return (sortOrder / 30) + 1;
        }

        public bool HasTargetTeamScore(int targetTeamId)
        {
            // True only when the cached record belongs to this team and has at least one score
            // row; trophies, block and league data are not checked.
            return (_targetTeamScoreInfo != null
                    && _targetTeamScoreInfo.teamId == targetTeamId
                    && _targetTeamScoreInfo.scoreDatas != null
                    && _targetTeamScoreInfo.scoreDatas.Count > 0);
        }

        public void SetTargetTeamScore(int targetTeamId, List<TeamSeasonScoreDetailData> scoreDatas, List<TeamTrophyLargeData> trophies, BlockMinimumData blockData, LeagueMinimumData leagueData)
        {
            _targetTeamScoreInfo = new TeamScoreInfo(targetTeamId, scoreDatas, trophies, blockData, leagueData);
        }

        public TeamScoreInfo GetTargetTeamScore(int targetTeamId)
        {
            return HasTargetTeamScore(targetTeamId) ? _targetTeamScoreInfo : null;
        }

        public void ChangeSceneToTeamTop(int? teamId = null, GameData gameData = null, bool isFarm = false)
        {
            // No id, or the player's own team id, opens the own team scene with team id 0 and
            // ignores isFarm; any other id opens the other team scene and passes isFarm.
            if (!teamId.HasValue || teamId.Value == MyUserData.Instance.teamId)
            {
                Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyTeamScene>(new TeamTopScene.Param(0, gameData));
            }
            else
            {
                Beltelio.Singleton<SceneManager>.Instance.ChangeScene<OtherTeamScene>(new TeamTopScene.Param(teamId.Value, gameData, isFarm));
            }
        }
        #endregion public function

        /// <summary>
        /// Plain holder for one team's season scores, trophies, block and league data, kept exactly
        /// as passed in.
        /// </summary>
        public class TeamScoreInfo
        {
            public int teamId;
            public List<TeamSeasonScoreDetailData> scoreDatas;
            public List<TeamTrophyLargeData> trophies;
            public BlockMinimumData blockData;
            public LeagueMinimumData leagueData;

            public TeamScoreInfo(int teamId, List<TeamSeasonScoreDetailData> scoreDatas, List<TeamTrophyLargeData> trophies, BlockMinimumData blockData, LeagueMinimumData leagueData)
            {
                this.teamId = teamId;
                this.scoreDatas = scoreDatas;
                this.trophies = trophies;
                this.blockData = blockData;
                this.leagueData = leagueData;
            }
        }
    }
}
