/*
 * A trophy a team has earned, with its trophy id and raw parameters. Name, explanation and
 * parameter type are looked up from master data on every access, and GetTypedParameter turns the
 * raw parameters into a typed object.
 */
using Obtero.Common;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamTrophyLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{

		public enum TrophyType
		{
			KoshienVictory = 2001,
			KoshienParticipation = 2002,
			TeamTrophy = 2003,
		}

		private long _id;
		[JsonProperty("id")]
		public virtual long id { get { return _id; } set { _id = value; } }

		/// <summary>
		/// チームID
		/// </summary>
		[JsonProperty("team_id")]
		public int teamId;

		/// <summary>
		/// トロフィー種別ID
		/// </summary>
		[JsonProperty("trophy_id")]
		public long trophyId;

		/// <summary>
		/// パラメータ
		/// </summary>
		[JsonProperty("parameters")]
		public object parameters;

		/// <summary>
		/// 獲得日時
		/// </summary>
		private DateTime _createdAt;
		[JsonProperty("created_at")]
		[JsonConverter(typeof(Models.Data.Response.DateTimeConverter))]
		public virtual DateTime createdAt { get { return _createdAt; } set { _createdAt = value; } }

		/// <summary>
		/// 更新日
		/// </summary>
		private DateTime _updatedAt;
		[JsonProperty("updated_at")]
		[JsonConverter(typeof(Models.Data.Response.DateTimeConverter))]
		public virtual DateTime updatedAt { get { return _updatedAt; } set { _updatedAt = value; } }

		/// <summary>
		/// Calls MasterDataManager.GetTrophyData each time it is read, with nothing cached here. If
		/// that lookup yields null, the three getters below throw NullReferenceException.
		/// </summary>
		public TrophyData trophyMasterData { get { return MasterDataManager.GetTrophyData(trophyId); } }
		/// <summary>
		/// name, explanation and parameterType each repeat the master-data lookup, so reading all
		/// three performs three lookups.
		/// </summary>
		public string name { get { return trophyMasterData.name; } }
		public string explanation { get { return trophyMasterData.explanation; } }
		public TrophyData.ParameterType parameterType { get { return trophyMasterData.parameterType; } }
		/// <summary>
		/// When parameters is null, it returns a fresh T with default values. Otherwise it turns
		/// the stored JSON token back into text and deserializes that text as T, so mismatched keys
		/// simply leave members of T at their defaults.
		/// </summary>
		public T GetTypedParameter<T>() where T : TeamTrophyParametersBase,new()
		{
			if (parameters == null) return new T();
			return JsonConvert.DeserializeObject<T>(parameters.ToString());

		}

	}
}
