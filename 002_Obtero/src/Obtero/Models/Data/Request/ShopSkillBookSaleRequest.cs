/*
 * Describes the unsigned POST to "shop/sale_skill_book", which expects a session, a
 * user_skill_book_id and an amount, all flagged Required. The endpoint and method are constants.
 * The key table is built lazily and cached in _parameterKeys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 特訓参考書売る
    /// 	Parameters:
    /// 		1. user_skill_book_id - 使うskillBookID
    /// 		2. amount - 使う個数
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		AuthError: user_skill_book_idが不正。

	/// </summary>
    
    public class ShopSkillBookSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopSkillBookSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/sale_skill_book";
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
                // Filled only when nothing is cached, so each Add runs once per instance. Add
                // would throw on a duplicate name.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("user_skill_book_id", Requirement.Required);
                // A count is always required, unlike amount in ShopItemSaleRequest, where it may
                // be omitted.
                _parameterKeys.Add("amount", Requirement.Required);
                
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
