/*
 * Describes a GET request to "help/section_body" through AbstractRequest overrides. Its only key
 * is a Required help_section_data_id, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class HelpSectionBodyRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public HelpSectionBodyRequest()
		{
		}

		public override string path
		{
			get { return "help/section_body"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				// No "session" key is declared, so once built the table holds this single entry.
				_parameterKeys.Add("help_section_data_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
