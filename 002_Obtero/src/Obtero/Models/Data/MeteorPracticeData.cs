/*
 * Carries meteor practice state for an event: team fever points, the user's boss record, the
 * current ally count and a flag for deleting interrupted data.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorPracticeData : AbstractEntity
    {
        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("team_event_fever_point")]
        public TeamEventFeverPointDetailData teamEventFeverPoint;

        [JsonProperty("user_meteor_boss")]
        public UserMeteorBossData userMeteorBoss;

        [JsonProperty("current_ally_player_num")]
        public int currentAllyPlayerNum;

        // 中断データ削除フラグ
        // 0:中断データを削除しない
        // 1:中断データを削除する
        [JsonProperty("resume_clear_flag")]
        public int resumeClearFlag;

        /// <summary>
        /// Any nonzero resumeClearFlag gives true, not only 1; only 0 gives false.
        /// </summary>
        public bool isResumeDelete {
            get {
                return (resumeClearFlag == 0) ? false : true;
            }
        }
    }
}
