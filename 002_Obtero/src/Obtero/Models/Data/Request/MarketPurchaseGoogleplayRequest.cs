/*
 * Describes the unsigned POST call that completes a Google Play payment. It requires a session,
 * the signed purchase data and its signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GooglePlayでの決済を行う
	/// </summary>
	public class MarketPurchaseGoogleplayRequest : AbstractRequest
	{
		public MarketPurchaseGoogleplayRequest() : base()
		{
		}

		/// <summary>
		/// The path selects Google Play handling, separate from the App Store and au paths.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/purchase_googleplay";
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
				// The table is built once per instance and then reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// signed_data and signature are sent as ordinary parameters, so
				// isSignatureRequired stays false.
				_parameterKeys.Add("signed_data", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("signature", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
