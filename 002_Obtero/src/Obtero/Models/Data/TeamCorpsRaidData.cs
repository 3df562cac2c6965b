/*
 * Maps one team's record in a corps raid event from JSON: event and term, team, generation, and
 * the MVP user and player, plus a long id and creation and update timestamps held behind virtual
 * properties.
 */
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>
    /// id and teamId are declared long, so code copying them into int fields must check the range;
    /// mvpUserId and mvpPlayerId are nullable and stay null when the payload sends null or omits
    /// them.
    /// </summary>
    [System.Serializable]
    public class TeamCorpsRaidData : AbstractEntity , IdentifiableLongEntity , DateModifiedAuditEntity
    {
		
		/// <summary>
		/// The id is kept in a private field and exposed through the virtual id property, which
		/// alone carries the JSON key.
		/// </summary>
		private long
			_id;
		
		private System.DateTime
			_createdAt,
			_updatedAt;

		/// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")     ]
public virtual long id
        {
            get { return this._id; }
			set { this._id = value; }
        }
		
		/// <summary>
        /// 作成日時
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("created_at")     ]
public virtual System.DateTime createdAt
        {
            get { return this._createdAt; }
			set { this._createdAt = value; }
        }
		
		/// <summary>
        /// 更新日時
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("updated_at")     ]
public virtual System.DateTime updatedAt
        {
            get { return this._updatedAt; }
			set { this._updatedAt = value; }
        }
		
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")         ] public int    eventId;

        /// <summary>イベント開催回</summary>
        [JsonProperty("event_term")         ] public int    eventTerm;

        /// <summary>チームID</summary>
        [JsonProperty("team_id")         ] public long    teamId;

        /// <summary>コーアグ世代</summary>
        [JsonProperty("generation")         ] public int    generation;

        /// <summary>MVPを獲得したユーザーID</summary>
        [JsonProperty("mvp_user_id")  ] public long?    mvpUserId;

        /// <summary>MVPを獲得したプレイヤーID</summary>
        [JsonProperty("mvp_player_id")  ] public long?    mvpPlayerId;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamCorpsRaidData() {}
        
    }
}
