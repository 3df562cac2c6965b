/*
 * Team band card attributes, usable only while MyUserData.Instance.team is set; this is checked on
 * every CanUse call.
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
	public class CardTeamBandAttrsData : CardAttrsBase {
		public CardTeamBandAttrsData() {
		}

		public override bool CanUse() {
			return MyUserData.Instance.team != null;
		}

			public virtual void Merge(Obtero.Models.Data.CardAttrsBase data) {
		}
	}
}
