/*
 * Holds a page of recyclable item entries and implements WithPageEntity. The pager is a virtual
 * property over a private backing field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopRecycleItemListResponse : AbstractEntity, WithPageEntity
    {
		[JsonProperty("recycle_items")]
        public List<RecycleItemDetailData> recycleItems;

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
