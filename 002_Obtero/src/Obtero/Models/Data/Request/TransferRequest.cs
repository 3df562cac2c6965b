/*
 * Defines a POST to the top-level transfer path. It carries no session key and instead requires
 * challenge, response, user_code, uuid and password, and it asks for no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TransferRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "transfer";
			}
		}
		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
		{
			get
			{
				if (this._parameterKeys != null)
				{
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				// All five keys are Required and none is Optional, so the request is incomplete if
				// any one of them is absent.
				this._parameterKeys.Add("challenge", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("response", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("user_code", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("uuid", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("password", AbstractRequest.Requirement.Required);
				return this._parameterKeys;
			}
		}
		public override bool isSignatureRequired
		{
			get
			{
				return false;
			}
		}
	}
}
