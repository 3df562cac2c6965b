/*
 * Holds a story as an ordered list of lines and builds or adapts those lines. CreateStory makes a
 * one-speaker story from plain texts and takes the speaker's name from master data. GetStorySerifs
 * returns the lines for display, with the player's, companion's and npc's names and ids written
 * onto the results of Clone.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>
	/// A story: the lines a talk plays in order.
	/// </summary>
	[Serializable]
	public class StoryData : AbstractEntity
	{
		[JsonProperty("id")]
		public int id;

		[JsonProperty("story_serifs")]
		public List<StorySerifLargeData> storySerifs;

		public StoryData()
		{
		}

		public static StoryData CreateStory(string serif, int characterId, Const.CharacterType characterType = Const.CharacterType.Cutie, Const.CharacterStanding standing = Const.CharacterStanding.Left, Const.CharacterExpression expression = Const.CharacterExpression.Normal)
		{
			// Wraps the single text in an array so that both overloads build their lines the same
			// way.
			return CreateStory(new string[] { serif }, characterId, characterType, standing, expression);
		}

		/// <summary>One line per text, all spoken by the same character.</summary>
		public static StoryData CreateStory(string[] serifs, int characterId, Const.CharacterType characterType = Const.CharacterType.Cutie, Const.CharacterStanding standing = Const.CharacterStanding.Left, Const.CharacterExpression expression = Const.CharacterExpression.Normal)
		{
			var story = new StoryData();
			story.storySerifs = new List<StorySerifLargeData>();
			// The name is looked up once and shared by every line. The story's id is left at 0.
			string characterName = GetCharacterName(characterType, characterId);
			// An empty array gives a story with an empty line list. A null array throws as soon as
			// the loop starts.
			foreach (var serif in serifs) {
				story.storySerifs.Add(new StorySerifLargeData(characterType, characterId, standing, expression, false, serif, characterName, string.Empty));
			}
			return story;
		}

		private static string GetCharacterName(Const.CharacterType characterType, int characterId)
		{
			// Only the cutie and npc types have a name source. Any other type, or an id missing
			// from master data, gives an empty name.
			switch (characterType) {
			case Const.CharacterType.Cutie:
				var cutie = MasterDataManager.GetCutie(characterId);
				return cutie != null ? cutie.name : string.Empty;
			case Const.CharacterType.Npc:
				var npc = MasterDataManager.GetNpc(characterId);
				return npc != null ? npc.name : string.Empty;
			}
			return string.Empty;
		}

		/// <summary>
		/// Copies of the lines, with the player's lines named after the player and the
		/// companion's (another player's avatar) lines showing the companion.
		/// </summary>
		public List<StorySerifLargeData> GetStorySerifs(string playerName, PlayerMinimumData companionPlayer)
		{
			var list = new List<StorySerifLargeData>();
			// A story without lines returns an empty list, never null.
			if (storySerifs == null) {
				return list;
			}
			foreach (var source in storySerifs) {
				var serif = source.Clone();
				if (serif.characterType == Const.CharacterType.MyAvatar) {
					serif.characterName = playerName;
				} else if (serif.characterType == Const.CharacterType.Avatar && companionPlayer != null) {
					serif.characterName = companionPlayer.name;
					serif.actualCharacterId = companionPlayer.avatarId;
				}
				list.Add(serif);
			}
			return list;
		}

		/// <summary>The same, with the npc's lines named after the given npc.</summary>
		public List<StorySerifLargeData> GetStorySerifs(NpcData npc, string playerName)
		{
			// Passing no companion leaves avatar lines as stored. Npc lines then get the given
			// npc's name and id. When npc is null, only the player's lines have been renamed.
			var list = GetStorySerifs(playerName, (PlayerMinimumData)null);
			if (npc == null) {
				return list;
			}
			foreach (var serif in list) {
				if (serif.characterType == Const.CharacterType.Npc) {
					serif.characterName = npc.name;
					serif.actualCharacterId = npc.id;
				}
			}
			return list;
		}
	}
}
