/*
 * Sets up a POST that records a tutorial check point. Instead of a session it requires challenge,
 * response, uuid and check_point, and it needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TutorialPassCheckPointRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "tutorial/pass_check_point";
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
				// All four keys are Required. The challenge, response and uuid trio also appears
				// in the transfer request, while the user variant of this call uses a session in
				// their place.
				this._parameterKeys.Add("challenge", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("response", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("uuid", AbstractRequest.Requirement.Required);
				this._parameterKeys.Add("check_point", AbstractRequest.Requirement.Required);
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
