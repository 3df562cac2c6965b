/*
 * Keeps client state for the team screens: a timeline cache, pickup boards with keep flags, search
 * data and league selection. TimelineData merges server timeline batches into one list ordered
 * newest first. It records the oldest and newest sequence numbers it has loaded, and turns entries
 * into list item params, taking sender names from a userId-keyed player dictionary. When a merge
 * brings a different team id, TimelineData refuses further merges until ClearTimeline resets it.
 * Pickup board refreshes keep only the boards the user marked to keep, then add or update entries
 * from the fresh list.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

namespace Obtero.Models.State
{
    public class TeamState : IBaseState
    {
        public class TimelineData
        {
            /// <summary>
            /// After a merge, this holds the sequence number of the oldest cached entry;
            /// apiLastGetSeqNumber holds the newest.
            /// </summary>
            public long apiFirstGetSeqNumber { get; set; }
            public long apiLastGetSeqNumber { get; set; }

            public List<TeamTimelineLargeData> timeLineParams { get; set; }

            /// <summary>
            /// Rebuilt on every MergeTimeline call and ordered oldest first, opposite to
            /// timeLineParams.
            /// </summary>
            public List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline
            {
                get; set;
            }

            public Dictionary<long,TeamPlayerMinimumData> teamPlayerDict { get; set; }

            /// <summary>
            /// Team id of the last merged entry; 0 means nothing has been merged since the last
            /// clear.
            /// </summary>
            public int _lastTeamId = 0;

            public TimelineData()
            {
                // Sets up every collection and sentinel, so the other members never see null
                // lists.
                ClearTimeline();
            }
            /// <summary>
            /// Replaces the dictionary contents keyed by userId, with a later duplicate overwriting
            /// an earlier one. It then clears isOldTeamPlayerData, since names are now fresh.
            /// </summary>
            public void CreteTeamPlayerDict(List<TeamPlayerMinimumData> list)
            {
                teamPlayerDict.Clear();

                foreach (var player in list)
                {
                    teamPlayerDict[player.userId] = player;
                }

                isOldTeamPlayerData = false;
            }
            /// <summary>
            /// Set when a non-log entry names a sender missing from teamPlayerDict, telling callers
            /// the player list needs refreshing.
            /// </summary>
            public bool isOldTeamPlayerData { get; private set; }
            /// <summary>
            /// Once set, it stays true until ClearTimeline, even if later ids match again.
            /// </summary>
            public bool isNewTeam { get; private set; }

            public TeamPlayerMinimumData GetTeamPlayerData(long userId)
            {
                if (teamPlayerDict.ContainsKey(userId))
                {
                    return teamPlayerDict[userId];
                }

                return null;
            }

            /// <summary>
            /// Flags a team change only when an earlier merge recorded a positive id. Example: last
            /// id 12 and incoming 15 gives true; last id 0 leaves the flag as it was.
            /// </summary>
            public bool CheckTeamId(int teamId)
            {
                if (_lastTeamId > 0 && teamId != _lastTeamId)
                {
                    isNewTeam = true;
                }

                return isNewTeam;
            }

            public void ClearTimeline()
            {
                timeLineParams = new List<TeamTimelineLargeData>();
                newlyArrivedTimeline = new List<TimelineListItem.TimelineListItemParam>();

                // Sentinels chosen so that any real sequence number is below the first and above
                // the last.
                apiFirstGetSeqNumber = int.MaxValue;
                apiLastGetSeqNumber = -1;

                teamPlayerDict = new Dictionary<long, TeamPlayerMinimumData>();

                isOldTeamPlayerData = false;
                _lastTeamId = 0;
                isNewTeam = false;
            }

            /// <summary>
            /// Builds params for every cached entry at or after seqNumber in cache order. Passing
            /// isLog true means unknown senders never set isOldTeamPlayerData.
            /// </summary>
            public List<TimelineListItem.TimelineListItemParam> GetTimelineHistory(long seqNumber)
            {
                var list = new List<TimelineListItem.TimelineListItemParam>();

                var userId = MyUserData.Instance.id;

                foreach (var timeline in timeLineParams)
                {
                    if (timeline.seqNumber >= seqNumber)
                    {
                        var param = CreateListParam(userId, timeline, true);
                        list.Add(param);
                    }
                }

                return list;
            }

            public void MergeTimeline(List<TeamTimelineLargeData> timelines, bool isLog)
            {
                // Cleared first so that empty or rejected input leaves no stale items from the
                // previous call.
                newlyArrivedTimeline.Clear();

                if (timelines == null || timelines.Count <= 0)
                {
                    return;
                }

                // Only the first entry's team id is checked; after a team change the whole batch
                // is dropped until ClearTimeline.
                if (CheckTeamId(timelines[0].teamId))
                {
                    return;
                }

                var userId = MyUserData.Instance.id;

                foreach (var timeline in timelines)
                {
                    var data = timeline;
                    var newData = data;

                    // Duplicates by sequence number keep the cached entry and build the param from
                    // it; the incoming copy is discarded.
                    var find = timeLineParams.Find(t => t.seqNumber == data.seqNumber);
                    if (find == null)
                    {
                        timeLineParams.Add(data);
                    }
                    else
                    {
                        newData = find;
                    }

                    var listParam = CreateListParam(userId, newData, isLog);
                    newlyArrivedTimeline.Add(listParam);

                    _lastTeamId = data.teamId;
                }

                // 新しいほうが先頭になるようソート
                timeLineParams.Sort((a, b) =>
                {
                    if (b.seqNumber > a.seqNumber) {return 1;}
                    if (a.seqNumber > b.seqNumber) {return -1;}
                    return 0;
                });

                // Opposite order to the cache: ascending, so new arrivals are listed oldest first.
                newlyArrivedTimeline.Sort((a, b) =>
                {
                    if (a.seqNumber > b.seqNumber) {return 1;}
                    if (b.seqNumber > a.seqNumber) {return -1;}
                    return 0;
                });

                // The cache is non-empty here, because every entry of a non-empty batch was either
                // added or already present. The range covers the whole cache, not only this batch.
                apiLastGetSeqNumber = timeLineParams[0].seqNumber;
                apiFirstGetSeqNumber = timeLineParams[timeLineParams.Count - 1].seqNumber;
            }

            /// <summary>
            /// Post types other than Stamp, including unknown ones, become message params. A stamp
            /// without a postId uses 0. Cutie and Npc senders are built from senderId alone, while
            /// all other senders resolve a name and avatar.
            /// </summary>
            private TimelineListItem.TimelineListItemParam CreateListParam(long userId, TeamTimelineLargeData data, bool isLog)
            {
                bool useAvatar = true;

                TimelineListItem.ActionParamBase actionParam = null;

                switch (data.GetPostType())
                {
                    case TeamTimelineLargeData.PostType.Message:
                    case TeamTimelineLargeData.PostType.Notice:
                    default:
                        var message = data.message;
                        var backgroundImageNumber = data.GetBackgroundImageNumber();
                        actionParam = new TimelineListItem.MessageActionParam(message, null, backgroundImageNumber, Const.WeatherAttribute.None);
                        break;
                    case TeamTimelineLargeData.PostType.Stamp:
                        actionParam = new TimelineListItem.StampActionParam(data.postId.HasValue ? data.postId.Value : 0);
                        break;
                }

                // Every item built here is placed on the Player side.
                var team = TimelineListItem.Team.Player;

                TimelineListItem.TimelineListItemParam returnParam = null;

                switch (data.GetCharacterType())
                {
                    case TeamTimelineLargeData.CharacterType.Cutie:
                        var cutieParam = new TimelineListItem.CutieParam(data.senderId);
                        returnParam = new TimelineListItem.TimelineListItemParam(data.seqNumber, cutieParam, actionParam, data.updatedAt, useAvatar, team, data);
                        break;
                    case TeamTimelineLargeData.CharacterType.Npc:
                        var npcParam = new TimelineListItem.NpcParam(data.senderId);
                        returnParam = new TimelineListItem.TimelineListItemParam(data.seqNumber, npcParam, actionParam, data.updatedAt, useAvatar, team, data);
                        break;
                    case TeamTimelineLargeData.CharacterType.User:
                    default:
                        // The localized default name stays when senderId is not positive or the
                        // sender is absent from the dictionary.
                        var name = Localization.instance.Get("timeline_old_log_default_player_name");

                        if (0 < data.senderId)
                        {
                            var teamData = GetTeamPlayerData(data.senderId);

                            if (teamData != null)
                            {
                                name = teamData.name;
                            }
                            else
                            {
                                // Only live entries mark the player data as stale; history built
                                // from logs does not.
                                if (!isLog)
                                {
                                    isOldTeamPlayerData = true;
                                }
                            }

                            // Hides the avatar on the user's own posts; for example, with user id
                            // 42, a senderId of 42 gives false.
                            useAvatar = (data.senderId != userId);
                        }

                        var param = new TimelineListItem.AvatarParam(data.senderId, name, data.GetFaceType(), 0, Const.DefencePosition.None, false);
                        returnParam = new TimelineListItem.TimelineListItemParam(data.seqNumber, param, actionParam, data.updatedAt, useAvatar, team, data);
                        break;
                }

                return returnParam;
            }
        }

        public Obtero.Models.Data.TeamCandidateInfo selectedTeamCandidateInfo;

        public TeamSearchData searchData;

        public int selectedLeagueId = -1;

        TimelineData _timelineData = new TimelineData();
        TeamCandidateSearchData _searchCandidateData;

        public TeamCandidateSearchData searchCandidateData
        {
            // Created lazily on first read, so the getter never returns null; assigning null makes
            // the next read create a fresh instance.
            get
            {
                if (_searchCandidateData == null)
                {
                    _searchCandidateData = new TeamCandidateSearchData();
                }

                return _searchCandidateData;
            }
            set
            {
                this._searchCandidateData = value;
            }
        }

        /// <summary>
        /// Read-only; the same instance lasts for the life of this state and is reset through
        /// ClearTimeline.
        /// </summary>
        public TimelineData timelineData
        {
            get
            {
                return _timelineData;
            }
        }

        private List<TeamPickupBoardDetailData> _teamPickupBoards = new List<TeamPickupBoardDetailData>();

        /// <summary>
        /// Toggles the keep flag on the cached board with the same teamId and returns the new flag.
        /// If no cached board matches, nothing changes and the result is false.
        /// </summary>
        public bool UpdateTeamPickupBoardKeepFlag(TeamPickupBoardDetailData board)
        {
            var teamPickupBoardData = _teamPickupBoards.Find(m => m.teamId == board.teamId);

            if (teamPickupBoardData != null)
            {
                teamPickupBoardData.isKeep = !teamPickupBoardData.isKeep;

                return teamPickupBoardData.isKeep;
            }

            return false;
        }

        /// <summary>
        /// Example: cached A (kept) and B (not kept), fresh list B and C. The result is A, the
        /// fresh B and C, with A updated in place if the fresh list contains it.
        /// </summary>
        public void UpdateTeamPickupBoardList(List<TeamPickupBoardDetailData> boards)
        {
            // キープ中のものだけを残してリストを再作成
            _teamPickupBoards = _teamPickupBoards.FindAll(m => m.isKeep);

            foreach (var board in boards)
            {

                var teamPickupBoardData = _teamPickupBoards.Find(m => m.teamId == board.teamId);

                if (teamPickupBoardData == null)
                {
                    _teamPickupBoards.Add(board);
                }
                else
                {
                    // The existing object stays in the list, so references held elsewhere keep
                    // pointing at the live entry.
                    teamPickupBoardData.UpdateData(board);
                }
            }
        }

        public List<TeamPickupBoardDetailData> teamPickupBoards
        {
            get
            {
                return _teamPickupBoards;
            }
        }

        public List<int> ignorePickupBoardIds = new List<int>();

        /// <summary>
        /// Drops kept boards too, along with the ignored ids.
        /// </summary>
        public void ClearPickupBoards()
        {
            _teamPickupBoards.Clear();
            ignorePickupBoardIds.Clear();
        }

        public List<TeamLargeData> leagueChangeTeamList;
    }
}
