/*
 * Describes the unsigned POST to "showdown/enter", which takes a session, an event_id and a
 * player_id, all Required. By its summary, the response includes the showdown_token that
 * ShowdownStartRequest later sends. The key table is created lazily and cached per instance.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 対戦開始
    /// 	Parameters:
    /// 		1. event_id - イベントID
    /// 		2. player_id - プレイヤーID
    /// 			(例1:対戦相手にCPUを選択した場合(player_typeが1～3)はplayer_idは1～3)
    /// 			(例2:対戦相手にランダム選択した場合はplayer_idは0)
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: Dataが返される。
    /// 		1. showdown_token - 対戦トークン
    /// 		2. n -  n回対戦？ 
    /// 		3. has_new_boss -  新しいボス戦の有無
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータエラー
    /// 	DataConflictError: 409.
    /// 		DataConflictError: 他のイベント進行中(ミッション、デイリー含む)

	/// </summary>
    
    public class ShowdownEnterRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownEnterRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "showdown/enter";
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
                // Built only on the first read. Each later read of this instance returns the same
                // dictionary.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // Picks the opponent. The summary gives 1 to 3 for a CPU opponent chosen by player
                // type, and 0 for a random opponent.
                _parameterKeys.Add("player_id", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that no signature is required to enter a showdown.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
