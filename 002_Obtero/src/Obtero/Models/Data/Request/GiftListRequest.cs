/*
 * Describes a GET request to "gift/list" through AbstractRequest overrides. The keys session, page
 * and rows are Required, exclusion_categories and sort_order are Optional, and no signature is
 * required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class GiftListRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public GiftListRequest()
		{
		}

		public override string path
		{
			get { return "gift/list"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The key table is created once per instance, on first access; each later access
				// returns that same cached dictionary.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("page", Requirement.Required);
				_parameterKeys.Add("rows", Requirement.Required);
				_parameterKeys.Add("exclusion_categories", Requirement.Optional);
				_parameterKeys.Add("sort_order", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
