/*
 * Serializable recovery-effect record whose Merge copies only stamina and physical from any base
 * instance.
 */
using System;

namespace Obtero.Models.Data {

	[Serializable]
	public class RecoveryItemEffectData :
		RecoveryEffectBaseData
	{

		public RecoveryItemEffectData() {}

		public virtual void Merge(RecoveryEffectBaseData data) {
			stamina = data.stamina;
			physical = data.physical;
		}

	}


}
