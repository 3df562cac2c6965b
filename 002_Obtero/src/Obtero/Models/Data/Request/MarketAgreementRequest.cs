/*
 * Describes the unsigned POST call for the age check that comes before direct payment. It sends a
 * session and an adult flag, both Required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 年齢確認ダイレクト決済利用確認API
	/// </summary>
	public class MarketAgreementRequest : AbstractRequest
	{
		public MarketAgreementRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "market/agreement";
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
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
		{
			get
			{
				// The table is built on the first read and reused after that.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// is_adult is Required, so the call cannot be made without an answer to the age
				// check.
				_parameterKeys.Add("is_adult", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
