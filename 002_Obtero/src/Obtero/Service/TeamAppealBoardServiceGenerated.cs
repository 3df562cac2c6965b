/*
 * Declares the team appeal board calls: registering, reading and cancelling a team's appeal, and
 * listing team appeals filtered by play style, talk type and region. Each abstract void method
 * reports through its own success delegate or the shared OnFailure.
 */
namespace Obtero.Service
{
    public abstract class TeamAppealBoardServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Receives a TeamAppealBoardDetailData, the same type the info and list callbacks deliver.
        /// The Register method's enum parameters are borrowed from UserAppealBoardLargeData, like
        /// the user appeal calls.
        /// </summary>
        public delegate void OnSuccessRegister(Obtero.Models.Data.TeamAppealBoardDetailData teamAppealBoard);
        public delegate void OnSuccessAppealInfo(Obtero.Models.Data.TeamAppealBoardDetailData teamAppealBoard);
        /// <summary>
        /// Takes no arguments; the handler learns only that the cancel succeeded.
        /// </summary>
        public delegate void OnSuccessCancel();
        /// <summary>
        /// Each entry is a TeamAppealBoardDetailData, so the same rendering code can show both the
        /// team's own appeal and listed ones.
        /// </summary>
        public delegate void OnSuccessListInfo(System.Collections.Generic.List<Obtero.Models.Data.TeamAppealBoardDetailData> teamAppealBoards);
        #endregion

        #region API
        /// <summary>
        /// アピール登録API
        /// </summary>
        /// <param name="playStyle">球種</param>
        /// <param name="talkType">会話種別</param>
        /// <param name="appeal">PR文</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamAppealBoardController.php</param>
        /// <param>phpAction:callRegister</param>
        public abstract void Register(Obtero.Models.Data.UserAppealBoardLargeData.PlayStyle playStyle, Obtero.Models.Data.UserAppealBoardLargeData.TalkType talkType, string appeal, OnSuccessRegister onSuccess, OnFailure onFailure);

        /// <summary>
        /// アピール情報取得API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamAppealBoardController.php</param>
        /// <param>phpAction:callAppealInfo</param>
        public abstract void AppealInfo(OnSuccessAppealInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// アピール削除API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamAppealBoardController.php</param>
        /// <param>phpAction:callCancel</param>
        public abstract void Cancel(OnSuccessCancel onSuccess, OnFailure onFailure);

        /// <summary>
        /// チームアピール情報一覧
        /// </summary>
        /// <param name="playStyle">球種(-1で絞り込みなし)</param>
        /// <param name="talkType">会話種別(-1で絞り込みなし)</param>
        /// <param name="blockId">地方(nilで絞り込みなし)</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamAppealBoardController.php</param>
        /// <param>phpAction:callListInfo</param>
        public abstract void ListInfo(Obtero.Models.Data.UserAppealBoardLargeData.PlayStyle playStyle, Obtero.Models.Data.UserAppealBoardLargeData.TalkType talkType, System.Nullable<int> blockId, OnSuccessListInfo onSuccess, OnFailure onFailure);
        #endregion

        protected TeamAppealBoardServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamAppealBoardService New()
        {
            // Returns a new TeamAppealBoardService on every call; nothing is cached.
            return new TeamAppealBoardService()
            ;
        }
    }
}
