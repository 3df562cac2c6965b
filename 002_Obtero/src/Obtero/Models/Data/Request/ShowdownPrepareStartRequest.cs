/*
 * Describes the unsigned POST to "showdown/prepare_start", which applies items before a challenge.
 * It needs a session, an event_id, an ability_type and an is_use_amulet flag, all Required. The
 * key table is built once per instance and cached in _parameterKeys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// ミッション挑戦前に使うアイテムを使う
    /// 	Parameters:
    /// 		1. event_id - イベントID
    /// 		2. ability_type - スカウト秘宝
    /// 		3. is_use_amulet - アミュレットを使う場合は0
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: Dataが返される。
    /// 		1. is_bonus - スカウトがはまれば1
    /// 		2. t - データ作成時のタイムスタンプ(ミリ秒まで)
    /// 		3. amulet - アミュレット所持数
    /// 		4. token - 無加工トークン
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータ異常
    /// 		ItemNotFoundError: 使うアイテムがない

	/// </summary>
    
    public class ShowdownPrepareStartRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownPrepareStartRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "showdown/prepare_start";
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
                // Only runs while the cache is null, so each of the four Adds happens once per
                // instance. A duplicate name would make Add throw.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("event_id", Requirement.Required);
                _parameterKeys.Add("ability_type", Requirement.Required);
                // A flag value. The summary states 0 as the value for using an amulet, so callers
                // should check that convention before sending 1.
                _parameterKeys.Add("is_use_amulet", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// This call is not flagged as signed.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
