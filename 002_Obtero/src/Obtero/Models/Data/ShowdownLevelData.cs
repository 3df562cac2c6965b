/*
 * Holds the settings of one level in a showdown event: opponent type, difficulty, team battle
 * scores, bonus points, life, the experience gained and needed, and a background number.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data {
	[Serializable]
	public class ShowdownLevelData: AbstractEntity
	{
		
		public ShowdownLevelData() { }
		
		[JsonProperty("event_id")]
		public int eventId;
		[JsonProperty("level")]
		public int level;
		[JsonProperty("type")]
		public ShowdownOpponentData.Type type;
		[JsonProperty("difficulty_type")]
		public int difficultyType;
		/// <summary>
		/// Stays null when team_battle_scores is absent from the JSON.
		/// </summary>
		[JsonProperty("team_battle_scores")]
		public List<int> teamBattleScores;
		[JsonProperty("bonus_point")]
		public int bonusPoint;
		[JsonProperty("life")]
		public int life;
		[JsonProperty("gain_experience_point")]
		public int gainExperiencePoint;
		[JsonProperty("need_experience_point")]
		public int needExperiencePoint;
		[JsonProperty("background")]
		public int background;
	}
}
