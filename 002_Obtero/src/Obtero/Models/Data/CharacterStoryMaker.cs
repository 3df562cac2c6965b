/*
 * Collects a sequence of character lines into one StoryData, stamping each line with the speaker
 * settings held at the moment it is added. Calls run in order: construct or call NewStoryData,
 * optionally ChangeCharacter, call AddSerif repeatedly, then GetStoryData. Because this is a
 * struct, calling ChangeCharacter, AddSerif or NewStoryData on a copy changes only that copy's
 * fields.
 */
namespace Obtero.Models.Data
{
	using System.Collections.Generic;
	
	public struct CharacterStoryMaker
	{
		private int _characterId;
		private Const.CharacterType _characterType;
		private Const.CharacterStanding _characterStanding;
		private StoryData _storyData;
		
		public CharacterStoryMaker(int characterId, Const.CharacterType characterType, Const.CharacterStanding characterStanding = Const.CharacterStanding.Left)
		{
			_characterId = characterId;
			_characterType = characterType;
			_characterStanding = characterStanding;
			_storyData = new StoryData();
			_storyData.storySerifs = new List<StorySerifLargeData>();
		}
		
		/// <summary>
		/// Changing the speaker affects only lines added afterwards; entries already in the list
		/// keep the id, type and standing they were created with.
		/// </summary>
		public void ChangeCharacter(int characterId, Const.CharacterType characterType, Const.CharacterStanding characterStanding = Const.CharacterStanding.Left)
		{
			_characterId = characterId;
			_characterType = characterType;
			_characterStanding = characterStanding;
		}
		
		public void AddSerif(string serif, Const.CharacterExpression expression = Const.CharacterExpression.Normal)
		{
			// Expression is the only per-line choice here; the flag and the two trailing strings
			// are always false and string.Empty.
			_storyData.storySerifs.Add(
				new StorySerifLargeData(
					_characterType,
					_characterId,
					_characterStanding,
					expression,
					false,
					serif,
					string.Empty,
					string.Empty
				)
			);
		}
		
		public StoryData GetStoryData()
		{
			return _storyData;
		}
		
		/// <summary>
		/// Replaces the current StoryData with a fresh one and an empty line list, and keeps the
		/// current speaker settings.
		/// </summary>
		public void NewStoryData()
		{
			_storyData = new StoryData();
			_storyData.storySerifs = new List<StorySerifLargeData>();
		}
	}
}
