/*
 * Describes the check_ngword backend call as a GET request that takes a text value and no session,
 * through overrides of AbstractRequest's path, method, keys and signature flag.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CheckNgwordRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CheckNgwordRequest ()
		{
		}

		public override string path { 
			get {
				return "check_ngword";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter fills _parameterKeys lazily, with text as the only Required key, and returns
		/// the same dictionary on each later read.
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
