using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 対戦を最後まで終わらせる
    /// 	Parameters:
    /// 		1. event_id - イベントID - 空のときはメインイベントに入る
    /// 		2. showdown_token - 対戦トークン
    /// 		3. damage_dealt - 与えたダメージ
    /// 		4. raw_damage_dealt - 素のダメージ（改造錬を除いたダメージ）
    /// 		5. precision_batting_mode_count - 精密バッティングモード使用回数
    /// 		6. is_use_amulet - アミュレット使用フラグ
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: Dataが返される。
    /// 		1. total_result_type - このダメージで倒せたか。0なら普通づけたか、1ならHR、2ならホームラン
    /// 		2. total_score - 今回与えたダメージで与えたスコア
    /// 		3. total_point - 今回与えたダメージで与えたポイント
    /// 		4. score_bonus_event_id - 点獲得イベントID(なければnull)
    /// 		5. gain_score_bonus_event_count - 点獲得イベント完了数
    /// 		6. gain_level_up_count - レベルアップ回数
    /// 		7. is_exist_gain_Score - 点獲得有無
    /// 		8. is_exist_gain_time - タイム獲得有無
    /// 		9. gain_point_bonus_stage_count - ポイント獲得回数
    /// 		10. slider_challenge_result - スライダーチャレンジの結果
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータが正しくない場合 -> showdown_token, damage_dealtなどが
    /// 	AuthError: 認証エラー。

	/// </summary>
    
    public class ShowdownCompleteRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShowdownCompleteRequest() {}
        //以下必須の実装
        public override string path{
            get{
                // Closes out the battle, and its response carries score, point, level-up and bonus
                // results.
                return "showdown/complete";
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
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // Marked as required. The summary above says an empty value selects the main
                // event.
                _parameterKeys.Add("event_id", Requirement.Required);
                // This must be the token issued by showdown/enter or showdown/consume_item, and
                // the server rejects an incorrect one with ParameterInvalidError.
                _parameterKeys.Add("showdown_token", Requirement.Required);
                _parameterKeys.Add("damage_dealt", Requirement.Required);
                // The damage figure without modifiers is sent next to damage_dealt, so the server
                // receives both values.
                _parameterKeys.Add("raw_damage_dealt", Requirement.Required);
                // The number of times precision batting mode was used during the battle.
                _parameterKeys.Add("precision_batting_mode_count", Requirement.Required);
                // The flag telling whether an amulet was used is required here, as it is in
                // showdown/prepare_start.
                _parameterKeys.Add("is_use_amulet", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        public override bool isSignatureRequired{
            get{
                // This is the only request in this group that asks the backend layer to sign the
                // call, since it reports damage and the results depend on it.
                return true;
            }
        }
    }
}
