/*
 * Describes the unsigned POST call that asks for the final state of a GALLETEC IAP payment. It
 * requires a session and an order id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GALLETEC IAP 決済の最終状態の取得を行う
	/// </summary>
	public class MarketPurchaseQueryIapGalletecRequest : AbstractRequest
	{
		public MarketPurchaseQueryIapGalletecRequest() : base()
		{
		}

		/// <summary>
		/// The IAP query uses its own path, separate from query_order_galletec.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/query_iap_order_galletec";
			}
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}

		public override bool isSignatureRequired
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Cache for parameterKeys; it stays null until the property is first read.
		/// </summary>
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;
		public override Dictionary<string, AbstractRequest.Requirement>	parameterKeys
		{
			get
			{
				// The table is built once per instance and reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// The payment is looked up by orderID, the key that
				// MarketCheckoutIapGalletecRequest also sends, not by tradeID.
				_parameterKeys.Add("orderID", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
