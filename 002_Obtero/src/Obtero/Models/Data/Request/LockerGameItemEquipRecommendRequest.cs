/*
 * Describes a POST request to "locker/game_item/equip/recommend" through AbstractRequest
 * overrides, carrying only a Required "session" key and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class LockerGameItemEquipRecommendRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public LockerGameItemEquipRecommendRequest()
		{
		}

		public override string path
		{
			get { return "locker/game_item/equip/recommend"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// Once built, the dictionary is kept in the field and returned unchanged on every
				// later read.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
