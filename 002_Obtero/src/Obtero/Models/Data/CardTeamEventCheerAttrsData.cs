/*
 * Event card that is usable only when master data holds an event-cheer item for the event id
 * supplied by CardEventBaseAttrsData.CanUse.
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
	public class CardTeamEventCheerAttrsData : CardEventBaseAttrsData {
		public CardTeamEventCheerAttrsData() {
		}

			public override bool CanUse(int eventId) {
			EventItemLargeData ei = Obtero.Common.MasterDataManager.GetEventItem (eventId, EventItemLargeData.Type.EventCheer);
			return ei != null;
		}

			public virtual void Merge(Obtero.Models.Data.CardEventBaseAttrsData data) {
		}
	}
}
