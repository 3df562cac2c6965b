/*
 * Describes a POST request to "locker/game_item/equipment_set/equip" through AbstractRequest
 * overrides, with Required session and set_number keys and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class LockerGameItemEquipmentSetEquipRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public LockerGameItemEquipmentSetEquipRequest()
		{
		}

		public override string path
		{
			get { return "locker/game_item/equipment_set/equip"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// On the first read the table is created and stored; every later read returns that
				// same dictionary.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("set_number", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
