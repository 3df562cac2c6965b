namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for transfer requests, their approval, and handing over GM rights.
    /// </summary>
    public abstract class TeamMemberServiceGenerated : AbstractService
    {
        #region Delegate
        public delegate void OnSuccessRequest();
        public delegate void OnSuccessCancelRequest();
        public delegate void OnSuccessListRequest(System.Collections.Generic.List<Obtero.Models.Data.TeamMemberRequestData> teamMemberRequests);
        public delegate void OnSuccessAcceptRequest();
        public delegate void OnSuccessRejectRequest();
        /// <summary>
        /// isContinuable tells whether a request can go ahead, and unacceptableReasonList holds the
        /// reasons when it cannot. requestedTeam goes with isRequested.
        /// </summary>
        public delegate void OnSuccessStatusForRequest(bool isRequested, Obtero.Models.Data.TeamMinimumData requestedTeam, bool isContinuable, System.Collections.Generic.List<string> unacceptableReasonList);
        /// <summary>
        /// Handover reports nothing back, so the team data must be reloaded to show the new GM.
        /// </summary>
        public delegate void OnSuccessChangeAdminUser();
        #endregion

        #region API
        /// <summary>
        /// 転籍リクエストAPI
        /// </summary>
        /// <param name="teamId">teamId</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callRequest</param>
        public abstract void Request(int teamId, OnSuccessRequest onSuccess, OnFailure onFailure);

        /// <summary>
        /// 転籍リクエスト キャンセルAPI
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callCancelRequest</param>
        public abstract void CancelRequest(OnSuccessCancelRequest onSuccess, OnFailure onFailure);

        /// <summary>
        /// チームへの転籍リクエスト一覧
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="positionType">ポジションフィルタタイプ</param>
        /// <param name="sortOrder">ソート順</param>
        /// <param name="sortColumn">ソートカラム</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callListRequest</param>
        public abstract void ListRequest(System.Nullable<int> page, Const.FieldingPositionType positionType, Const.SortOrder sortOrder, TeamMemberService.SortColumn sortColumn, OnSuccessListRequest onSuccess, OnFailure onFailure);

        /// <summary>
        /// 承諾
        /// </summary>
        /// <param name="requestId">転籍リクエストID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callAcceptRequest</param>
        public abstract void AcceptRequest(int requestId, OnSuccessAcceptRequest onSuccess, OnFailure onFailure);

        /// <summary>
        /// 拒否
        /// </summary>
        /// <param name="requestId">転籍リクエストID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callRejectRequest</param>
        public abstract void RejectRequest(int requestId, OnSuccessRejectRequest onSuccess, OnFailure onFailure);

        /// <summary>
        /// リクエスト状態
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callStatusForRequest</param>
        public abstract void StatusForRequest(OnSuccessStatusForRequest onSuccess, OnFailure onFailure);

        /// <summary>
        /// 選手へＧＭ権限譲渡API
        /// </summary>
        /// <param name="targetUserId">譲渡先ユーザーID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamMemberController.php</param>
        /// <param>phpAction:callChangeAdminUser</param>
        public abstract void ChangeAdminUser(long targetUserId, OnSuccessChangeAdminUser onSuccess, OnFailure onFailure);
        #endregion

        /// <summary>
        /// Protected so that only TeamMemberService derives from it.
        /// </summary>
        protected TeamMemberServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamMemberService New()
        {
            // Returns a new TeamMemberService on each call.
            return new TeamMemberService()
            ;
        }
    }
}
