/*
 * Holds what the server returns when a club match ends: the updated player, extra ability points,
 * user and team event points and rankings, gifts won, whether the enemy was defeated, the team
 * raid enemy, item counts after use and the updated story. Newtonsoft.Json fills each member by
 * the snake_case key in its JsonProperty. The first seven values sit behind virtual properties
 * over private fields; the last three are plain public fields. Keys missing from the JSON leave
 * members at their defaults: null for objects and lists, 0 for additionalAbilityPoint, false for
 * isDestroy.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// 部活の試合を終えた際、帰ってくるレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CorpsCompleteResponse: AbstractEntity
    {

        /// <summary>
        /// ユーザー
        /// </summary>
        private PlayerLargeData _player;

        /// <summary>
        /// ユーザー
        /// </summary>
        [JsonProperty("player")]
        public virtual PlayerLargeData player
        {
            // Null when the response had no player key; nothing here supplies a default player.
            get { return _player; }
            set { _player = value; }
        }

        /// <summary>
        /// 追加で振り分けられる能力値ポイント
        /// </summary>
        private int _additionalAbilityPoint;

        /// <summary>
        /// 追加で振り分けられる能力値ポイント
        /// </summary>
        [JsonProperty("additional_ability_point")]
        public virtual int additionalAbilityPoint
        {
            // Reads 0 both when the key is missing and when the server sends 0, so the two cases
            // look the same here.
            get { return _additionalAbilityPoint; }
            set { _additionalAbilityPoint = value; }
        }

        /// <summary>
        /// 実施したユーザーのイベントポイントです。
        /// </summary>
        private List<UserEventPointLargeData> _userEventPoints;

        /// <summary>
        /// 実施したユーザーのイベントポイントです。
        /// </summary>
        [JsonProperty("user_event_points")]
        public virtual List<UserEventPointLargeData> userEventPoints
        {
            // May be null rather than an empty list when user_event_points is absent.
            get { return _userEventPoints; }
            set { _userEventPoints = value; }
        }

        /// <summary>
        /// 実施したチームのイベントポイントです。
        /// </summary>
        private List<TeamEventPointLargeData> _teamEventPoints;

        /// <summary>
        /// 実施したチームのイベントポイントです。
        /// </summary>
        [JsonProperty("team_event_points")]
        public virtual List<TeamEventPointLargeData> teamEventPoints
        {
            // Like the user points, this is null rather than empty when team_event_points is
            // absent.
            get { return _teamEventPoints; }
            set { _teamEventPoints = value; }
        }

        /// <summary>
        /// 実施したユーザーのイベントのランキング情報です。
        /// </summary>
        private EventUserRankingLargeData _eventUserRanking;

        /// <summary>
        /// 実施したユーザーのイベントのランキング情報です。
        /// </summary>
        [JsonProperty("event_user_ranking")]
        public virtual EventUserRankingLargeData eventUserRanking
        {
            // Null when no event_user_ranking was sent.
            get { return _eventUserRanking; }
            set { _eventUserRanking = value; }
        }

        /// <summary>
        /// 実施したチームのイベントのランキング情報です。
        /// </summary>
        private EventTeamRankingLargeData _eventTeamRanking;

        /// <summary>
        /// 実施したチームのイベントのランキング情報です。
        /// </summary>
        [JsonProperty("event_team_ranking")]
        public virtual EventTeamRankingLargeData eventTeamRanking
        {
            // Null when no event_team_ranking was sent.
            get { return _eventTeamRanking; }
            set { _eventTeamRanking = value; }
        }

        /// <summary>
        /// 取得した賞品の情報です。
        /// </summary>
        private List<UserGiftLargeData> _userGifts;

        /// <summary>
        /// 取得した賞品の情報です。
        /// </summary>
        [JsonProperty("user_gifts")]
        public virtual List<UserGiftLargeData> userGifts
        {
            // Returns the stored list itself, so changes a caller makes to it are seen by every
            // later reader of this response.
            get { return _userGifts; }
            set { _userGifts = value; }
        }

        /// <summary>
        /// 撃破したかどうか
        /// </summary>
        private bool _isDestroy;

        /// <summary>
        /// 撃破したかどうか
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_destroy")]
        public virtual bool isDestroy
        {
            // Holds the bool that BoolConverter produced from is_destroy; false when the key is
            // missing.
            get { return _isDestroy; }
            set { _isDestroy = value; }
        }

        /// <summary>
        /// チームの部活レイドの敵のデータ
        /// </summary>
        [JsonProperty("team_corps_raid_enemy")]
        public TeamCorpsRaidEnemyData teamCorpsRaidEnemy;
        
        /// <summary>
        /// アイテムを使った場合、使った後の所持数のリストです。
        /// </summary>
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;

        /// <summary>
        /// 物語更新処理を行った結果、更新された物語が帰ってきます
        /// </summary>
        [JsonProperty("finish_story")]
        public StoryData finishStory;
    }
}
