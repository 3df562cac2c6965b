namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for the timed event flow. Calls are expected in this order: Enter,
    /// PrepareStart, Start with the token, then Complete with the same token.
    /// </summary>
    public abstract class ShowdownServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Several callbacks carry no data, so callers must read the resulting state from elsewhere
        /// after success.
        /// </summary>
        public delegate void OnSuccessEnter();
        public delegate void OnSuccessPrepareStart();
        public delegate void OnSuccessStart();
        public delegate void OnSuccessComplete();
        public delegate void OnSuccessUpdateInfo();
        /// <summary>
        /// cardResult is untyped, so handlers must cast it to the shape they expect.
        /// </summary>
        public delegate void OnSuccessConsumeItem(object cardResult);
        public delegate void OnSuccessUserShowdownLevel(int level);
        #endregion

        #region API
        /// <summary>
        /// イベント参加API
        /// </summary>
        /// <param name="eventId">対象イベント</param>
        /// <param name="playerId">プレイヤーID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:enter</param>
        public abstract void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure);

        /// <summary>
        /// イベントスタート直前 API
        /// </summary>
        /// <param name="eventId">対象イベント</param>
        /// <param name="abilityType">アミュレット効果</param>
        /// <param name="isUseAmulet">アミュレット使用判定</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:prepareStart</param>
        public abstract void PrepareStart(int eventId, Const.AbilityType abilityType, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure);

        /// <summary>
        /// ゲームスタート API
        /// </summary>
        /// <param name="eventId">対象イベント</param>
        /// <param name="showdownToken">ゲーム開始時に受取ったトークン</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:start</param>
        public abstract void Start(int eventId, string showdownToken, OnSuccessStart onSuccess, OnFailure onFailure);

        /// <summary>
        /// 終了API
        /// </summary>
        /// <param name="eventId">対象イベント</param>
        /// <param name="showdownToken">イベント開始時に受取ったトークン</param>
        /// <param name="damageDealt">合計ダメージ</param>
        /// <param name="rawDamageDealt">補正前の合計ダメージ</param>
        /// <param name="precisionBattingModeCount">精密打撃モードの回数</param>
        /// <param name="isUseAmulet">アミュレット使用判定</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:complete</param>
        public abstract void Complete(int eventId, string showdownToken, long damageDealt, long rawDamageDealt, int precisionBattingModeCount, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure);

        /// <param name="eventId">対象イベント</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:updateInfo</param>
        public abstract void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// アイテム消費API
        /// </summary>
        /// <param name="eventId">対象イベント</param>
        /// <param name="itemId">消費アイテムID</param>
        /// <param name="teamEventCheerExpiredAt">応援アイテムの有効期限</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:consumeItem</param>
        public abstract void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure);

        /// <summary>
        /// ユーザ現在の王位戦レベル
        /// </summary>
        /// <param name="eventId">対象イベントID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShowdownController.php</param>
        /// <param>phpAction:userShowdownLevel</param>
        public abstract void UserShowdownLevel(int eventId, OnSuccessUserShowdownLevel onSuccess, OnFailure onFailure);

        #endregion

        /// <summary>
        /// Protected so that only ShowdownService derives from it.
        /// </summary>
        protected ShowdownServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static ShowdownService New()
        {
            // Returns a new ShowdownService on each call.
            return new ShowdownService()
            ;
        }
    }
}
