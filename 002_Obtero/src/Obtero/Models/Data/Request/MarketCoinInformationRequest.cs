/*
 * Describes a GET call that fetches coin item information. It is unsigned and requires a session
 * and a verbosity flag.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// コインアイテム情報の取得
	/// </summary>
	public class MarketCoinInformationRequest : AbstractRequest
	{
		public MarketCoinInformationRequest() : base()
		{
		}

		/// <summary>
		/// This path has no market/ prefix, unlike most other Market request paths.
		/// </summary>
		public override string path
		{
			get
			{
				return "coin_information";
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
				// The table is built on the first read and reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// is_verbose is Required, so the flag has to be sent even when it is false.
				_parameterKeys.Add("is_verbose", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
