/*
 * Describes the unsigned POST to "shop/recycle/sale", which expects a session, a user_item_id and
 * an amount, all Required. It uses the same two item keys as ShopItemSaleRequest, but that class
 * makes the amount Optional. The key table is cached after its first build.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// アイテムを交換所で売る
    /// 	Parameters:
    /// 		1. user_item_id - 売るユーザアイテムID
    /// 		2. amount - 売る個数
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		AuthError: user_game_item_idが不正

	/// </summary>
    
    public class ShopRecycleItemSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopRecycleItemSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/recycle/sale";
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
                // Runs once per instance. After the first read the early return above skips this
                // block.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("user_item_id", Requirement.Required);
                // Required here, so every call to this path must state how many to sell.
                _parameterKeys.Add("amount", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that no signature is needed for this sale.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
