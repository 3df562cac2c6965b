/*
 * Maps one team band entry from JSON: the team, the user and an expiry time, plus an id with
 * creation and update timestamps.
 */
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>
    /// userId is declared as long and teamId as int, so code that mixes the two must widen or cast.
    /// </summary>
    [System.Serializable]
    public class TeamBandLargeData : AbstractEntity , IdentifiableEntity , DateModifiedAuditEntity
    {
		
		private int
			_id;
		
		/// <summary>
		/// Creation and update times are stored in private fields and exposed through virtual
		/// properties that carry the JSON keys and DateTimeConverter, so an override sees every
		/// read and write.
		/// </summary>
		private System.DateTime
			_createdAt,
			_updatedAt;

		/// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")     ]
public virtual int id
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
		
        /// <summary>
        /// チームID
        /// </summary>
        [JsonProperty("team_id")         ] public int    teamId;

        /// <summary>
        /// ユーザーID
        /// </summary>
        [JsonProperty("user_id")         ] public long    userId;

        /// <summary>
        /// イベント終了日時
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("expired_at")   ] public System.DateTime expiredAt;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamBandLargeData() {}
        
    }
}
