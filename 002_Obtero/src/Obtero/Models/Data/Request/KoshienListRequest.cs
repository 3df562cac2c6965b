/*
 * Describes a GET request to "koshien/list" through AbstractRequest overrides, with an Optional
 * page, a Required league_id, no session key and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class KoshienListRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public KoshienListRequest()
		{
		}

		public override string path
		{
			get { return "koshien/list"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The table is cached after first use: each later read returns the dictionary
				// built below instead of a new one.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("page", Requirement.Optional);
				_parameterKeys.Add("league_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
