/*
 * Declares a GET of a tutorial game JSON file whose path holds the placeholder :position_type.
 * That same name is its one Required key, and there is no session key.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TutorialGameAltJsonRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				// The text after the colon matches the parameter key below, for example
				// position_type in game_alt_:position_type.json.
				return "tutorial/game_alt_:position_type.json";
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
				this._parameterKeys.Add("position_type", AbstractRequest.Requirement.Required);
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
