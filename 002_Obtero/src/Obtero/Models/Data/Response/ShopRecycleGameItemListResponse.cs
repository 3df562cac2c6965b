/*
 * Holds a page of recyclable game item entries and implements WithPageEntity. The pager sits
 * behind a virtual property over a private field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopRecycleGameItemListResponse : AbstractEntity, WithPageEntity
    {
		[JsonProperty("recycle_game_items")]
        public List<RecycleGameItemDetailData> recycleGameItems;

		#region Transient
		private PagerData _pager;
		#endregion

		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager; }
			set { _pager = value; }
		}
    }
    
}
