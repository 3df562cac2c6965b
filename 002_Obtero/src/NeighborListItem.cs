/*
 * Fills one neighbor row from a UserNeighborLargeData item: the background and portrait sprites,
 * the comment text, the name, the rank number, and a progress bar toward the next rank whose size
 * comes from master data. At max rank the bar is full and greyed, and a max marker is shown. A
 * neighbor that is unread, still at rank 1 and at zero experience is masked with a placeholder
 * icon and a "？？？" name.
 */
using UnityEngine;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;

public class NeighborListItem : ListItemBase
{
	private const string UNPUBLISHED_ICON = "neighbor_note_icon_000";

	[SerializeField]
	private UISprite _portrateBackground;
	[SerializeField]
	private UISprite _portrate;
	[SerializeField]
	private ShirinkWidthLabel _portrateComment;
	[SerializeField]
	private UILabel _neighborName;
	[SerializeField]
	private NumberImage _dependabillityLevel;
	[SerializeField]
	private UISlider _dependabillityProgress;
	[SerializeField]
	private GameObject _maxLevel;
	
	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// The 'as' cast yields null for any other value type, and the row then keeps only what the
		// base setup did.
		UserNeighborLargeData neighborData = listItemParam.val as UserNeighborLargeData;
		if (neighborData != null)
		{
			_portrateBackground.spriteName = neighborData.neighbor.GetBackgroundSpriteName();
			
			AssetInfo assetInfo = AssetInfo.GetNeighborNoteIcon(neighborData.neighborId);
			_portrate.Show(assetInfo.AssetBundleName, assetInfo.AssetName, neighborData.neighbor.GetPortrateSpriteName());
			
			_portrateComment.text = neighborData.neighbor.explanation;
			_neighborName.text = neighborData.neighbor.name;

			_dependabillityLevel.SetNumber(neighborData.rank);

			int growthType = neighborData.neighbor.growthType;
			// The rank is compared against the max rank for this neighbor's growth type, so two
			// neighbors at the same rank can fall into different branches.
			if (neighborData.rank < MasterDataManager.GetNeighborMaxRank(growthType))
			{
				// This is the experience border for the next rank under this growth type. For
				// example, 30 experience against a border of 120 gives a bar value of 0.25.
				int boarder = MasterDataManager.GetNeighborRankBoarder(neighborData.rank + 1, growthType);
				
				_dependabillityProgress.value = (float)neighborData.experiencePoint / (float)boarder;
				
				_maxLevel.SetActive(false);
			}
			else
			{
				// MAXの場合
				_dependabillityProgress.value = 1.0f;
				_maxLevel.SetActive(true);
				
				_dependabillityProgress.foregroundWidget.color = Color.gray;
				_dependabillityProgress.backgroundWidget.color = Color.gray;
			}
			
			// 未読 かつ LV1 かつ 経験値 0
			if (false == neighborData.HasRead() && neighborData.rank == 1 && neighborData.experiencePoint == 0)
			{
				// 相棒未発見
				_portrate.Show(assetInfo.AssetBundleName, assetInfo.AssetName, UNPUBLISHED_ICON);
				_neighborName.text = "？？？";
			}
		}

	}
}
