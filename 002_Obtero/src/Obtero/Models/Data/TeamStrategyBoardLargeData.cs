/*
 * The JSON model of a team strategy-board post: its id, owning team, title, body and two
 * timestamps. Unlike several sibling models, the dates here are plain fields rather than virtual
 * properties, and both use the custom DateTimeConverter.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamStrategyBoardLargeData : AbstractEntity, IdentifiableEntity
	{

		/// <summary>
		/// The int id backing field. It satisfies IdentifiableEntity, not the long-id variant.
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
		/// 表題
		/// </summary>
		[JsonProperty("title")]
		public string title;

		/// <summary>
		/// 掲示文
		/// </summary>
		[JsonProperty("body")]
		public string body;

		/// <summary>
		/// 作成日
		/// </summary>
		[JsonProperty("created_at")]
		[JsonConverter( typeof( Models.Data.Response.DateTimeConverter ) )]
		public DateTime createdAt;

		/// <summary>
		/// 更新日
		/// </summary>
		[JsonProperty("updated_at")]
		[JsonConverter( typeof( Models.Data.Response.DateTimeConverter ) )]
		public DateTime updatedAt;

	}
}
