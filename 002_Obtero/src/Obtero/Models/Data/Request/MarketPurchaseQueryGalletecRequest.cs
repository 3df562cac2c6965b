/*
 * Describes the unsigned POST call that asks for the final state of a GALLETEC charge. It requires
 * a session and the trade id of that charge.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GALLETEC 課金最終状態の取得を行う
	/// </summary>
	public class MarketPurchaseQueryGalletecRequest : AbstractRequest
	{
		public MarketPurchaseQueryGalletecRequest() : base()
		{
		}

		/// <summary>
		/// The path ("query_order_galletec") does not follow this class's name.
		/// </summary>
		public override string path
		{
			get
			{
				return "market/query_order_galletec";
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
				// The dictionary is built on the first read and returned as is afterwards.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// The charge is looked up by tradeID, the same key that
				// MarketPurchaseGalletecRequest sends.
				_parameterKeys.Add("tradeID", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
