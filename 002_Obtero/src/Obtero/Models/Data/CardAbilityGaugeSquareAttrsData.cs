/*
 * Card attributes tied to one ability type, whose CanUse reads the current practice state from the
 * practice service.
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
	public class CardAbilityGaugeSquareAttrsData : CardAttrsBase {
		[JsonProperty("ability_type")]
		public Obtero.Const.AbilityType abilityType;

		public  CardAbilityGaugeSquareAttrsData() {
		}

		/// <summary>
		/// Returns false when the player's position cannot practice this ability type. Otherwise it
		/// returns true as soon as it finds an ability-gauge square with a different ability type.
		/// It returns false when no such square exists, including when every gauge square matches
		/// this type.
		/// </summary>
		public override bool CanUse() {
			var practiceState = Obtero.Service.PracticeServiceGenerated.New ().GetState ();
			var trainingList = practiceState.player.positionData.abilityTypesForPractice;
			bool isCandidate = trainingList.Contains (this.abilityType);
			if (!isCandidate) {
				return false;
			}
			foreach (var square in practiceState.squareDataList) {
				if (square.type == SquareData.SquareType.AbilityGauge) {
					var abilityGaugeAttrs = square.GetTypedAttrs<AbilityGaugeSquareAttrsData> ();
					if (abilityGaugeAttrs.abilityType != this.abilityType) {
						return true;
					}
				}
			} 
			return false;
		}

			public virtual void Merge(Obtero.Models.Data.CardAttrsBase data) {
		}
	}
}
