/*
 * Represents one trophy record of a player, joining the JSON fields (IDs, timestamps and a
 * free-form parameters value) with views computed from trophy master data. trophyMasterData looks
 * the trophy up through MasterDataManager on each access, and name and parameterType read straight
 * through that result. GetTypedParameter turns the untyped parameters value into a concrete
 * PlayerTrophyParametersBase subclass by taking its string form and deserializing that as the
 * requested type.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// プレイヤートロフィー情報
	/// </summary>
	[Serializable]
	public partial class PlayerTrophyLargeData : AbstractEntity
			, IdentifiableLongEntity
			, DateModifiedAuditEntity
	{
		private long _id;
		/// <summary>
		/// The creation and update times are parsed by the custom DateTimeConverter named on their
		/// properties.
		/// </summary>
		private DateTime _createdAt;
		private DateTime _updatedAt;

		/// <summary>
		/// プレイヤーID
		/// </summary>
		[JsonProperty("player_id")]
		public long playerId;

		/// <summary>
		/// トロフィーマスタID
		/// </summary>
		[JsonProperty("trophy_id")]
		public long trophyId;

		/// <summary>
		/// 値
		/// </summary>
		[JsonProperty("parameters")]
		public System.Object parameters;

		/// <summary>
		/// id
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// 作成日時
		/// </summary>
		[JsonProperty("created_at")]
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime createdAt
		{
			get { return _createdAt; }
			set { _createdAt = value; }
		}

		/// <summary>
		/// 更新日時
		/// </summary>
		[JsonProperty("updated_at")]
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime updatedAt
		{
			get { return _updatedAt; }
			set { _updatedAt = value; }
		}
		/// <summary>
		/// トロフィーマスタデータ
		/// </summary>
		public TrophyData trophyMasterData { get { return MasterDataManager.GetTrophyData(trophyId); } }
		/// <summary>
		/// 名前
		/// </summary>
		public string name { get { return trophyMasterData.name; } }
		/// <summary>
		/// パラメータータイプ
		/// </summary>
		public TrophyData.ParameterType parameterType { get { return trophyMasterData.parameterType; } }
		/// <summary>
		/// 型付きのパラメータを取得
		/// </summary>
		public T GetTypedParameter<T>() where T : PlayerTrophyParametersBase, new()
		{
			// A missing parameters value yields a fresh default-constructed T, which the new()
			// constraint allows, so this path never returns null.
			if (parameters == null) return new T();

			// parameters is typed as object, so when Newtonsoft fills it from a JSON object it
			// holds a parsed token whose ToString gives JSON text. DeserializeObject then maps
			// that text onto T.
			return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(parameters.ToString());
		}
	}
}
