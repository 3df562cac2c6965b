/*
 * Describes the unsigned POST to "push_notification/switch", which turns push notifications on or
 * off by category. It expects a session, a category and an is_enable flag, all Required. The
 * endpoint and method are constants. The key table is lazily created and cached.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// プッシュ通知のON/OFF
    /// 	Parameters:
    /// 		1. category - プッシュのタイプ
    /// 		2. is_enable - なしの場合は0 あるの場合は1
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータ異常
    /// 	UnreachableError: 503.
    /// 		DatabaseProviderが使えない

	/// </summary>
    
    public class SwitchRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public SwitchRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "push_notification/switch";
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
                // Runs once per instance, because the null check above returns the cached table on
                // every later read. A duplicate name would make Add throw.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("category", Requirement.Required);
                // A 0/1 flag. Per the summary, 0 turns the category off and 1 turns it on.
                _parameterKeys.Add("is_enable", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// This switch is not flagged as signed.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
