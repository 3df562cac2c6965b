/*
 * Declares the second-team calls: joining a farm team by ID, and registering, reading, cancelling
 * and listing farm appeals tied to a league. Every abstract void method returns its result through
 * its own success delegate or the shared OnFailure, and New builds a TeamFarmService.
 */
namespace Obtero.Service
{
    public abstract class TeamFarmServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Carries the team as TeamLargeData, its TeamRankingMinimumData, the player list, a
        /// ProfileService.TeamMemberRequestStatus, an int background image number and a nullable
        /// int hasTeamQuestionnaire. TeamServiceGenerated.OnSuccessTransfer has the same parameter
        /// list, so one handler method can serve both transfers, though the delegate types stay
        /// distinct.
        /// </summary>
        public delegate void OnSuccessFarmTransfer(Obtero.Models.Data.TeamLargeData team, Obtero.Models.Data.TeamRankingMinimumData teamRanking, System.Collections.Generic.List<Obtero.Models.Data.TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, System.Nullable<int> hasTeamQuestionnaire);
        /// <summary>
        /// Registration and FarmAppealInfo both deliver a FarmTeamAppealLargeData.
        /// </summary>
        public delegate void OnSuccessFarmAppealRegister(Obtero.Models.Data.FarmTeamAppealLargeData teamAppealInfo);
        public delegate void OnSuccessFarmAppealInfo(Obtero.Models.Data.FarmTeamAppealLargeData teamAppealInfo);
        public delegate void OnSuccessFarmAppealCancel();
        /// <summary>
        /// Takes no arguments, so the list call passes no appeal data to its handler through this
        /// delegate.
        /// </summary>
        public delegate void OnSuccessFarmAppealListInfo();
        #endregion

        #region API
        /// <summary>
        /// ２軍チーム加入API
        /// </summary>
        /// <param name="teamId">teamId</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamFarmController.php</param>
        /// <param>phpAction:callFarmTransfer</param>
        public abstract void FarmTransfer(int teamId, OnSuccessFarmTransfer onSuccess, OnFailure onFailure);

        /// <summary>
        /// ２軍アピール登録API
        /// </summary>
        /// <param name="leagueID">登録するリーグのID</param>
        /// <param name="answerIds">質問事項IDの配列</param>
        /// <param name="appeal">PR文</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamFarmController.php</param>
        /// <param>phpAction:callFarmAppealRegister</param>
        public abstract void FarmAppealRegister(int leagueID, System.Collections.Generic.List<int> answerIds, string appeal, OnSuccessFarmAppealRegister onSuccess, OnFailure onFailure);

        /// <summary>
        /// ２軍アピール情報取得API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamFarmController.php</param>
        /// <param>phpAction:callFarmAppealInfo</param>
        public abstract void FarmAppealInfo(OnSuccessFarmAppealInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// ２軍アピール削除API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamFarmController.php</param>
        /// <param>phpAction:callFarmAppealCancel</param>
        public abstract void FarmAppealCancel(OnSuccessFarmAppealCancel onSuccess, OnFailure onFailure);

        /// <summary>
        /// ２軍アピール情報一覧取得API
        /// </summary>
        /// <param name="leagueID">検索するリーグのID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamFarmController.php</param>
        /// <param>phpAction:callFarmAppealListInfo</param>
        public abstract void FarmAppealListInfo(int leagueID, OnSuccessFarmAppealListInfo onSuccess, OnFailure onFailure);
        #endregion

        protected TeamFarmServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamFarmService New()
        {
            // Builds a fresh TeamFarmService on each call.
            return new TeamFarmService()
            ;
        }
    }
}
