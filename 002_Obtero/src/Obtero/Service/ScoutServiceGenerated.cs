/*
 * Declares the scouting calls. Players post, read, cancel and search appeal entries. Teams send a
 * scout against an appeal board ID, and the receiver can cancel, accept or reject it. Every
 * operation is an abstract void method that takes an onSuccess delegate of its own type plus the
 * shared OnFailure, so results come back through callbacks rather than return values. The delegate
 * types fix what each callback receives, subclasses supply the bodies, and New is the one place
 * here that builds an instance.
 */
namespace Obtero.Service
{
    /// <summary>
    /// Abstract and derived from AbstractService, so it cannot be instantiated directly. Any method
    /// added to the API region becomes a member that every subclass must override before it can be
    /// built.
    /// </summary>
    public abstract class ScoutServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Receives the registered appeal as UserAppealBoardLargeData. It has the same parameter
        /// list as OnSuccessUserAppealInfo, but the two are distinct delegate types. A lambda or
        /// method group converts to either one, while a variable of one type cannot be passed where
        /// the other is expected without wrapping.
        /// </summary>
        public delegate void OnSuccessUserAppealRegister(Obtero.Models.Data.UserAppealBoardLargeData userAppealBoard);
        /// <summary>
        /// Takes no arguments, so a successful cancel tells the handler only that it succeeded; the
        /// current appeal state has to be read with a separate call such as UserAppealInfo.
        /// </summary>
        public delegate void OnSuccessUserAppealCancel();
        /// <summary>
        /// Gets the current appeal as UserAppealBoardLargeData, the same type the register callback
        /// delivers.
        /// </summary>
        public delegate void OnSuccessUserAppealInfo(Obtero.Models.Data.UserAppealBoardLargeData userAppealBoard);
        /// <summary>
        /// Search results arrive as UserAppealBoardDetailData, which is a different type from the
        /// LargeData used for a single appeal, so code showing both must handle both shapes.
        /// </summary>
        public delegate void OnSuccessSearchAppeal(System.Collections.Generic.List<Obtero.Models.Data.UserAppealBoardDetailData> userAppealBoards);
        /// <summary>
        /// Passes the created scout as TeamScoutDetailData together with scoutRemainCount, so a
        /// remaining-scouts display can be updated from the same reply without another request.
        /// </summary>
        public delegate void OnSuccessScout(Obtero.Models.Data.TeamScoutDetailData teamScout, int scoutRemainCount);
        /// <summary>
        /// Returns only scoutRemainCount. It is one of three callbacks here that report this count
        /// as a plain int, along with OnSuccessScout and OnSuccessScoutListInfo.
        /// </summary>
        public delegate void OnSuccessScoutCancel(int scoutRemainCount);
        /// <summary>
        /// On accept the handler receives a TeamMinimumData value. It is the only scout callback
        /// that carries team data rather than scout or appeal data.
        /// </summary>
        public delegate void OnSuccessScoutAccept(Obtero.Models.Data.TeamMinimumData team);
        /// <summary>
        /// Takes no arguments; unlike the cancel callback, reject reports no remaining count.
        /// </summary>
        public delegate void OnSuccessScoutReject();
        /// <summary>
        /// Delivers the received scouts as TeamScoutedUserAppealData entries plus scoutRemainCount.
        /// These entries are a different type from the TeamScoutDetailData list in
        /// OnSuccessScoutUserAppealScoutListInfo.
        /// </summary>
        public delegate void OnSuccessScoutListInfo(System.Collections.Generic.List<Obtero.Models.Data.TeamScoutedUserAppealData> teamScouts, int scoutRemainCount);
        /// <summary>
        /// Receives one page of TeamScoutDetailData with no page count or total, so the page and
        /// sort values the caller sent are all it has to track its position.
        /// </summary>
        public delegate void OnSuccessScoutUserAppealScoutListInfo(System.Collections.Generic.List<Obtero.Models.Data.TeamScoutDetailData> teamScouts);
        #endregion

        #region API
        /// <summary>
        /// アピール登録API
        /// </summary>
        /// <param name="playStyle">球種</param>
        /// <param name="talkType">会話種別</param>
        /// <param name="blockId">希望地方</param>
        /// <param name="appeal">PR文</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callUserAppealRegister</param>
        public abstract void UserAppealRegister(Obtero.Models.Data.UserAppealBoardLargeData.PlayStyle playStyle, Obtero.Models.Data.UserAppealBoardLargeData.TalkType talkType, System.Nullable<int> blockId, string appeal, OnSuccessUserAppealRegister onSuccess, OnFailure onFailure);

        /// <summary>
        /// アピール削除API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callUserAppealCancel</param>
        public abstract void UserAppealCancel(OnSuccessUserAppealCancel onSuccess, OnFailure onFailure);

        /// <summary>
        /// アピール情報取得API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callUserAppealInfo</param>
        public abstract void UserAppealInfo(OnSuccessUserAppealInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// アピール検索API
        /// </summary>
        /// <param name="playStyle">球種</param>
        /// <param name="talkType">会話種別</param>
        /// <param name="blockId">地方</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callSearchAppeal</param>
        public abstract void SearchAppeal(System.Nullable<int> rankId, System.Nullable<int> position, Obtero.Models.Data.UserAppealBoardLargeData.PlayStyle playStyle, Obtero.Models.Data.UserAppealBoardLargeData.TalkType talkType, System.Nullable<int> blockId, System.Collections.Generic.List<long> keepUserIds, OnSuccessSearchAppeal onSuccess, OnFailure onFailure);

        /// <summary>
        /// スカウトAPI
        /// </summary>
        /// <param name="userAppealBoardId">スカウト対象のユーザアピールボードID</param>
        /// <param name="message">アピール文</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callScout</param>
        public abstract void Scout(long userAppealBoardId, string message, OnSuccessScout onSuccess, OnFailure onFailure);

        /// <summary>
        /// 受け取ったスカウトキャンセルAPI
        /// </summary>
        /// <param name="teamScoutId">スカウトID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callScoutCancel</param>
        public abstract void ScoutCancel(long teamScoutId, OnSuccessScoutCancel onSuccess, OnFailure onFailure);

        /// <summary>
        /// 受け取ったスカウトの許諾API
        /// </summary>
        /// <param name="teamScoutId">スカウトID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callScoutAccept</param>
        public abstract void ScoutAccept(long teamScoutId, OnSuccessScoutAccept onSuccess, OnFailure onFailure);

        /// <summary>
        /// 受け取ったスカウトの拒否API
        /// </summary>
        /// <param name="teamScoutId">スカウトID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callScoutReject</param>
        public abstract void ScoutReject(long teamScoutId, OnSuccessScoutReject onSuccess, OnFailure onFailure);

        /// <summary>
        /// 受け取ったスカウトの一覧API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callScoutListInfo</param>
        public abstract void ScoutListInfo(OnSuccessScoutListInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// スカウトされた選手の一覧API
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="sortOrder">ソート順</param>
        /// <param name="sortColumn">ソートカラム</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ScoutController.php</param>
        /// <param>phpAction:callScoutUserAppealScoutListInfo</param>
        public abstract void ScoutUserAppealScoutListInfo(System.Nullable<int> page, Const.SortOrder sortOrder, ScoutService.ScoutUserAppealScoutListInfoSort sortColumn, OnSuccessScoutUserAppealScoutListInfo onSuccess, OnFailure onFailure);

        #endregion

        /// <summary>
        /// Protected and empty: only derived types can invoke it, and this class declares no
        /// fields, so nothing needs setting up before the abstract methods are called.
        /// </summary>
        protected ScoutServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static ScoutService New()
        {
            // Builds a new ScoutService on every call. Nothing is cached, so two calls give two
            // separate instances, typed as ScoutService rather than this abstract base.
            return new ScoutService()
            ;
        }
    }
}
