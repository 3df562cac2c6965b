/*
 * Describes a POST request to "locker/game_item/equip" through AbstractRequest overrides. The
 * session key is Required, and priority, bat_id, glove_id and spike_id are Optional; no signature
 * is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class LockerGameItemEquipRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public LockerGameItemEquipRequest()
		{
		}

		public override string path
		{
			get { return "locker/game_item/equip"; }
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
				// All four keys after session are Optional, so the table requires none of them on
				// its own.
				_parameterKeys.Add("priority", Requirement.Optional);
				_parameterKeys.Add("bat_id", Requirement.Optional);
				_parameterKeys.Add("glove_id", Requirement.Optional);
				_parameterKeys.Add("spike_id", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
