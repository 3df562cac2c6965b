/*
 * Describes the player/check_name backend call as a GET request whose only parameter is text, with
 * no session listed; the members are overrides of AbstractRequest.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CheckNameRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CheckNameRequest ()
		{
		}

		public override string path { 
			get {
				return "player/check_name";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter caches the table in _parameterKeys on first use. It lists one Required key,
		/// text, which is the same key the check_ngword request uses.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"text",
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
