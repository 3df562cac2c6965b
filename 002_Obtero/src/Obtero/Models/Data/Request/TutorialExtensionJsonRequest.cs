/*
 * Sets up a GET of tutorial/extension.json that declares no parameter keys and no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TutorialExtensionJsonRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "tutorial/extension.json";
			}
		}
		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.GET;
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
				// The stored table is empty, not null, so later reads take the cached branch and
				// callers get a dictionary with zero entries.
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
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
