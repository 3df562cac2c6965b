/*
 * Base square attributes for character squares. It holds the event id, character type and id, mini
 * game type and background read from JSON, on top of the shared stories.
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
	public class CharacterSquareAttrsBase : SquareAttrsBase {
		[JsonProperty("event_id")]
		public int eventId;
		[JsonProperty("character_type")]
		public Obtero.Const.CharacterType characterType;
		[JsonProperty("character_id")]
		public int characterId;
		[JsonProperty("minigame_type")]
		public Obtero.Const.MinigameType minigameType;
		[JsonProperty("background")]
		public int background;

		public  CharacterSquareAttrsBase() {
		}

		/// <summary>
		/// Only stories is copied; the character fields are left unchanged.
		/// </summary>
		public virtual void Merge(Obtero.Models.Data.SquareAttrsBase data) {
			this.stories = data.stories;
		}
	}
}
