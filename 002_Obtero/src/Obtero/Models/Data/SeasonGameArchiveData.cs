/*
 * Groups a season's archived newspapers by competition: one list for Koshien and one for
 * interleague games, keyed by the season ID. Either list stays null if its key is missing from the
 * JSON.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	/// <summary>
	/// この球団のシーズンのゲームアーカイブ
	/// </summary>
	[Serializable]
	public class SeasonGameArchiveData :
		AbstractEntity
	{

		/// <summary>
		/// シーズンID
		/// </summary>
		[JsonProperty("season_id")]
		public int seasonId;

		/// <summary>
		/// 甲子園の新聞たちRound16によってExtend
		/// </summary>
		[JsonProperty("koshien_newspapers")]
		public List<NewspaperNormalData> koshienNewspapers;

		/// <summary>
		/// 交流戦の新聞たち
		/// </summary>
		[JsonProperty("interleague_newspapers")]
		public List<NewspaperNormalData> interleagueNewspapers;

		public SeasonGameArchiveData() {}

	}


}
