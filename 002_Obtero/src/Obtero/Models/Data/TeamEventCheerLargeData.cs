/*
 * Maps one team event cheer from JSON, with its team, user, event, type, ratio and expiry, plus an
 * int id and audit timestamps behind virtual properties. IsEnable, GetRemainTime and
 * GetRemainTimeText all compare expiredAt with DateTimeUtil.Now, so their results change over time
 * without any field changing.
 */
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;
using Beltelio.Util;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;

namespace Obtero.Models.Data
{
    /// <summary>
    /// The Type enum values are explicit integers from 1 to 10, and the type field reads its value
    /// from the JSON type key; renumbering a member changes which cheer a stored number means.
    /// </summary>
    [System.Serializable]
    public class TeamEventCheerLargeData : AbstractEntity , IdentifiableEntity , DateModifiedAuditEntity
    {
		
		private int
			_id;
		
		/// <summary>
		/// Creation and update times live in private fields; only the virtual properties carry the
		/// JSON keys and DateTimeConverter.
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

		/// <summary>応援種別</summary>
		public enum Type
		{
			/// <summary>イベント応援</summary>
			TeamEventCheer	= 1,
			/// <summary>出現率・BPUｐ</summary>
			EncountAndBattlePoint	= 2,
			/// <summary>順位向上</summary>
			RankImprovement	= 3,
			/// <summary>経験値・BPUｐ</summary>
			ExperienceAndBattlePointUp	= 4,
			/// <summary>ボス討伐時間ｱｯﾌﾟ</summary>
			BossHuntingTime	= 5,
			/// <summary>カード効果・BPアップ（ボスステージに配置させる機能）</summary>
			CardEffectAndBattlePointUp	= 6,
			/// <summary>カード効果+ボーナスメテオ+出現率アップ</summary>
			CardEffectAndBonusMeteorEncount	= 7,
			/// <summary>ハートが出る確率・1ヒット時のハート増加値・ﾌｨﾊﾞｰﾀｲﾑの増加値UP</summary>
			GoldHeartBonusStage	= 8,
			/// <summary>精鋭戦時の１日の大当たり発生率UP</summary>
			TeamEventFierceFighting	= 9,
			/// <summary>ダンジョン 内での ヒーロータイムを1 秒増やす</summary>
			DungeonHeroTime	= 10,
		}

        /// <summary>チームID</summary>
        [JsonProperty("team_id")         ] public int    teamId;

        /// <summary>応援種別</summary>
        [JsonProperty("type")  ] public Type  type;

        /// <summary>ユーザーID</summary>
        [JsonProperty("user_id")         ] public long    userId;

        /// <summary>イベントID</summary>
        [JsonProperty("event_id")         ] public int    eventId;

        /// <summary>イベント内容の強化倍率</summary>
        [JsonProperty("ratio")  ] public float ratio;

        /// <summary>イベント終了日時</summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("expired_at")   ] public System.DateTime expiredAt;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamEventCheerLargeData() {}
        
        /// <summary> 有効判定 </summary>
        public bool IsEnable()
        {
            // The cheer is active only while DateTimeUtil.Now is strictly before expiredAt, so at
            // the exact expiry instant it is already disabled, which matches GetRemainTime
            // returning zero then.
            return DateTimeUtil.Now < this.expiredAt;
        }
        /// <summary>残り時間</summary>
        public TimeSpan GetRemainTime()
        {
            var remainTime = TimeSpan.Zero;
            var now = DateTimeUtil.Now;
            // Negative spans never leave this method: after expiry the result stays TimeSpan.Zero.
            if(now < this.expiredAt) {
               remainTime = this.expiredAt - now;
            }
            return remainTime;
        }
        /// <summary>
        /// 残り時間(テキスト) 
        /// </summary>
        public string GetRemainTimeText()
        {
            var remainTime = GetRemainTime();
            var zeroTS = new TimeSpan(0,0,0);
            if(remainTime < zeroTS) remainTime = zeroTS;

            // Formats the time as minutes:seconds with two digits each; from one hour up the
            // minutes are totals, so 2 h 0 m 9 s shows as 120:09, while under an hour 59 m 59 s
            // shows as 59:59.
            return string.Format("{0:00}:{1:00}",
                ((60.0 <= remainTime.TotalMinutes) ? (int)remainTime.TotalMinutes : remainTime.Minutes),
                remainTime.Seconds);
        }
    }
}
