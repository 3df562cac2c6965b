/*
 * Maps one team's duel point record from JSON: a long id, event id, duel phase, batting and
 * pitching points, audit timestamps and team id. Every member except teamId is a private field
 * behind a virtual property that carries the JSON key; TeamEventDuelPointLargeData derives from
 * this class, and its Merge copies all of these members.
 */
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    /// <summary>
    /// teamId is a plain public field, not a property, so a subclass cannot override it the way it
    /// can the others.
    /// </summary>
    [System.Serializable]
    public class TeamEventDuelPointData : AbstractEntity , IdentifiableLongEntity , EventDuelPointEntity , DateModifiedAuditEntity
    {
		
		private long
			_id;
		
		private int
			_eventId;
		
		/// <summary>
		/// duelPhase and eventId together select the phase master record that
		/// TeamEventDuelPointLargeData loads and caches; that cache is not reloaded when these
		/// values change through the setters.
		/// </summary>
		private int
			_duelPhase;
		
		/// <summary>
		/// Batting and pitching points are long, so totals beyond the int range are kept.
		/// </summary>
		private long
			_battingPoint;
		
		private long
			_pitchingPoint;
		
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
        /// イベントID
        /// </summary>
        [JsonProperty("event_id")     ]
public virtual int eventId
        {
            get { return this._eventId; }
			set { this._eventId = value; }
        }
		
		/// <summary>
        /// 同行戦遷移値
        /// </summary>
        [JsonProperty("duel_phase")     ]
public virtual int duelPhase
        {
            get { return this._duelPhase; }
			set { this._duelPhase = value; }
        }
		
		/// <summary>
        /// 攻撃側ポイント
        /// </summary>
        [JsonProperty("batting_point")     ]
public virtual long battingPoint
        {
            get { return this._battingPoint; }
			set { this._battingPoint = value; }
        }
		
		/// <summary>
        /// 守備側ポイント
        /// </summary>
        [JsonProperty("pitching_point")     ]
public virtual long pitchingPoint
        {
            get { return this._pitchingPoint; }
			set { this._pitchingPoint = value; }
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
		
        /// <summary>チームID</summary>
        [JsonProperty("team_id")         ] public long    teamId;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamEventDuelPointData() {}
        
    }
}
