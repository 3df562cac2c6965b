namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for the vote to dismiss the GM. Votes are keyed by nomination id, not by
    /// user.
    /// </summary>
    public abstract class TeamKickoutServiceGenerated : AbstractService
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
        /// GM有権者対象リスト API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamKickoutController.php</param>
        /// <param>phpAction:callNomineeList</param>
        public abstract void KickoutNomineeList(OnSuccessKickoutNomineeList onSuccess, OnFailure onFailure);

        /// <summary>
        /// GM解任賛同 API
        /// </summary>
        /// <param name="teamKickoutNominationId">ＧＭ解任提案ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamKickoutController.php</param>
        /// <param>phpAction:callKickoutAccept</param>
        public abstract void KickoutAccept(int teamKickoutNominationId, OnSuccessKickoutAccept onSuccess, OnFailure onFailure);

        /// <summary>
        /// GM解任賛同取消 API
        /// </summary>
        /// <param name="teamKickoutNominationId">ＧＭ解任提案ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamKickoutController.php</param>
        /// <param>phpAction:callKickoutCancel</param>
        public abstract void KickoutCancel(int teamKickoutNominationId, OnSuccessKickoutCancel onSuccess, OnFailure onFailure);
        #endregion

        /// <summary>
        /// Protected so that only TeamKickoutService derives from it.
        /// </summary>
        protected TeamKickoutServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamKickoutService New()
        {
            // Returns a new TeamKickoutService on each call.
            return new TeamKickoutService()
            ;
        }
    }
}
