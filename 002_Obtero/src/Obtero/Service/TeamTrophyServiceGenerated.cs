/*
 * Declares one paged call that lists a team's trophy records, returning them through OnSuccessList
 * or the shared OnFailure.
 */
namespace Obtero.Service
{
    public abstract class TeamTrophyServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// The whole page arrives as one PagerData. This OnSuccessList is a different type from
        /// TeamMemberRankingServiceGenerated.OnSuccessList despite the shared name.
        /// </summary>
        public delegate void OnSuccessList(Obtero.Models.Data.PagerData pager);
        #endregion

        #region API
        /// <summary>
        /// チーム成績情報リスト
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="teamId">検索するチームID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamTrophyController.php</param>
        /// <param>phpAction:callList</param>
        public abstract void List(System.Nullable<int> page, int teamId, OnSuccessList onSuccess, OnFailure onFailure);
        #endregion

        protected TeamTrophyServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamTrophyService New()
        {
            return new TeamTrophyService()
            ;
        }
    }
}
