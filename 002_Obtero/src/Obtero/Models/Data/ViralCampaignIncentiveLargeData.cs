/*
 * Describes one reward of a viral campaign: who receives it, by TargetType, and which product,
 * number, amount and parameters it grants through ProductEntity.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]
	public class ViralCampaignIncentiveLargeData : AbstractEntity, IdentifiableEntity, ProductEntity
	{
		public enum TargetType
		{
			None,
			Founder,
			TeamMember,
		}
		
		[JsonProperty("id")]
		public virtual int id { get; set; }
		[JsonProperty("type")]
		public TargetType type;
		/// <summary>
		/// Links the incentive to ViralCampaignLargeData.id, and GetIncentives there filters on
		/// this field.
		/// </summary>
		[JsonProperty("viral_campaign_id")]
		public int viralCampaignId;
		[JsonProperty("product_type")]
		public virtual Const.ProductType productType { get; set; }
		[JsonProperty("product_number")]
		public virtual int productNumber { get; set; }
		[JsonProperty("amount")]
		public virtual int amount { get; set; }
		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters { get; set; }
	}
}
