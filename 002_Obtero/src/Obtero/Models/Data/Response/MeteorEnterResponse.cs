/*
 * Holds the reply when a meteor run is entered. It carries game constants, the background id,
 * event points, the ball and boss state, bricks, ranking and a token. Most values are public
 * fields filled straight from JSON keys. Team id, friend count, cheers and team fever point
 * instead go through virtual properties with private backing fields, and these let the type serve
 * as a MeteorUpdateInfoDataEntity.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Obtero.Models.Data.Response;
    using Newtonsoft.Json;

    /// <summary>流星突入開始API返却データ</summary>
    [Serializable]
    public class MeteorEnterResponse : AbstractEntity, MeteorUpdateInfoDataEntity
    {
        /// <summary>
        /// Backing store for teamId. It starts at 0, so a missing team_id key leaves teamId reading
        /// 0.
        /// </summary>
        private long _teamId = 0;
        /// <summary>
        /// Backing store for friendNum. It is 0 unless friend_num is present in the JSON.
        /// </summary>
        private int _friendNum = 0;
        /// <summary>
        /// Backing store for teamEventCheers. It stays null when team_event_cheers is missing.
        /// </summary>
        private List<TeamEventCheerDetailData> _teamEventCheers;
        /// <summary>
        /// Backing store for teamEventFeverPoint. It stays null when team_event_fever_point is
        /// missing.
        /// </summary>
        private TeamEventFeverPointDetailData _teamEventFeverPoint;

        /// <summary>流星定数</summary>
        [JsonProperty("meteor_initial_consts")]
        public MeteorInitialConsts meteorInitialConsts;

        /// <summary>ステージ背景ID</summary>
        [JsonProperty("stage_background_id")]
        public int stageBackgroundId;

        /// <summary>ユーザーイベントポイント情報</summary>
        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        /// <summary>ユーザーイベントFP情報</summary>
        [JsonProperty("user_event_fever_point")]
        public UserEventFeverPointDetailData userEventFeverPoint;

        /// <summary>ユーザー流星情報</summary>
        [JsonProperty("user_meteor_ball")]
        public UserMeteorBallLargeData userMeteorBall;

        /// <summary>流星大岩</summary>
        [JsonProperty("meteor_bricks")]
        public List<MeteorBrickData> meteorBricks;

        /// <summary>ユーザーランキング情報</summary>
        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;

        /// <summary>ユーザー流星ボス撃破情報</summary>
        [JsonProperty("user_meteor_boss")]
        public UserMeteorBossData userMeteorBoss;

        /// <summary>メテオトークン</summary>
        [JsonProperty("meteor_token")]
        public string meteorToken;

        /// <summary>
        /// Parameterless constructor that Json.NET uses before assigning the fields and calling the
        /// property setters.
        /// </summary>
        public MeteorEnterResponse() {}

        /// <summary>チームID</summary>
        [JsonProperty("team_id")]
        public virtual long teamId
        {
            // Returns the backing field unchanged. Because the property is virtual, a subclass can
            // override it, and the JSON value still arrives through the setter.
            get { return this._teamId; }
            set { this._teamId = value; }
        }
        /// <summary>フレンドの人数(プレイヤー数)</summary>
        [JsonProperty("friend_num")]
        public virtual int friendNum
        {
            // Returns _friendNum as stored by the setter. It reads 0 when the JSON had no
            // friend_num.
            get { return this._friendNum; }
            set { this._friendNum = value; }
        }
        /// <summary>チーム応援情報</summary>
        [JsonProperty("team_event_cheers")]
        public virtual List<TeamEventCheerDetailData> teamEventCheers
        {
            // Returns the list reference itself, so changes made by a caller alter the list held
            // by this object.
            get { return this._teamEventCheers; }
            set { this._teamEventCheers = value; }
        }
        /// <summary>チームイベントFP情報</summary>
        [JsonProperty("team_event_fever_point")]
        public virtual TeamEventFeverPointDetailData teamEventFeverPoint
        {
            // Plain pass-through to _teamEventFeverPoint. It returns null until a value is set or
            // deserialized.
            get { return this._teamEventFeverPoint; }
            set { this._teamEventFeverPoint = value; }
        }
    }
}
