/*
 * Describes the unsigned POST to "shop/recycle/purchase_game_item", which expects a session and a
 * recycle_game_item_id. Each override returns a constant, apart from parameterKeys. That property
 * fills a two-entry table on first access and returns the cached one afterwards.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 交換所の特訓アイテムを作る
    /// 	Parameters:
    /// 		1. recycle_game_item_id - 交換素材特訓アイテムID(recycleGameItemId)
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		AuthError: recycle_game_item_idが不正
    /// 	DataConflictError: 409.
    /// 		所持アイテムが足りない
    /// 	UnreachableError: 503.
    /// 		データベースプロバイダーが利用不可能です。

	/// </summary>
    
    public class ShopRecycleGameItemPurchaseRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopRecycleGameItemPurchaseRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/recycle/purchase_game_item";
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
                // Filled once per instance. Reads after the first return early at the null check
                // above, so this table is never rebuilt.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // The ID named here is a recycle_game_item_id. It is a different key from
                // user_game_item_id, which ShopRecycleGameItemSaleRequest uses for the opposite
                // direction.
                _parameterKeys.Add("recycle_game_item_id", Requirement.Required);
                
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
