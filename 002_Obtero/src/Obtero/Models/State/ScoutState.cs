/*
 * Holds scout search state: one search data object, made on demand, with its filter conditions and
 * the last result boards, plus the remaining scout count. Updating the conditions writes into the
 * same condition object. Loading new boards keeps the keep flags on boards that appear again.
 */
using System.Collections.Generic;


using Obtero.Common;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.Data.Response;


namespace Obtero.Models.State
{
    /// <summary>
    /// スカウト機能状態クラス
    /// </summary>
    public class ScoutState : IBaseState
    {
        #region property
        public SearchAppealData searchAppealData { get { return _searchAppealData; } }
        #endregion property

        #region declaration
        private SearchAppealData _searchAppealData;
        #endregion declaration

        public ScoutState()
        {
        }

        #region public functions
        /// <summary>
        /// 検索データ取得 or 作成
        /// </summary>
        public SearchAppealData GetOrCreateSearchAppealData()
        {
            // Made on the first request and then reused, so later calls share one object.
            if (_searchAppealData == null)
            {
                _searchAppealData = new SearchAppealData();
            }
            return _searchAppealData;
        }

        /// <summary>
        /// 検索データ生成 or 作成
        /// </summary>
        public SearchAppealData CreateOrUpdateSearchAppealData(int? rankId, FieldingPositionType positionType, UserAppealBoardLargeData.PlayStyle playStyle, UserAppealBoardLargeData.TalkType talkType, int? blockId)
        {
            // Fields are written into the existing condition object, so anyone holding
            // searchCondition sees the new values.
            var data = GetOrCreateSearchAppealData();
            var cond = data.searchCondition;
            cond.rankId = rankId;
            cond.positionType = positionType;
            cond.playStyle = playStyle;
            cond.talkType = talkType;
            cond.blockId = blockId;
            return data;
        }
        #endregion public functions

        public int scoutRemainCount { get; set; }

        #region inner class
        /// <summary>
        /// 検索データ
        /// </summary>
        public class SearchAppealData
        {
            private ConditionData _searchCondition = new ConditionData();
            private List<UserAppealBoardDetailData> _searchAppealBoards = new List<UserAppealBoardDetailData>();

            public SearchAppealData()
            {
            }

            public ConditionData searchCondition { get { return _searchCondition; } }
            public List<UserAppealBoardDetailData> searchAppealBoards { get { return _searchAppealBoards; } }

            /// <summary>
            /// User ids of boards marked as kept, in list order; the list is empty when none are
            /// kept.
            /// </summary>
            public List<long> GetKeepUserIdList()
            {
                var userIds = new List<long>();
                foreach (var board in _searchAppealBoards)
                {
                    if (board.isKeep)
                    {
                        userIds.Add(board.userId);
                    }
                }
                return userIds;
            }

            public void UpdateUserAppealBoardList(List<UserAppealBoardDetailData> boards)
            {
                // Copies keep flags from the old list onto the same users in the new one; kept
                // boards missing from the new list are dropped with the old list. E.g. user 7,
                // kept before and now returned with isKeep false, ends up kept. boards must not be
                // null.
                var keepBoards = _searchAppealBoards.FindAll(m => m.isKeep);

                foreach (var board in boards)
                {
                    var keepBoard = keepBoards.Find(m => m.userId == board.userId);
                    if (keepBoard != null)
                    {
                        board.isKeep = keepBoard.isKeep;
                    }
                }
                // The passed list itself becomes the stored list.
                _searchAppealBoards = boards;
            }

            public void RemoveAppealBoard(long userId)
            {
                // Removes every board with this user id; if none match, nothing changes.
                _searchAppealBoards.RemoveAll(m => m.userId == userId);
            }

            /// <summary>
            /// 検索条件
            /// </summary>
            public class ConditionData
            {
                public int? rankId;
                public FieldingPositionType positionType;
                public UserAppealBoardLargeData.PlayStyle playStyle;
                public UserAppealBoardLargeData.TalkType talkType;
                public int? blockId;
            }
        }
        #endregion inner class

    }
}
