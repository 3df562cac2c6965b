/*
 * Collection-item square attributes that also name a character by its type and id.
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
	public class CharacterCollectionItemSquareAttrsData : CollectionItemSquareAttrsData {
		[JsonProperty("character_type")]
		public Obtero.Const.CharacterType characterType;
		[JsonProperty("character_id")]
		public int characterId;

		public  CharacterCollectionItemSquareAttrsData() {
		}

		/// <summary>
		/// Copies stories, itemId and amount; characterType and characterId keep their current
		/// values.
		/// </summary>
		public virtual void Merge(Obtero.Models.Data.CollectionItemSquareAttrsData data) {
			this.stories = data.stories;
			this.itemId = data.itemId;
			this.amount = data.amount;
		}
	}
}
