/*
 * Describes the unsigned POST call that makes a GALLETEC purchase. It requires a session, a trade
 * id, a product id and a platform, and it builds its parameter table on the first read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GALLETEC購入を行う
	/// </summary>
	public class MarketPurchaseGalletecRequest : AbstractRequest
	{
		public MarketPurchaseGalletecRequest() : base()
		{
		}

		/// <summary>
		/// The path is all lower case here, unlike the mixed-case IAP GALLETEC paths.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/purchase_galletec";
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
				// Later reads return the cached dictionary.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// tradeID and productID are in camelCase and must match the server's names
				// exactly.
				_parameterKeys.Add("tradeID", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("productID", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("platform", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
