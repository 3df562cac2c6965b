/*
 * Describes a POST request to "locker/avatar_item/equip" through AbstractRequest overrides. The
 * session key is Required, while face_id, cap_id, belt_id, uniform_id and emblem_id are all
 * Optional; no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class LockerAvatarItemEquipRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public LockerAvatarItemEquipRequest()
		{
		}

		public override string path
		{
			get { return "locker/avatar_item/equip"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				// Each of the five item keys below is Optional, so the table itself demands none
				// of them in particular.
				_parameterKeys.Add("face_id", Requirement.Optional);
				_parameterKeys.Add("cap_id", Requirement.Optional);
				_parameterKeys.Add("belt_id", Requirement.Optional);
				_parameterKeys.Add("uniform_id", Requirement.Optional);
				_parameterKeys.Add("emblem_id", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
