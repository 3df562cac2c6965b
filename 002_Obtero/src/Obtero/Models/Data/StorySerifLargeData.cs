using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>
	/// One line of a story: who speaks, where they stand, their face, the text and the voice.
	/// </summary>
	[Serializable]
	public class StorySerifLargeData : AbstractEntity
	{
		[JsonProperty("id")]
		public int id;

		[JsonProperty("story_id")]
		public int storyId;

		[JsonProperty("character_type")]
		public Const.CharacterType characterType;

		[JsonProperty("character_id")]
		public int characterId;

		[JsonProperty("standing")]
		public Const.CharacterStanding standing;

		[JsonProperty("expression")]
		public Const.CharacterExpression expression;

		[JsonProperty("cheek")]
		[JsonConverter(typeof(BoolConverter))]
		public bool cheek;

		[JsonProperty("serif")]
		public string serif;

		[JsonProperty("character_name")]
		public string characterName;

		[JsonProperty("voice")]
		public string voice;

		/// <summary>
		/// The picture shown for the speaker. It is characterId unless a player's avatar stands in
		/// (set when the story's lines are built for a player).
		/// </summary>
		[JsonIgnore]
		public int actualCharacterId;

		public StorySerifLargeData()
		{
		}

		public StorySerifLargeData(Const.CharacterType characterType, int characterId, Const.CharacterStanding standing, Const.CharacterExpression expression, bool cheek, string serif, string characterName, string voice)
		{
			this.characterType = characterType;
			this.characterId = characterId;
			this.actualCharacterId = characterId;
			this.standing = standing;
			this.expression = expression;
			this.cheek = cheek;
			this.serif = serif;
			this.characterName = characterName;
			this.voice = voice;
		}

		[System.Runtime.Serialization.OnDeserialized]
		private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			actualCharacterId = characterId;
		}

		public bool HasVoice()
		{
			return GetVoiceNumber() > 0;
		}

		/// <summary>The voice clip number, 0 when the line has none.</summary>
		public int GetVoiceNumber()
		{
			int number;
			if (string.IsNullOrEmpty(voice) || !int.TryParse(voice, out number)) {
				return 0;
			}
			return number;
		}

		public StorySerifLargeData Clone()
		{
			return (StorySerifLargeData)MemberwiseClone();
		}
	}
}
