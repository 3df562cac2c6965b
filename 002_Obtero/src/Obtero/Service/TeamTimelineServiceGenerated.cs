namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for the team timeline, which is synced by sequence number.
    /// </summary>
    public abstract class TeamTimelineServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// None of these callbacks carry data, so callers must read the synced timeline from
        /// elsewhere after success.
        /// </summary>
        public delegate void OnSuccessSubmit();
        public delegate void OnSuccessHistory();
        public delegate void OnSuccessUpdateInfo();
        #endregion

        #region API
        /// <summary>
        /// 投稿送信
        /// </summary>
        /// <param name="postType">投稿種別</param>
        /// <param name="postId">紐付けIDがある場合はそちらを指定</param>
        /// <param name="message">本文</param>
        /// <param name="seqNumber">投稿後に強制同期する場合は投稿前の最終シーケンスを指定</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamTimelineController.php</param>
        /// <param>phpAction:callSubmit</param>
        public abstract void Submit(int postType, System.Nullable<int> postId, string message, long seqNumber, OnSuccessSubmit onSuccess, OnFailure onFailure);

        /// <summary>
        /// 差分同期
        /// </summary>
        /// <param name="sinceSeqNumber">前回取得した配列の最新キー</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamTimelineController.php</param>
        /// <param>phpAction:callHistory</param>
        public abstract void History(long sinceSeqNumber, OnSuccessHistory onSuccess, OnFailure onFailure);

        /// <summary>
        /// タイムライン更新情報取得
        /// </summary>
        /// <param name="seqNumber">シーケンス番号</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamTimelineController.php</param>
        /// <param>phpAction:callUpdateInfo</param>
        public abstract void UpdateInfo(long seqNumber, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);
        #endregion

        /// <summary>
        /// Protected so that only TeamTimelineService derives from it.
        /// </summary>
        protected TeamTimelineServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamTimelineService New()
        {
            // Returns a new TeamTimelineService on each call.
            return new TeamTimelineService()
            ;
        }
    }
}
