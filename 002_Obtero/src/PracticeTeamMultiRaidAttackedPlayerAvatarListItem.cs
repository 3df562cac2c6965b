/*
 * Shows one attacked player in a team multi-raid list as an animated avatar with a name label.
 * Param wraps the player data and a selection callback, and SetUp builds the avatar from it.
 */
using Obtero.Models.Data;
using UnityEngine;

public class PracticeTeamMultiRaidAttackedPlayerAvatarListItem : PlayerAvatarListItemBase
{
	public class Param : ListItemParam
	{
		public Param(TeamMultiRaidAttackedPlayerData attackedPlayer, System.Action<object> onSelect) : base(attackedPlayer, onSelect)
		{
		}
	}

	[SerializeField]
	private UILabel _nameLabel;

	public PracticeTeamMultiRaidAttackedPlayerAvatarListItem()
		: base()
	{
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		PracticeTeamMultiRaidAttackedPlayerAvatarListItem.Param param = listItemParam as PracticeTeamMultiRaidAttackedPlayerAvatarListItem.Param;
		// A parameter of another type, or one whose value is not player data, only logs an error
		// and leaves the avatar and name unchanged.
		if (param == null)
		{
			UnityEngine.Debug.LogError("表單道具的資料不正確。");
		}
		else
		{
			TeamMultiRaidAttackedPlayerData teamMultiRaidAttackedPlayerData = param.val as TeamMultiRaidAttackedPlayerData;
			if (teamMultiRaidAttackedPlayerData == null)
			{
				UnityEngine.Debug.LogError("玩家的資料不正確。");
			}
			else
			{
				// Builds avatar animation data in the Normal costume from this player, then shows
				// it.
				_avatarAnimationData = PlayerAvatarAnimationData.Create<TeamMultiRaidAttackedPlayerData>(teamMultiRaidAttackedPlayerData, PlayerAvatarAnimationData.CostumeType.Normal);
				ShowAvatar();
				_nameLabel.text = teamMultiRaidAttackedPlayerData.name;
			}
		}
	}
}
