/*
 * Describes a shop pickup: its id, title, display window from start_at to end_at, the asset bundle
 * name for its artwork and a character line. ShowShopTop decides from the bundle name alone
 * whether it appears at the shop top.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data {
	[Serializable]
	public class ShopPickupData: AbstractEntity, IdentifiableEntity, TermEntity
	{
		
		public ShopPickupData() { }
		
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		private int _id;
		[JsonProperty("title")]
		public string title;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("start_at")]
		public virtual System.DateTime startAt {
			get { return _startAt; }
			set { _startAt = value; }
		}
		private System.DateTime _startAt;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("end_at")]
		public virtual System.DateTime endAt {
			get { return _endAt; }
			set { _endAt = value; }
		}
		private System.DateTime _endAt;
		[JsonProperty("assetbundle_name")]
		public string assetbundleName;
		[JsonProperty("character_serif")]
		public string characterSerif;
		
		#region methods
		
		public bool ShowShopTop()
		{
			// True only when assetbundleName is neither null nor an empty string; any other value,
			// even whitespace, gives true.
			return !string.IsNullOrEmpty(assetbundleName);
		}

		#endregion
	}
}
