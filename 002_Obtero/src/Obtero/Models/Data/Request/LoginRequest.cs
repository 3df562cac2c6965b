/*
 * Describes the unsigned POST login call. Its parameter table is built lazily and reused, and it
 * names the challenge/response pair, a token, the OS type and the advertising fields. Unlike most
 * requests in this folder, it has no session key.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// ログイン
	/// </summary>
	public class LoginRequest : AbstractRequest
	{
		public LoginRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "login";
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
				// The keys are challenge, response, token and os_type, all Required.
				_parameterKeys.Add("challenge", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("response", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("token", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("os_type", AbstractRequest.Requirement.Required);
				// advertising_id is Optional, but the tracking flag on the next line is Required,
				// so the flag has to be sent even when no id is sent.
				_parameterKeys.Add("advertising_id", AbstractRequest.Requirement.Optional);
				_parameterKeys.Add("advertising_tracking_enabled", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
