namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for the vote to remove a player. Unlike the GM vote, these calls are keyed
    /// by the target user id, not by a nomination id.
    /// </summary>
    public abstract class TeamVotingKickoutServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// None of these callbacks carry data, so callers must reload the nominee list to see the
        /// new vote state.
        /// </summary>
        public delegate void OnSuccessKickoutNomineeList();
        public delegate void OnSuccessKickoutAccept();
        public delegate void OnSuccessKickoutCancel();
        #endregion

        #region API
        /// <summary>
        /// 選手排除有権者対象リスト API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamVotingKickoutController.php</param>
        /// <param>phpAction:callNomineeList</param>
        public abstract void KickoutNomineeList(OnSuccessKickoutNomineeList onSuccess, OnFailure onFailure);

        /// <summary>
        /// 選手排除賛同 API
        /// </summary>
        /// <param name="userId">被提案者ユーザーID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamVotingKickoutController.php</param>
        /// <param>phpAction:callKickoutAccept</param>
        public abstract void KickoutAccept(long userId, OnSuccessKickoutAccept onSuccess, OnFailure onFailure);

        /// <summary>
        /// 選手排除賛同取消 API
        /// </summary>
        /// <param name="userId">被提案者ユーザーID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamVotingKickoutController.php</param>
        /// <param>phpAction:callKickoutCancel</param>
        public abstract void KickoutCancel(long userId, OnSuccessKickoutCancel onSuccess, OnFailure onFailure);
        #endregion

        /// <summary>
        /// Protected so that only TeamVotingKickoutService derives from it.
        /// </summary>
        protected TeamVotingKickoutServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamVotingKickoutService New()
        {
            // Returns a new TeamVotingKickoutService on each call.
            return new TeamVotingKickoutService()
            ;
        }
    }
}
