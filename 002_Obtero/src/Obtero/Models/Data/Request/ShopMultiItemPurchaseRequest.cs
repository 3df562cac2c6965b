using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 特定の番号で作れるアイテムショップリストをリクエスト
	/// 
	/// Parameters:
	///     session - セッショントークン
	///     shopMultiItemId - 購入する商品の一括番号
	///     amount - 購入数
	///
	/// Returns:
	/// Success:
	/// 	Status: 200.
	/// 	Response: 
	/// 		itemResult: 買ったアイテムの一覧
	/// 		boughtUserItems: 買ったランダム品が入っている
	/// 		newUserShopMultiItem: 更新されたユーザのマルチアイテム商品の配列
	/// 	    responseChanceAppealResult: チャンスタイム結果
    /// Errors:
    /// 	InitializeError: 400.
    /// 		CannotPurchaseError: 購入に失敗。所持金不足の可能性大(ストーンが5ではない・購入可能価格ではないなど)
    /// 		OutOfStockError: 在庫不足で買えない
    /// 		OutOfLimitError: 購入制限リミットで買えない
    /// 		NotSalesError: セール期間外で買えない
    /// 		ShopItemNotFoundError: 存在しないshopMultiItemIdを指定した

	/// </summary>
    
    public class ShopMultiItemPurchaseRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopMultiItemPurchaseRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/purchase_multi";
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
                // The key is snake_case on the wire, even though the summary above refers to it as
                // shopMultiItemId.
                _parameterKeys.Add("shop_multi_item_id", Requirement.Required);
                // The quantity is required. The response can also carry random items and a
                // chance-time result besides the purchased items.
                _parameterKeys.Add("amount", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
