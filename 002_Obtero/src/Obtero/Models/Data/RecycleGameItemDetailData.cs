/*
 * Detail record for recycling a game item. JSON supplies the nested recycle entry and a master ID,
 * and the overridden base properties take the ID and coin count from that entry and the master
 * item from MasterDataManager.
 */
using System;
using Newtonsoft.Json;

using Obtero.Common;

namespace Obtero.Models.Data {

	[Serializable]
	public class RecycleGameItemDetailData :
		RecycleItemDetailBase
	{

		[JsonProperty("recycle_game_item")]
		public RecycleGameItemLargeData recycleGameItem;

		[JsonProperty("game_item_id")]
		public int gameItemId;

		public RecycleGameItemDetailData() {}

		/// <summary>
		/// Copies only user and friendship; recycleGameItem and gameItemId keep their current
		/// values.
		/// </summary>
		public virtual void Merge(RecycleItemDetailBase data) {
			user = data.user;
			friendship = data.friendship;
		}

		[JsonIgnore]
		public override long recycleItemId
		{
			get
			{
				return recycleGameItem.id;
			}
		}

		[JsonIgnore]
		public override ItemBase itemMasterData { 
			get {
				return gameItem;
			}
		}

		[JsonIgnore]
		public override int recycleCoin
		{
			get
			{
				return recycleGameItem.recycleCoin;
			}
		}

		[JsonIgnore]
		public GameItemData gameItem
		{
			get
			{
				return MasterDataManager.GetGameItem(gameItemId);
			}
		}

	}


}
