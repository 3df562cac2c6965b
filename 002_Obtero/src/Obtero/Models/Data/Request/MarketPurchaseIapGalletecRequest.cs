/*
 * Describes the unsigned POST call that starts a GALLETEC IAP purchase. It requires a session, a
 * shop IAP id and a platform, and its parameter table is built lazily.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GALLETEC IAP購入を行う
	/// </summary>
	public class MarketPurchaseIapGalletecRequest : AbstractRequest
	{
		public MarketPurchaseIapGalletecRequest() : base()
		{
		}

		/// <summary>
		/// The path mixes case ("purchaseIAP"), so it must be copied exactly when it is changed.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/purchaseIAP_galletec";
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
				// The table is built on the first read and reused after that.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// shopIapID identifies the item, where the non-IAP purchase uses tradeID and
				// productID.
				_parameterKeys.Add("shopIapID", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("platform", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
