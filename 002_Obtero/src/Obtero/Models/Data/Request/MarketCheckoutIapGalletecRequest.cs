/*
 * Describes the unsigned POST call that asks the server to confirm a GALLETEC IAP payment. It
 * requires a session, an order id and a trade id, and its parameter table is built lazily.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GALLETEC IAP決済の確認要求を行う
	/// </summary>
	public class MarketCheckoutIapGalletecRequest : AbstractRequest
	{
		public MarketCheckoutIapGalletecRequest() : base()
		{
		}

		/// <summary>
		/// The path mixes case ("checkoutIAP"), so it must be copied exactly when it is changed.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/checkoutIAP_galletec";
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
				// The table is built once and the same instance is returned afterwards.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// orderID and tradeID are written in camelCase, unlike the snake_case session key.
				_parameterKeys.Add("orderID", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("tradeID", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
