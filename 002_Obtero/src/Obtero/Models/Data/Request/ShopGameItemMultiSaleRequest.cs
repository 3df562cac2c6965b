/*
 * Describes the unsigned POST to "shop/sale_multi_game_items", which expects a session and
 * user_game_item_ids. The overrides return constants, except parameterKeys. That property builds
 * its two-entry table on first access and hands back the cached instance afterwards.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 特訓アイテム一括売り
    /// 	Parameters:
    /// 		1. user_game_item_ids - 売るuserGameItemIdの配列をJSON形式
    /// 			(例1:1個売る場合 => [2212])
    /// 			(例2:3個売る場合 => [2212 , 22222 , 5555])
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: 売ったitem一覧
    /// Errors:
    /// 	InitializeError: 400.
    /// 		APIの呼び出し方が不正。

	/// </summary>
    
    public class ShopGameItemMultiSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopGameItemMultiSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/sale_multi_game_items";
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
                // Only reached while _parameterKeys is null. Each Add runs once per instance, and
                // Add throws if a name is repeated.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // Every item ID goes under this one key as a JSON array string. Selling one item
                // gives "[2212]", and selling three gives "[2212 , 22222 , 5555]".
                _parameterKeys.Add("user_game_item_ids", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// This call is not flagged as requiring a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
