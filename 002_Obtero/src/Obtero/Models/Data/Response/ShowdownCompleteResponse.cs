/*
 * Maps the JSON reply that ends a showdown: player, opponent (human or NPC), rankings, gifts,
 * items, event points, plus a block of showdown-state values. Nine of those values, from
 * reentryRequired to userEventCheers, are virtual properties over private fields. They use the
 * same keys as in ShowdownEnterResponse and ShowdownUpdateInfoResponse, which also implement
 * ShowdownUpdateInfoDataEntity. Json.NET fills the public fields directly and the properties
 * through their setters. A key missing from the JSON leaves the default 0, false or null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownCompleteResponse : AbstractEntity, ShowdownUpdateInfoDataEntity
    {
        /// <summary>
        /// These backing fields have no JsonProperty, and Json.NET ignores private members by
        /// default, so the JSON keys live only on the properties below; renaming a field does not
        /// change the wire format.
        /// </summary>
        private bool _reentryRequired;
        private List<ShowdownAllyData> _showdownAllies;
        private UserShowdownData _userShowdown;
        private List<TeamEventCheerDetailData> _teamEventCheers;
        private float _comboRatio;
        private List<UserShowdownActionData> _userShowdownActions;
        private TeamEventFeverPointDetailData _teamEventFeverPoint;
        private TeamEventDailyGroupLargeData _teamEventDailyGroup;
        private List<UserEventCheerLargeData> _userEventCheers;
        
        [JsonProperty ("term_number")]
        public int termNumber;
        
        [JsonProperty ("player")]
        public ShowdownPlayerData player;
        
        [JsonProperty ("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        
        /// <summary>
        /// _phase backs the phase property near the end of the class; it sits among the public
        /// fields but has no JSON key of its own.
        /// </summary>
        private int _phase;
        
        /// <summary>
        /// Decoded through BoolConverter instead of Json.NET's built-in bool reading, as
        /// reentry_required is; both bool members in this class use it.
        /// </summary>
        [JsonConverter (typeof(BoolConverter))]
        [JsonProperty ("is_clear_time_attack")]
        public bool isClearTimeAttack;
        
        [JsonProperty ("user_gifts")]
        public List<UserGiftLargeData> userGifts;
        
        [JsonProperty ("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
        
        [JsonProperty ("additional_ability_point")]
        public int additionalAbilityPoint;
        
        [JsonProperty ("user_items")]
        public List<UserItemLargeData> userItems;
        
        /// <summary>
        /// showdown_opponent and showdown_npc_opponent are separate keys, and whichever is absent
        /// from the JSON leaves its field null, so each needs its own null check.
        /// </summary>
        [JsonProperty ("showdown_opponent")]
        public ShowdownOpponentData showdownOpponent;
        
        [JsonProperty ("showdown_npc_opponent")]
        public ShowdownNpcOpponentData showdownNpcOpponent;
        
        [JsonProperty ("finish_story")]
        public StoryData finishStory;

        [JsonConverter (typeof(BoolConverter))]
        [JsonProperty ("reentry_required")]
        public virtual bool reentryRequired {
            get {
                return _reentryRequired;
            }
            set {
                _reentryRequired = value;
            }
        }

        [JsonProperty ("showdown_allies")]
        public virtual List<ShowdownAllyData> showdownAllies {
            get {
                return _showdownAllies;
            }
            set {
                _showdownAllies = value;
            }
        }

        [JsonProperty ("user_showdown")]
        public virtual UserShowdownData userShowdown {
            get {
                return _userShowdown;
            }
            set {
                _userShowdown = value;
            }
        }

        [JsonProperty ("team_event_cheers")]
        public virtual List<TeamEventCheerDetailData> teamEventCheers {
            get {
                return _teamEventCheers;
            }
            set {
                _teamEventCheers = value;
            }
        }

        /// <summary>
        /// A plain float with no converter, so a JSON number written as 1 or as 1.25 is read
        /// straight into it.
        /// </summary>
        [JsonProperty ("combo_ratio")]
        public virtual float comboRatio {
            get {
                return _comboRatio;
            }
            set {
                _comboRatio = value;
            }
        }

        [JsonProperty ("user_showdown_actions")]
        public virtual List<UserShowdownActionData> userShowdownActions {
            get {
                return _userShowdownActions;
            }
            set {
                _userShowdownActions = value;
            }
        }

        [JsonProperty ("team_event_fever_point")]
        public virtual TeamEventFeverPointDetailData teamEventFeverPoint {
            get {
                return _teamEventFeverPoint;
            }
            set {
                _teamEventFeverPoint = value;
            }
        }

        [JsonProperty ("team_event_daily_group")]
        public virtual TeamEventDailyGroupLargeData teamEventDailyGroup {
            get {
                return _teamEventDailyGroup;
            }
            set {
                _teamEventDailyGroup = value;
            }
        }

        [JsonProperty ("user_event_cheers")]
        public virtual List<UserEventCheerLargeData> userEventCheers {
            get {
                return _userEventCheers;
            }
            set {
                _userEventCheers = value;
            }
        }

        [JsonProperty ("phase")]
        public virtual int phase {
            get {
                return _phase;
            }
            set {
                _phase = value;
            }
        }
        
        /// <summary>
        /// A single ranking object under the singular key event_team_daily_ranking;
        /// ShowdownEnterResponse also has a plural event_team_daily_rankings list, and the two keys
        /// are not interchangeable.
        /// </summary>
        [JsonProperty ("event_team_daily_ranking")]
        public EventTeamDailyRankingLargeData eventTeamDailyRanking;
    }
}
