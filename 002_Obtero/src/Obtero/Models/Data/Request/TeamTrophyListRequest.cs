/*
 * Sets up a GET that lists team trophies under team_trophy/list, a path outside the team/ prefix.
 * session and team_id are Required, and page is Optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TeamTrophyListRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "team_trophy/list";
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
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// page is the only Optional key, so a request with session and team_id alone is
				// complete.
				this._parameterKeys.Add("page", AbstractRequest.Requirement.Optional);
				this._parameterKeys.Add("team_id", AbstractRequest.Requirement.Required);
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
