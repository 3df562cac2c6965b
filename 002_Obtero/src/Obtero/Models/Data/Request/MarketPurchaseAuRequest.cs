/*
 * Describes the unsigned POST call that completes an au market payment. It requires a session, the
 * receipt data and its signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// AUマーケットでの決済を行う
	/// </summary>
	public class MarketPurchaseAuRequest : AbstractRequest
	{
		public MarketPurchaseAuRequest() : base()
		{
		}

		/// <summary>
		/// The path selects au handling, separate from the App Store and Google Play paths.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/purchase_au";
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
				// The table is built once and returned unchanged on later reads.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("receipt_data", AbstractRequest.Requirement.Required);
				// This signature is a request parameter; isSignatureRequired still returns false
				// for this call.
				_parameterKeys.Add("signature", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
