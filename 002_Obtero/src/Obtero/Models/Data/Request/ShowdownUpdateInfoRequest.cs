/*
 * Describes the unsigned GET to "showdown/update", which fetches updates for an event. It needs a
 * session and an event_id, and it may carry the last user showdown action ID seen. The key table
 * is created on first read and reused through _parameterKeys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// クライアントバトル開始前に他プレイヤーがイベントに参加している場合の強制リロード
    /// 	Parameters:
    /// 		1. event_id - イベントID
    /// 		2. last_user_showdown_action_id - 最後のuserShowdownActionId 忘れた場合は0
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Response: 更新情報
    /// Errors:
    /// 	InitializeError: 400.
    /// 		DataConflictError: 対戦中です
    /// 		ParameterInvalidError: パラメータに異常がある
    /// 	UnreachableError: 503.
    /// 		cassandraが落ちてる

	/// </summary>
    
    public class ShowdownUpdateInfoRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownUpdateInfoRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "showdown/update";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                // Uses GET, unlike the other showdown calls in this set, which all use POST.
                return BackendRequest.RequestMethod.GET;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Runs once per instance. Later reads return early at the null check.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // Optional. The summary says to send 0 when the last ID is not known, so leaving
                // it out and sending 0 are both described.
                _parameterKeys.Add("last_user_showdown_action_id", Requirement.Optional);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// No signature is marked as needed.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
