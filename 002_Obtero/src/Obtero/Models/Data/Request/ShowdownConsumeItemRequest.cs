/*
 * Describes the unsigned POST to "showdown/consume_item", which uses an item during a showdown. It
 * always carries a session, an event_id and an item_id. An end time for the cheer effect may be
 * added. The key table is built on first read and then returned from the cache.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 対戦中アイテム使用(エネルギードリンク)
    /// 	Parameters:
    /// 		1. event_id - イベントID - 空のときはメインイベントに入る
    /// 		2. item_id - アイテムID - 1:ブーストボール 2:チアリーディング
    /// 		3. team_event_cheer_expired_at - チアリーディングの終了予定時刻「Y-m-d H:m:s, タイムゾーンUTC」
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: Dataが返される。
    /// 		1. showdown_token - 対戦トークン
    /// 		2. used_item_id - 使ったアイテムID
    /// 		3. is_use_energy_drink_active - エネルギードリンクフラグ
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータが正しくない場合
    /// 	AuthError: 認証エラー。

	/// </summary>
    
    public class ShowdownConsumeItemRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownConsumeItemRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "showdown/consume_item";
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
                // Reached only while _parameterKeys is null, so these four Adds run once per
                // instance. Repeating a name would make Add throw.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                // The summary maps the values: 1 is the boost ball and 2 is cheerleading.
                _parameterKeys.Add("item_id", Requirement.Required);
                // This is the only Optional key. It matters for the cheer item. The summary gives
                // its format as "Y-m-d H:m:s" in UTC, for example "2020-01-01 12:00:00".
                _parameterKeys.Add("team_event_cheer_expired_at", Requirement.Optional);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Not flagged as needing a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
