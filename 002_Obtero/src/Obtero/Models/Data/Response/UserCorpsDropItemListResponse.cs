/*
 * Holds one page of corps drop items and implements WithPageEntity through a virtual pager
 * property bound to the "pager" key.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class UserCorpsDropItemListResponse : AbstractEntity, WithPageEntity
	{
		#region UserCorpsDropItemListResponse_1

		[JsonProperty("user_corps_drop_items")]
		
		public List<UserCorpsDropItemData> userCorpsDropItems = default(List<UserCorpsDropItemData>);
		#endregion

		#region UserCorpsDropItemListResponse_2

		/// <summary>
		/// Backing field for the pager property; JSON reads and writes go through the property.
		/// </summary>
		private PagerData _pager = default(PagerData);
		
		[JsonProperty("pager")]
		
		public virtual PagerData pager
		{
			get
			{
				return this._pager;
			}
			set
			{
				this._pager = value;
			}
		}
		#endregion
	}
}
