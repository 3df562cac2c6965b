/*
 * Describes the unsigned POST to "showdown/start", which expects a session, an event_id and a
 * showdown_token. The token is the one ShowdownEnterRequest's summary lists among its returned
 * data, which puts the enter call before this one. The key table is lazily built and cached.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 対戦を開始する
    /// 	Parameters:
    /// 		1. event_id - イベントID - 空のときはメインイベントに入る
    /// 		2. showdown_token - 対戦トークン
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: userShowdownの情報
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータが正しくない場合 -> event_id, showdown_tokenが正しくない
    /// 	DataConflictError: 409.
    /// 		DataConflictError: 他のイベント進行中(ミッション、デイリー含む)

	/// </summary>
    
    public class ShowdownStartRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownStartRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "showdown/start";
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
                // Built on the first read. Each later read returns the same dictionary without
                // adding the keys again.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // Must hold the token obtained earlier. The summary lists a wrong token, like a
                // wrong event_id, under ParameterInvalidError.
                _parameterKeys.Add("showdown_token", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that starting needs no signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
