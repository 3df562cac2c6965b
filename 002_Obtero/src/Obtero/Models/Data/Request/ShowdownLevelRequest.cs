/*
 * Describes the unsigned POST to "showdown/level", which expects a session and an event_id. By its
 * summary, it returns level-up information before a showdown. Every override returns a fixed
 * value, except parameterKeys, which caches the table it builds on first use.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 対戦開始時にレベルアップ情報の取得
    /// 	Parameters:
    /// 		1. event_id - イベントID - 空のときはメインイベントに入る
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Response: レベルアップ情報
    /// Errors:
    /// 	InitializeError: 400.
    /// 		DataConflictError: 対戦中です
    /// 	UnreachableError: 503.
    /// 		cassandraが落ちている

	/// </summary>
    
    public class ShowdownLevelRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownLevelRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "showdown/level";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                // This fetches information but is still sent as POST, not GET.
                return BackendRequest.RequestMethod.POST;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Filled only when the cache is empty. Later reads return early, so the two keys
                // are added just once.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // Required, even though the summary says an empty value enters the main event.
                _parameterKeys.Add("event_id", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Not marked as needing a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
