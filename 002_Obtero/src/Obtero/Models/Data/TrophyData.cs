using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Trophy master record looked up by id. parameterType is deserialized as an enum that defines
	/// only Game = 1.
	/// </summary>
	[Serializable]
	public class TrophyData : AbstractEntity, IdentifiableLongEntity
	{
		/// <summary>
		/// Only Game is defined; any other number from the server becomes an unnamed ParameterType.
		/// </summary>
		public enum ParameterType
		{
			Game = 1
		}

		private long _id;
		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// カテゴリ
		/// </summary>
		[JsonProperty("category")]
		public int category;
		
		/// <summary>
		/// 種類
		/// </summary>
		[JsonProperty("type")]
		public int type;
		
		/// <summary>
		/// パラメータ種類
		/// </summary>
		[JsonProperty("parameter_type")]
		public ParameterType parameterType;
		
		/// <summary>
		/// 名前
		/// </summary>
		[JsonProperty("name")]
		public string name;
		
		/// <summary>
		/// 説明文
		/// </summary>
		[JsonProperty("explanation")]
		public string explanation;
		
		/// <summary>
		/// アイテムID
		/// </summary>
		[JsonProperty("item_id")]
		public int? itemId;
	}
}
