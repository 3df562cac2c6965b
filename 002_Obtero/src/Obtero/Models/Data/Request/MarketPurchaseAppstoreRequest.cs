/*
 * Describes the unsigned POST call that completes an App Store payment by sending a session and
 * the purchase receipt.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// AppStoreでの決済を行う
	/// </summary>
	public class MarketPurchaseAppstoreRequest : AbstractRequest
	{
		public MarketPurchaseAppstoreRequest() : base()
		{
		}

		/// <summary>
		/// The path selects App Store handling, and the au and Google Play requests use their own
		/// paths.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/purchase_appstore";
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
				// The table is built on the first read and then reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// App Store payment needs only a receipt, while the au and Google Play requests
				// send data plus a signature.
				_parameterKeys.Add("receipt", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
