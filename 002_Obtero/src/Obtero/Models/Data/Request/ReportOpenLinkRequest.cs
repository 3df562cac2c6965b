/*
 * Describes an unsigned POST to "report_open_link" that requires "session", "type" and "value".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ReportOpenLinkRequest : AbstractRequest
	{
		public ReportOpenLinkRequest () : base()
		{
		}

		public override string path {
			get { return "report_open_link"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // The first read fills and stores the dictionary; each later read returns that stored
        // instance.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("type", Requirement.Required);
			  this._parameterKeys.Add ("value", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
