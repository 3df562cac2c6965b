/*
 * Describes an unsigned POST to "report_error". Its seven keys are all optional, and there is no
 * "session" key, so every field of the report can be left out.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ReportErrorRequest : AbstractRequest
	{
		public ReportErrorRequest () : base()
		{
		}

		public override string path {
			get { return "report_error"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Built once and cached. Each of the seven entries is marked Optional, so this table marks
        // no key as Required.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("uri", Requirement.Optional);
			  this._parameterKeys.Add ("code", Requirement.Optional);
			  this._parameterKeys.Add ("detail", Requirement.Optional);
			  this._parameterKeys.Add ("request", Requirement.Optional);
			  this._parameterKeys.Add ("response", Requirement.Optional);
			  this._parameterKeys.Add ("user_id", Requirement.Optional);
			  this._parameterKeys.Add ("app_version", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
