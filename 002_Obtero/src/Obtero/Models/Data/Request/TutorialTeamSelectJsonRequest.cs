/*
 * Declares a GET of a tutorial team select JSON file whose path holds :avatar_id. avatar_id is its
 * only Required key, and no session is declared.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TutorialTeamSelectJsonRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "tutorial/team_select_:avatar_id.json";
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
					// Returns the table built on the first read. The first-time tutorial JSON
					// request uses the same single key.
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				this._parameterKeys.Add("avatar_id", AbstractRequest.Requirement.Required);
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
