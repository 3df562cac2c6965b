/*
 * Describes the unsigned POST to "shop/recycle/sale_game_item", which expects a session and one
 * user_game_item_id. It uses the same key as ShopGameItemSaleRequest but a different path under
 * "shop/recycle". The key table is lazily created and cached.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 特訓アイテムを交換所で売る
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
    /// 	DataConflictError: 409.
    /// 		売れるはずが売れていない（すでに売却済み、もしくはお気に入り状態の可能性）

	/// </summary>
    
    public class ShopRecycleGameItemSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopRecycleGameItemSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/recycle/sale_game_item";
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
                // Created only on the first read. Each later read of this instance gets the same
                // dictionary back.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // One ID per call. No array form is declared for this path.
                _parameterKeys.Add("user_game_item_id", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that no signature is needed.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
