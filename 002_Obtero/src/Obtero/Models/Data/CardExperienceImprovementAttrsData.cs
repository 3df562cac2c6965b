/*
 * Event card that is usable only when master data holds an experience-up card item for the current
 * event; CanUse checks that the lookup is not null.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CardExperienceImprovementAttrsData : CardEventBaseAttrsData {
		public CardExperienceImprovementAttrsData() {
		}

			public override bool CanUse(int eventId) {
			EventItemLargeData ei = Obtero.Common.MasterDataManager.GetEventItem (eventId, EventItemLargeData.Type.ExpUpCard);
			return ei != null;
		}

			public virtual void Merge(Obtero.Models.Data.CardEventBaseAttrsData data) {
		}
	}
}
