/*
 * Builds a news list item from a minimum or large news record. It resolves the speaker's name from
 * master data and the read flag from the user's shared NewsData. Marking the item read writes back
 * to that read set.
 */
using Obtero.Common;

namespace Obtero.Models.Data
{
	public class NewsItemData : SubjectItemDataBase
	{
		public NewsItemData (NewsMinimumData data)
		{
			this.SetData (data);
		}

		public NewsItemData (NewsLargeData data)
		{
			this.SetData (data);
		}

		void SetData (NewsLargeData data)
		{
			// Runs the shared setup first, then adds the body text that only large records carry.
			this.SetData ((NewsMinimumData)data);

			this.text = data.body;
		}

		void SetData (NewsMinimumData data)
		{
			int characterId = data.characterId;
			Const.CharacterType characterType = data.characterType;
			string characterName = string.Empty;
			// Character types other than Npc and Cutie leave the name empty.
			switch (characterType) {
			case Const.CharacterType.Npc:
				NpcData npcData = MasterDataManager.GetNpc (characterId);
				characterName = npcData.name;
				break;
			case Const.CharacterType.Cutie:
				CutieData cutieData = MasterDataManager.GetCutie (characterId);
				characterName = cutieData.name;
				break;
			}

			// No view type (None) means the character type decides it.
			ViewType viewType = data.viewType == ViewType.None ? GetViewTypeByCharacterType (characterType) : data.viewType;

			this.Init (data.id, MyUserData.Instance.newsData.HasRead (data.id), data.displayedAt, characterType, characterId, characterName, data.title, viewType, data.imageName, data.label);
		}

		public override void SetAlreadyRead ()
		{
			// Records the read mark in NewsData before the base class updates the item's own
			// state.
			MyUserData.Instance.newsData.ReadNews (this.seqId);
			base.SetAlreadyRead ();
		}
	}
}
