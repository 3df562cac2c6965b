/*
 * Describes the unsigned POST to "shop/sale_game_item", which expects a session and a single
 * user_game_item_id. The endpoint and method are constants. The key table is created lazily and
 * cached per instance.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 特訓アイテムを売る
    /// 	Parameters:
    /// 		1. user_game_item_id - 売るユーザ特訓ID
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		AuthError: user_game_item_idが不正

	/// </summary>
    
    public class ShopGameItemSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopGameItemSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/sale_game_item";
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
                // Built only on the first read. Later reads return the same dictionary, so a
                // change made through one read shows up in the next.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // Carries a single ID value. The batch form, ShopGameItemMultiSaleRequest, sends a
                // JSON array under user_game_item_ids instead.
                _parameterKeys.Add("user_game_item_id", Requirement.Required);
                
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
