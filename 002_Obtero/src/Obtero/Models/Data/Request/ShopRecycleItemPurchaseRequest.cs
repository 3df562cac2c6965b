/*
 * Describes the unsigned POST to "shop/recycle/purchase", which expects a session and a
 * recycle_item_id and nothing else. The path and method are fixed. The key table is built lazily
 * and cached in _parameterKeys for the life of the instance.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 交換所商品生産(アイテムリスト)
    /// 	Parameters:
    /// 		1. recycle_item_id - 交換する素材アイテムID
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		AuthError: amount != 1
    /// 	DataConflictError: 409.
    /// 		所持アイテムが足りない
    /// 	UnreachableError: 503.
    /// 		データベースプロバイダーが利用不可能です。

	/// </summary>
    
    public class ShopRecycleItemPurchaseRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopRecycleItemPurchaseRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/recycle/purchase";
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
                // Built on the first read only. Any later read returns this same dictionary
                // without adding the keys again.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // The only key besides session, so no count or amount is sent by this call. This
                // differs from the sale side of the exchange, ShopRecycleItemSaleRequest, which
                // requires an amount.
                _parameterKeys.Add("recycle_item_id", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// This call is not marked as requiring a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
