/*
 * Describes the unsigned POST to "shop/purchase", which expects a session, a shop_item_id and an
 * amount. All three keys are flagged Required. The table holding them is built once on the first
 * read of parameterKeys and reused after that.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// ショップ商品を買う
    /// 	Parameters:
    /// 		1. shop_item_id - 商品ID
    /// 		2. amount - 購入数
    /// 
	/// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Response: 購入したアイテム情報.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		CannotPurchaseError: 購入に失敗。所持金不足の可能性大(ストーンが5ではない・購入可能価格ではないなど)
    /// 		OutOfStockError: 在庫不足で買えない
    /// 		OutOfLimitError: 購入制限リミットで買えない
    /// 		NotSalesError: セール期間外で買えない
    /// 		ShopItemNotFoundError: 存在しないshopItemIdを指定した

	/// </summary>
    
    public class ShopItemPurchaseRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopItemPurchaseRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/purchase";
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
                // Runs only while the cache is null, so the three Adds happen once per instance.
                // Adding an existing name again would throw, so key names here must stay unique.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("shop_item_id", Requirement.Required);
                // The purchase count is flagged Required, unlike amount in ShopItemSaleRequest,
                // where it is Optional.
                _parameterKeys.Add("amount", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that this purchase call needs no signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
