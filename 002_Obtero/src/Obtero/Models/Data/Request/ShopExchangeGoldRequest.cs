/*
 * Describes one backend call, the POST to "shop/exchange/gold", which carries a session and a
 * gold_exchange_id and needs no signature. Each override reports one fixed fact to
 * AbstractRequest. Only parameterKeys keeps state: it builds its key table once per instance and
 * reuses it afterwards.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 宝石売り
    /// 	Parameters:
    /// 		1. gold_exchange_id - 交換する宝石ID
    /// 
	/// 
    /// Returns:
    /// Success:
    ///     Status: 200.
    /// Errors:
    ///     InitializeError: 400.
    ///         APIの呼び出し方が不正。
    ///     UnreachableError: 503.
    ///         Cassandra Unavailable

	/// </summary>
    
    public class ShopExchangeGoldRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        /// <summary>
        /// The instance holds no parameter values, only the endpoint, the method and the key names
        /// this call expects.
        /// </summary>
        public ShopExchangeGoldRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/exchange/gold";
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
                // Reached only while the cache is empty, so the table is built on the first read.
                // Every later read of the same instance returns this same dictionary object, and
                // any change a caller makes to it stays.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("gold_exchange_id", Requirement.Required);
                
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
