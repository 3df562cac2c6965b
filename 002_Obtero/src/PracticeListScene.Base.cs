/*
 * Base for practice list area items: RefreshAssetBundleImages does nothing here and is overridden
 * by items with images to reload. AreaItemParam puts the data in val and tags it with an
 * AreaItemType, so an item knows how to read val.
 */
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using SmoothMoves;
using UnityEngine;

public class PracticeListAreaItemBase : ToggleListItem
{
	public virtual void RefreshAssetBundleImages()
	{
	}

	public class AreaItemParam : ToggleListItem.ToggleItemParam
	{
		public PracticeListAreaItemBase.AreaItemType areaItemType;

		public AreaItemParam(AreaStatusDataEntity areaStatus)
		{
			this.val = areaStatus;
			this.areaItemType = PracticeListAreaItemBase.AreaItemType.PracticeArea;
		}

		public AreaItemParam(TeamMultiRaidLargeData multiRaidData)
		{
			this.val = multiRaidData;
			this.areaItemType = PracticeListAreaItemBase.AreaItemType.TeamRaid;
		}

		/// <summary>
		/// The general constructor lets other item types pair any data object with their tag.
		/// </summary>
		public AreaItemParam(PracticeListAreaItemBase.AreaItemType areaItemType, object data)
		{
			this.areaItemType = areaItemType;
			this.val = data;
		}
	}

	public enum AreaItemType
	{
		PracticeArea,
		TeamRaid,
		TeamFishing,
		TeamShowdown,
		TeamCorps,
		Duel,
		Meteor,
		Dungeon
	}
}
