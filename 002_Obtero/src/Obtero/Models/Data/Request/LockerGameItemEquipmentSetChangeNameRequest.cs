/*
 * Describes a POST request to "locker/game_item/equipment_set/change_name" through AbstractRequest
 * overrides. It requires session, set_number and name, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class LockerGameItemEquipmentSetChangeNameRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public LockerGameItemEquipmentSetChangeNameRequest()
		{
		}

		public override string path
		{
			get { return "locker/game_item/equipment_set/change_name"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The cached table is reused on later reads; only the first read adds the three
				// keys below.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("set_number", Requirement.Required);
				_parameterKeys.Add("name", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
