/*
 * Describes the unsigned POST to "shop/sale", which expects a session and a user_item_id. It may
 * also carry an optional amount. The endpoint and method are fixed values. The key table is made
 * lazily and cached in _parameterKeys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// アイテムを売る
    /// 	Parameters:
    /// 		1. user_item_id - 売るユーザアイテムID
    /// 		2. amount - 売る個数。1以上の整数で指定し、必要な所持数がない場合はエラー。指定しない場合はすべて売ったうえで必要数を満たしていない場合はエラー
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		AuthError: user_item_idが不正。
    /// 		MasterRecordNotFoundError: 必要な数が無かった・アイテムマスターが存在しない場合

	/// </summary>
    
    public class ShopItemSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopItemSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/sale";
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
                // Built only on the first access. Each later read returns this same instance.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("user_item_id", Requirement.Required);
                // Flagged Optional, so the request can be described without a count. By contrast,
                // ShopRecycleItemSaleRequest and ShopSkillBookSaleRequest flag their amount as
                // Required.
                _parameterKeys.Add("amount", Requirement.Optional);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// This sale is not marked as needing a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
