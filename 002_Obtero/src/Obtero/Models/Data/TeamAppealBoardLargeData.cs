/*
 * Maps one team appeal board entry from JSON: the owning team, play style and talk type, a free
 * comment, an expiry time and a deletion flag.
 */
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>
    /// Play style and talk type reuse the enums nested in UserAppealBoardLargeData, so both kinds
    /// of board share one set of values; expiry and deletion flag are read through
    /// DateTimeConverter and BoolConverter.
    /// </summary>
    [System.Serializable]
    public class TeamAppealBoardLargeData : AbstractEntity , IdentifiableEntity
    {
		
		/// <summary>
		/// The id sits in a private field behind a virtual property that alone carries the JSON
		/// key, so a subclass can override how it is read or written.
		/// </summary>
		private int
			_id;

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
        /// 所属するチームのID
        /// </summary>
        [JsonProperty("team_id")         ] public int    teamId;

        /// <summary>
        /// プレイの好み（歓迎、まったり、熱血）
        /// </summary>
        [JsonProperty("play_style")       ] public UserAppealBoardLargeData.PlayStyle   playStyle;

        /// <summary>
        /// 会話の好み（沈黙苦手、楽しくお喋り、たまに会話）
        /// </summary>
        [JsonProperty("talk_type")        ] public UserAppealBoardLargeData.TalkType   talkType;

        /// <summary>
        /// アピールコメント
        /// </summary>
        [JsonProperty("appeal")     ] public string appeal;

        /// <summary>
        /// 掲示物の有効期限
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("expired_at")   ] public System.DateTime expiredAt;

        /// <summary>
        /// 削除フラグ（※do not remove.夜間処理時に利用。）
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_deleted")   ] public bool isDeleted;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamAppealBoardLargeData() {}
        
    }
}
