/*
 * Maps one team's row in a daily event group from JSON: sort order, team id, rank and points.
 */
using Newtonsoft.Json;
using Beltelio;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamEventDailyGroupLargeData : AbstractEntity , SortOrderEntity
    {
		
		/// <summary>
		/// sortOrder is nullable, so a missing or null sort_order stays null instead of becoming 0;
		/// rank and point are long.
		/// </summary>
		private int?
			_sortOrder;

		/// <summary>
        /// ソート順
        /// </summary>
        [JsonProperty("sort_order")     ]
public virtual int? sortOrder
        {
            get { return this._sortOrder; }
			set { this._sortOrder = value; }
        }
		
        /// <summary>チームID</summary>
        [JsonProperty("team_id")         ] public int    teamId;

        /// <summary>順位</summary>
        [JsonProperty("rank")         ] public long    rank;

        /// <summary>取得ポイント</summary>
        [JsonProperty("point")         ] public long    point;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamEventDailyGroupLargeData() {}
        
    }
}
