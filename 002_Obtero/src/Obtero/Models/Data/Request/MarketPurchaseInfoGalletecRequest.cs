/*
 * Describes the unsigned POST call that fetches GALLETEC purchase information. It takes only a
 * session and a platform.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GALLETEC情報取得
	/// </summary>
	public class MarketPurchaseInfoGalletecRequest : AbstractRequest
	{
		public MarketPurchaseInfoGalletecRequest() : base()
		{
		}

		/// <summary>
		/// The path mixes case ("purchaseInfo"), so it must be copied exactly when it is changed.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/purchaseInfo_galletec";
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
				// The table is built once and then reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// platform is Required here, as it is in the other GALLETEC purchase requests.
				_parameterKeys.Add("platform", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
