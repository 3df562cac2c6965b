/*
 * Result of a multi coin-get card; Merge copies only the squares list reference.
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
	public class CardMultiCoinGetSquareResultData : CardResultBase {
		public CardMultiCoinGetSquareResultData() {
		}

		public virtual void Merge(Obtero.Models.Data.CardResultBase data) {
			this.squares = data.squares;
		}
	}
}
