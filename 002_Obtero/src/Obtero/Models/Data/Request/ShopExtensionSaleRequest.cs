/*
 * Describes the unsigned POST to "shop/sale_extension", the single-item form of the extension
 * sale. It expects a session and one user_extension_id. The key table is built on first read and
 * cached for the life of the instance.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// エクステンション売り
    /// 	Parameters:
    /// 		1. user_extension_id - 売るuserExtensionId
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// Errors:
    /// 	InitializeError: 400.
    /// 		APIの呼び出し方が不正。

	/// </summary>
    
    public class ShopExtensionSaleRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopExtensionSaleRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/sale_extension";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                return BackendRequest.RequestMethod.POST;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                // A second read returns the cached table without rebuilding it, so both keys are
                // added only once.
                if (_parameterKeys != null)
                    return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // This carries one ID as a plain value, not the JSON array that
                // ShopExtensionMultiSaleRequest sends under user_extension_ids.
                _parameterKeys.Add("user_extension_id", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that no signature is required for this endpoint.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
