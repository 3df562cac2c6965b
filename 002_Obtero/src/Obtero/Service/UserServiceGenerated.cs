/*
 * Declares the user calls: login, fetching user metadata, and reading invitation incentive info by
 * ID, each answered through a success delegate or the shared OnFailure. Login puts its optional
 * isSignUp after the callbacks, because C# requires optional parameters to come last. A default
 * value on an abstract method applies when callers go through this base type, while an override
 * may declare its own default.
 */
namespace Obtero.Service
{
    public abstract class UserServiceGenerated : AbstractService
    {
        #region Delegate
        public delegate void OnSuccessLogin();
        /// <summary>
        /// Receives a Metadata value.
        /// </summary>
        public delegate void OnSuccessUserinfo(Obtero.Models.Data.Metadata metaData);
        /// <summary>
        /// The parameter is named Content with a capital letter; handlers receive an
        /// IncentiveInfoResponse.
        /// </summary>
        public delegate void OnSuccessIncentiveInfo(Obtero.Models.Data.Response.IncentiveInfoResponse Content);
        #endregion

        #region API
        /// <summary>
        /// ログインAPI
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param name="isSignUp">新規登録でログインを行う場合はtrue、通常ログインはfalse</param>
        /// <param>phpController:UserController.php</param>
        /// <param>phpAction:callLogin</param>
        public abstract void Login(OnSuccessLogin onSuccess, OnFailure onFailure, bool isSignUp = false);

        /// <summary>
        /// ユーザ情報API
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:UserController.php</param>
        /// <param>phpAction:callUserinfo</param>
        public abstract void Userinfo(OnSuccessUserinfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// 招待キャンペーン 特典情報取得API
        /// </summary>
        /// <param name="incentiveId">特典ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:UserController.php</param>
        /// <param>phpAction:incentiveInfo</param>
        public abstract void IncentiveInfo(int incentiveId, OnSuccessIncentiveInfo onSuccess, OnFailure onFailure);
        #endregion

        protected UserServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static UserService New()
        {
            // Builds a new UserService on every call.
            return new UserService()
            ;
        }
    }
}
