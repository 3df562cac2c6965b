/*
 * Describes the avatar/list backend call as a GET request by overriding AbstractRequest's path,
 * method, parameter-key and signature members.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class AvatarListRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public AvatarListRequest ()
		{
		}

		public override string path { 
			get {
				return "avatar/list";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// Built on the first read and then cached in _parameterKeys, so every later read on this
		/// instance returns the same dictionary object; the only key, session, is marked Required.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"session",
						AbstractRequest.Requirement.Required
					}
				};
				return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get {
				return false;
			}
		}


	}
}
