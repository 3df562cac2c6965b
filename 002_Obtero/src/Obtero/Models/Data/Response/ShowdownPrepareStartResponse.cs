/*
 * Maps the reply sent before a showdown starts: term number, user showdown state, the human or NPC
 * opponent, cheers, combo ratio, rankings, event points and precision-batting bonus ratios. Unlike
 * the showdown-state responses, these values are plain public fields. Only phase goes through a
 * virtual property over a private field.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownPrepareStartResponse : AbstractEntity
    {
        [JsonProperty ("term_number")]
        public int termNumber;
        
        [JsonProperty ("user_showdown")]
        public UserShowdownData userShowdown;
        
        [JsonProperty ("showdown_opponent")]
        public ShowdownOpponentData showdownOpponent;
        
        [JsonProperty ("showdown_npc_opponent")]
        public ShowdownNpcOpponentData showdownNpcOpponent;
        
        [JsonProperty ("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;
        
        [JsonProperty ("user_event_cheers")]
        public List<UserEventCheerLargeData> userEventCheers;
        
        [JsonProperty ("combo_ratio")]
        public float comboRatio;
        
        [JsonProperty ("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        
        [JsonProperty ("event_team_daily_ranking")]
        public EventTeamDailyRankingLargeData eventTeamDailyRanking;
        
        [JsonProperty ("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        
        /// <summary>
        /// _phase has no JSON key of its own and is set only through the phase property below.
        /// </summary>
        private int _phase;
        
        [JsonProperty ("precision_batting_bonus_ratios")]
        public PrecisionBattingBonusRatioData precisionBattingBonusRatios;

        /// <summary>
        /// is_use_amulet is read through BoolConverter; a missing key leaves false.
        /// </summary>
        [JsonConverter (typeof(BoolConverter))]
        [JsonProperty ("is_use_amulet")]
        public bool isUseAmulet;

        [JsonProperty ("phase")]
        public virtual int phase {
            get {
                return _phase;
            }
            set {
                _phase = value;
            }
        }
    }
}
