/*
 * Card attributes whose CanUse is true only when the current practice board has at least one
 * coin-get square.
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
	public class CardMultiCoinGetSquareAttrsData : CardAttrsBase {
		public  CardMultiCoinGetSquareAttrsData() {
		}

		public override bool CanUse() {
			var practiceState = Obtero.Service.PracticeServiceGenerated.New ().GetState ();
			// Returns on the first coin-get square found; an empty square list gives false.
			foreach (var squareData in practiceState.squareDataList) {
				if (squareData.type == SquareData.SquareType.CoinGet) {
					return true;
				}
			}
			return false;
		}

			public virtual void Merge(Obtero.Models.Data.CardAttrsBase data) {
		}
	}
}
