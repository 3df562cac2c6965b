using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 練習で施設が得た経験値データ
	/// </summary>
	[Serializable]
	public class FacilityExperienceData : AbstractEntity
	{
		/// <summary>
		/// user_facility_idに所属している経験値
		/// </summary>
		[JsonProperty("experience_point")]
		public int experiencePoint;

		/// <summary>
		/// ユーザー施設の番号
		/// </summary>
		[JsonProperty("user_facility_id")]
		public long userFacilityId;
	}
}
