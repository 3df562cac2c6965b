/*
 * Describes a GET call that fetches gold item information. It is unsigned and has the same two
 * parameters as the coin information request.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// ゴールドアイテム情報の取得
	/// </summary>
	public class MarketGoldInformationRequest : AbstractRequest
	{
		public MarketGoldInformationRequest() : base()
		{
		}

		/// <summary>
		/// Like the coin path, this path has no market/ prefix.
		/// </summary>
		public override string path
		{
			get
			{
				return "gold_information";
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
				// The table is built once per instance and reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// Both keys are Required.
				_parameterKeys.Add("is_verbose", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
