/*
 * Sets up a GET of the fixed tutorial/game_const.json resource with no parameter keys and no
 * signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class TutorialGameConstJsonRequest : AbstractRequest
	{
		public override string path
		{
			get
			{
				return "tutorial/game_const.json";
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
				// The empty dictionary is stored like any other, so it is not rebuilt on later
				// reads.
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
