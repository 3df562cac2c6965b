/*
 * Declares one call that fetches a team's member ranking for a position type and returns it
 * through OnSuccessList or the shared OnFailure.
 */
namespace Obtero.Service
{
    public abstract class TeamMemberRankingServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Returns positionType as an int beside the ranking list, so a handler can tell which
        /// position a reply belongs to. TeamTrophyServiceGenerated also nests an OnSuccessList; the
        /// two are unrelated types, told apart by their outer class.
        /// </summary>
        public delegate void OnSuccessList(int positionType, System.Collections.Generic.List<Obtero.Models.Data.TeamMemberRankingDetailData> teamMemberRankings);
        #endregion

        #region API
        /// <summary>
        /// 選手ランキング一覧
        /// </summary>
        /// <param name="teamId">teamId</param>
        /// <param name="positionType">TeamMemberRankingDetailData 参照</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberRankingController.php</param>
        /// <param>phpAction:callList</param>
        public abstract void List(int teamId, int positionType, OnSuccessList onSuccess, OnFailure onFailure);
        #endregion

        protected TeamMemberRankingServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamMemberRankingService New()
        {
            return new TeamMemberRankingService()
            ;
        }
    }
}
