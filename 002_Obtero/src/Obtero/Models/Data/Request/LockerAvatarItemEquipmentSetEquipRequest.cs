/*
 * Describes a POST request to "locker/avatar_item/equipment_set/equip" through AbstractRequest
 * overrides, with Required session and set_number keys and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class LockerAvatarItemEquipmentSetEquipRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public LockerAvatarItemEquipmentSetEquipRequest()
		{
		}

		public override string path
		{
			get { return "locker/avatar_item/equipment_set/equip"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The table is built on the first read and then cached;
				// LockerGameItemEquipmentSetEquipRequest declares the same two keys.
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
