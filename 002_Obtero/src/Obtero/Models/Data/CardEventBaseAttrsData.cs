/*
 * Base for cards usable only during an event. It finds the current event id and passes it to an
 * overridable check that refuses by default.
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
	public class CardEventBaseAttrsData : CardAttrsBase {
		public  CardEventBaseAttrsData() {
		}

		public override bool CanUse() {
			var miniGameState = MiniGameHelper.GetMiniGameState ();
			if( miniGameState == null ){ //if mini game is end, check practice state later
				miniGameState = StateManager.Instance.GetState<PracticeState> ();
			}
			// With neither state available, or with no event id, the card cannot be used.
			if( miniGameState == null ){
				return false;
			}
			if (!miniGameState.eventId.HasValue) {
				return false;
			}
			return CanUse (miniGameState.eventId.Value);
		}

		public virtual bool CanUse(int eventId) {
			return false;
		}
			public virtual void Merge(Obtero.Models.Data.CardAttrsBase data) {
		}
	}
}
