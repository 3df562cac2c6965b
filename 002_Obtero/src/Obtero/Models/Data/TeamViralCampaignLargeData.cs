/*
 * The JSON model of a team's viral campaign: its id, team, campaign id, code, and a disabled flag
 * that is read through BoolConverter.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamViralCampaignLargeData : AbstractEntity, IdentifiableEntity
	{

		/// <summary>
		/// The int id backing field, exposed through a virtual property so the class satisfies
		/// IdentifiableEntity.
		/// </summary>
		private int _id;
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// チームID
		/// </summary>
		[JsonProperty("team_id")]
		public int teamId;

		/// <summary>
		/// バイラルキャンペーンID
		/// </summary>
		[JsonProperty("viral_campaign_id")]
		public int viralCampaignId;

		/// <summary>
		/// コード
		/// </summary>
		[JsonProperty("code")]
		public string code;

		/// <summary>
		/// 無効かどうか
		/// </summary>
		[JsonProperty("is_disable")]
		[JsonConverter(typeof(Models.Data.Response.BoolConverter))]
		public bool isDisable;

	}
}
