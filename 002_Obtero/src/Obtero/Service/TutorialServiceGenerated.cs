namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for tutorial content and checkpoints. The JSON fetches return nothing
    /// through their callbacks, so the loaded data must be read from elsewhere after success.
    /// </summary>
    public abstract class TutorialServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Every callback here has no parameters, so success only signals that the call finished.
        /// </summary>
        public delegate void OnSuccessCompleteFirstTimeGame();
        public delegate void OnSuccessTutorialJson();
        public delegate void OnSuccessTutorialGameConstJson();
        public delegate void OnSuccessTutorialGameJson();
        public delegate void OnSuccessTutorialGameAltJson();
        public delegate void OnSuccessTutorialTeamSelectJson();
        public delegate void OnSuccessTutorialExtensionJson();
        /// <summary>
        /// PassCheckPoint takes a uuid while PassCheckPointUser does not, so the two serve a caller
        /// identified by uuid and one that is not.
        /// </summary>
        public delegate void OnSuccessPassCheckPoint();
        public delegate void OnSuccessPassCheckPointUser();
        public delegate void OnSuccessTutorialGacha();
        #endregion

        #region API
        /// <summary>
        /// 初回ゲーム完了API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callCompleteFirstTimeGame</param>
        public abstract void CompleteFirstTimeGame(OnSuccessCompleteFirstTimeGame onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル メインストーリー JSON Get API
        /// </summary>
        /// <param name="avatarId">アバターID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callTutorialJson</param>
        public abstract void TutorialJson(int avatarId, OnSuccessTutorialJson onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル ゲーム値 JSON Get API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callTutorialGameConstJson</param>
        public abstract void TutorialGameConstJson(OnSuccessTutorialGameConstJson onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル ゲーム JSON Get API
        /// </summary>
        /// <param name="positionType">選手のポジション</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callTutorialGameJson</param>
        /// <param>clientPosition:FieldingPositionType</param>
        public abstract void TutorialGameJson(Const.FieldingPositionType positionType, OnSuccessTutorialGameJson onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル 補習ゲーム JSON Get API
        /// </summary>
        /// <param name="positionType">選手のポジション</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callTutorialGameAltJson</param>
        /// <param>clientPosition:FieldingPositionType</param>
        public abstract void TutorialGameAltJson(Const.FieldingPositionType positionType, OnSuccessTutorialGameAltJson onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル チーム選択ストーリー JSON Get API
        /// </summary>
        /// <param name="avatarId">アバターID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callTutorialTeamSelectJson</param>
        public abstract void TutorialTeamSelectJson(int avatarId, OnSuccessTutorialTeamSelectJson onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル 拡張モジュール 導入ストーリー JSON Get API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callTutorialExtensionJson</param>
        public abstract void TutorialExtensionJson(OnSuccessTutorialExtensionJson onSuccess, OnFailure onFailure);

        /// <summary>
        /// 途中経過判定 API
        /// </summary>
        /// <param name="uuid">ユーザ固有のID</param>
        /// <param name="checkPoint">チェックポイント</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callPassCheckPoint</param>
        public abstract void PassCheckPoint(string uuid, int checkPoint, OnSuccessPassCheckPoint onSuccess, OnFailure onFailure);

        /// <summary>
        /// 途中経過情報設定 API
        /// </summary>
        /// <param name="checkPoint">チェックポイント</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:tutorialController.php</param>
        /// <param>phpAction:callPassCheckPointUser</param>
        public abstract void PassCheckPointUser(int checkPoint, OnSuccessPassCheckPointUser onSuccess, OnFailure onFailure);

        /// <summary>
        /// チュートリアル ガチャ JSON Get API
        /// </summary>
        /// <param name="positionType">ポジションタイプ</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public abstract void TutorialGacha(int positionType, OnSuccessTutorialGacha onSuccess, OnFailure onFailure);

        /// <summary>
        /// The state of the first tutorial, kept while it runs.
        /// </summary>
        public abstract Obtero.Models.State.FirstTutorialState GetFirstTutorialState();
        #endregion

        /// <summary>
        /// Protected so that only TutorialService derives from it.
        /// </summary>
        protected TutorialServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TutorialService New()
        {
            // Returns a new TutorialService on each call.
            return new TutorialService()
            ;
        }
    }
}
