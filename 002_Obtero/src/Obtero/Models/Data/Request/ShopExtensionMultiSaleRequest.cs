/*
 * Describes the unsigned POST to "shop/sale_multi_extensions", which expects a session and
 * user_extension_ids. The class stores no request values. It reports the endpoint, the HTTP method
 * and a key table, and it creates that table lazily and caches it in _parameterKeys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// エクステンション一括売り
    /// 	Parameters:
    /// 		1. user_extension_ids - 売るuserExtensionIdの配列をJSON形式
    /// 			(例1:1個売る場合 => [2212])
    /// 			(例2:3個売る場合 => [2212 , 22222 , 5555])
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: 売ったエクステンションリスト.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		APIの呼び出し方が不正。

	/// </summary>
    
    public class ShopExtensionMultiSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopExtensionMultiSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/sale_multi_extensions";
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
                // Runs once per instance, because later reads return at the null check above.
                // Dictionary.Add throws on a repeated key, so each name can be added only once
                // here.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // One key carries every ID as a single JSON array string. For example, selling
                // three extensions sends "[2212 , 22222 , 5555]" under this one name rather than
                // three separate keys.
                _parameterKeys.Add("user_extension_ids", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// This call is not marked as needing a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
