/*
 * Caches paged player-trophy and team-trophy lists by page number, with one parallel set of
 * members for each kind. A save either creates the page from the response or appends the
 * response's items that the page does not already contain. Every save also replaces the stored
 * pager with the one from that response. Clear empties the cached pages but leaves the last pager
 * in place. Lookups return null for pages never saved.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Models.State
{
    public class TrophyState : IBaseState
    {
        /// <summary>
        /// Keys are page numbers from the response pager; each value holds every trophy saved for
        /// that page so far.
        /// </summary>
        private Dictionary<int, List<PlayerTrophyLargeData>> _playerTrophyListPages = new Dictionary<int, List<PlayerTrophyLargeData>>();
        /// <summary>
        /// Set from the most recent saved response, whichever page it was for.
        /// </summary>
        public PagerData playerTrophyListPager { get; private set; }

        public void ClearPlayerTrophyList()
        {
            _playerTrophyListPages.Clear();
        }

        public void SavePlayerTrophyListResponse(PlayerTrophyListResponse response)
        {
            // For a new page, the response items are copied into a fresh list. For a page seen
            // before, only unseen items are appended, so saving page 2 with A,B and then B,C
            // leaves A,B,C when equal items compare equal.
            if (!_playerTrophyListPages.ContainsKey(response.pager.currentPage))
            {
                List<PlayerTrophyLargeData> playerTrophyDataList = new List<PlayerTrophyLargeData>();
                foreach (PlayerTrophyLargeData playerTrophyLargeData in response.playerTrophies)
                {
                    playerTrophyDataList.Add(playerTrophyLargeData);
                }
                _playerTrophyListPages[response.pager.currentPage] = playerTrophyDataList;
            }
            else
            {
                foreach (PlayerTrophyLargeData playerTrophyLargeData in response.playerTrophies)
                {
                    // List.Contains uses the element type's default equality, so an item counts as
                    // a duplicate only if its Equals matches an item already stored.
                    if (!_playerTrophyListPages[response.pager.currentPage].Contains(playerTrophyLargeData))
                    {
                        _playerTrophyListPages[response.pager.currentPage].Add(playerTrophyLargeData);
                    }
                }
            }
            // Runs on both branches, so the pager always reflects the latest response.
            playerTrophyListPager = response.pager;
        }

        public List<PlayerTrophyLargeData> GetPlayerTrophyListPageData(int page)
        {
            // Returns the cached list itself, not a copy, so changes made by a caller show up in
            // later lookups.
            return _playerTrophyListPages.ContainsKey(page) ? _playerTrophyListPages[page] : null;
        }

        public PagerData teamTrophyListPager { get; private set; }
        private Dictionary<int, List<TeamTrophyLargeData>> _teamTrophyListPages = new Dictionary<int, List<TeamTrophyLargeData>>();

        public void ClearTeamTrophyList()
        {
            _teamTrophyListPages.Clear();
        }

        public void SaveTeamTrophyListResponse(TeamTrophyListResponse response)
        {
            // Same create-or-merge rule as the player trophy save, keyed by the team response's
            // current page.
            if (!_teamTrophyListPages.ContainsKey(response.pager.currentPage))
            {
                List<TeamTrophyLargeData> teamTrophyDataList = new List<TeamTrophyLargeData>();
                foreach (TeamTrophyLargeData teamTrophyLargeData in response.teamTrophies)
                {
                    teamTrophyDataList.Add(teamTrophyLargeData);
                }
                _teamTrophyListPages[response.pager.currentPage] = teamTrophyDataList;
            }
            else
            {
                foreach (TeamTrophyLargeData teamTrophyLargeData in response.teamTrophies)
                {
                    if (!_teamTrophyListPages[response.pager.currentPage].Contains(teamTrophyLargeData))
                    {
                        _teamTrophyListPages[response.pager.currentPage].Add(teamTrophyLargeData);
                    }
                }
            }
            teamTrophyListPager = response.pager;
        }

        public List<TeamTrophyLargeData> GetTeamTrophyListPageData(int page)
        {
            return _teamTrophyListPages.ContainsKey(page) ? _teamTrophyListPages[page] : null;
        }
    }
}
