/*
 * Declares the team strategy board calls: reading the board, creating, updating and deleting
 * entries, sending a notification, and reading or setting the facilitator. Each abstract void
 * method hands its result to its own success delegate or the shared OnFailure. The detail and
 * notify callbacks both carry nextAvailableAt, maxCount and currentCount, so either reply can
 * refresh the same limit display.
 */
namespace Obtero.Service
{
    public abstract class TeamStrategyServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Delivers a nullable facilitator user ID, the board entries as
        /// TeamStrategyBoardLargeData, and then nextAvailableAt, maxCount and currentCount. The ID
        /// may be null, so a handler should check HasValue before reading Value, since reading
        /// Value of an empty Nullable throws InvalidOperationException.
        /// </summary>
        public delegate void OnSuccessStrategyBoardDetail(System.Nullable<long> teamStrategyFacilitatorUserId, System.Collections.Generic.List<Obtero.Models.Data.TeamStrategyBoardLargeData> strategyList, System.DateTime nextAvailableAt, int maxCount, int currentCount);
        /// <summary>
        /// Returns the updated entry and an ngWordHint string. The hint arrives on the success
        /// path, so a successful update can still carry text for the caller to show.
        /// </summary>
        public delegate void OnSuccessStrategyBoardUpdate(Obtero.Models.Data.TeamStrategyBoardLargeData strategy, string ngWordHint);
        /// <summary>
        /// Returns the new entry. StrategyBoardCreate takes no title or body, so
        /// StrategyBoardUpdate is the only call here that accepts text for an entry.
        /// </summary>
        public delegate void OnSuccessStrategyBoardCreate(Obtero.Models.Data.TeamStrategyBoardLargeData strategy);
        public delegate void OnSuccessStrategyBoardDelete();
        /// <summary>
        /// Returns the same nextAvailableAt, maxCount and currentCount trio as the detail callback,
        /// but no board entries.
        /// </summary>
        public delegate void OnSuccessStrategyBoardNotify(System.DateTime nextAvailableAt, int maxCount, int currentCount);
        /// <summary>
        /// The detail and update callbacks both deliver a StrategyFacilitatorPlayerData; the update
        /// callback's signature is the same whether forDelete was true, false or null.
        /// </summary>
        public delegate void OnSuccessStrategyBoardFacilitatorDetail(Obtero.Models.Data.StrategyFacilitatorPlayerData facilitatorPlayer);
        public delegate void OnSuccessStrategyBoardFacilitatorUpdate(Obtero.Models.Data.StrategyFacilitatorPlayerData facilitatorPlayer);
        #endregion

        #region API
        /// <summary>
        /// 作戦掲示板詳細情報取得API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardDetail</param>
        public abstract void StrategyBoardDetail(OnSuccessStrategyBoardDetail onSuccess, OnFailure onFailure);

        /// <summary>
        /// 作戦掲示板更新API
        /// </summary>
        /// <param name="teamStrategyBoardId">更新対象ID</param>
        /// <param name="title">タイトル</param>
        /// <param name="body">作戦内容</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardUpdate</param>
        public abstract void StrategyBoardUpdate(int teamStrategyBoardId, string title, string body, OnSuccessStrategyBoardUpdate onSuccess, OnFailure onFailure);

        /// <summary>
        /// 作戦掲示板作成API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardCreate</param>
        public abstract void StrategyBoardCreate(OnSuccessStrategyBoardCreate onSuccess, OnFailure onFailure);

        /// <summary>
        /// 作戦掲示板削除API
        /// </summary>
        /// <param name="teamStrategyBoardId">削除対象ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardDelete</param>
        public abstract void StrategyBoardDelete(int teamStrategyBoardId, OnSuccessStrategyBoardDelete onSuccess, OnFailure onFailure);

        /// <summary>
        /// 作戦掲示板通知API
        /// </summary>
        /// <param name="message">通知メッセージ</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardNotify</param>
        public abstract void StrategyBoardNotify(string message, OnSuccessStrategyBoardNotify onSuccess, OnFailure onFailure);

        /// <summary>
        /// 作戦教育係詳細取得API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardFacilitatorDetail</param>
        public abstract void StrategyBoardFacilitatorDetail(OnSuccessStrategyBoardFacilitatorDetail onSuccess, OnFailure onFailure);

        /// <summary>
        /// 作戦教育係設定API
        /// </summary>
        /// <param name="forDelete">教育係を外す時はtrue</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamStrategyController.php</param>
        /// <param>phpAction:callStrategyBoardFacilitatorUpdate</param>
        public abstract void StrategyBoardFacilitatorUpdate(System.Nullable<bool> forDelete, OnSuccessStrategyBoardFacilitatorUpdate onSuccess, OnFailure onFailure);
        #endregion

        protected TeamStrategyServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamStrategyService New()
        {
            // Builds a new TeamStrategyService on every call.
            return new TeamStrategyService()
            ;
        }
    }
}
