/*
 * Describes the unsigned POST to "sns_transfer", which moves an account through a linked SNS. Like
 * SignupRequest, it sends no session key but does send challenge, response and uuid. The SNS type
 * and token are Required, and old_token is Optional. The key table is cached once it has been
 * built.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// SNSからuuidを更新する
    /// 	Parameters:
    /// 		1. type - SNSのタイプ
    /// 		2. token - SNSデータ
    /// 		3. old_token - 古いtokenを再登録する場合に必要。
    /// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータが正しくない
    /// 		OtherSnsLinkedError: トークンはあるけど紐付けされていない
    /// 		MasterRecordNotFoundError: マスターデータがない = そのデータ無し

	/// </summary>
    
    public class SnsTransferRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public SnsTransferRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "sns_transfer";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                return BackendRequest.RequestMethod.POST;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Only reached when nothing is cached, so the six Adds run once per instance.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                // These three keys are declared here even though the summary lists only type,
                // token and old_token.
                _parameterKeys.Add("challenge", Requirement.Required);
                _parameterKeys.Add("response", Requirement.Required);
                _parameterKeys.Add("uuid", Requirement.Required);
                _parameterKeys.Add("type", Requirement.Required);
                _parameterKeys.Add("token", Requirement.Required);
                // Optional. The summary says it is needed only when an old token is registered
                // again.
                _parameterKeys.Add("old_token", Requirement.Optional);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Not flagged as requiring a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
