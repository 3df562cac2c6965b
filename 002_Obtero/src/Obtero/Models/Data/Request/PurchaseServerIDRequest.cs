/*
 * Describes the unsigned GET call that fetches the billing server id. Its parameter table is
 * empty, so it needs no session or any other input.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 課金サーバ取得API
	/// </summary>
	public class PurchaseServerIDRequest : AbstractRequest
	{
		public PurchaseServerIDRequest() : base()
		{
		}

		/// <summary>
		/// The path has no market/ prefix.
		/// </summary>
		public override string path
		{
			get
			{
				return "billing_server_id";
			}
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.GET;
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
				if (_parameterKeys != null) return _parameterKeys;

				// The dictionary is left empty, so no parameter is Required or Optional for this
				// call.
				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();

				return _parameterKeys;
			}
		}
	}
}
