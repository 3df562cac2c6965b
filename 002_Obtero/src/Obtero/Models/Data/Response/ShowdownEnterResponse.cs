/*
 * Maps the JSON reply to entering a showdown: the need_physical count, player, event points, team
 * rankings, stage background and the NPC-team flag. It also carries the nine shared showdown-state
 * properties found in ShowdownCompleteResponse and ShowdownUpdateInfoResponse. Json.NET sets the
 * public fields directly. Every virtual property writes straight through to its private backing
 * field with no checks, so a getter returns exactly what the JSON held, or the type default when
 * the key was absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownEnterResponse : AbstractEntity, ShowdownUpdateInfoDataEntity
    {
        /// <summary>
        /// Unattributed private fields are skipped by Json.NET; values reach them only through the
        /// properties that carry the JSON keys.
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
        
        /// <summary>
        /// A plain int; an absent need_physical key leaves 0, which cannot be told apart from a
        /// real zero.
        /// </summary>
        [JsonProperty ("need_physical")]
        public int needPhysical;
        
        [JsonProperty ("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
        
        [JsonProperty ("player")]
        public ShowdownPlayerData player;
        
        /// <summary>
        /// event_team_daily_ranking is a single object, while event_team_daily_rankings further
        /// down is a list of detail entries; both can arrive in the same reply.
        /// </summary>
        [JsonProperty ("event_team_daily_ranking")]
        public EventTeamDailyRankingLargeData eventTeamDailyRanking;
        
        private List<EventTeamDailyRankingDetailData> _eventTeamDailyRankings;
        
        private List<int> _eventDailyGroupPhases;
        
        private int _phase;
        
        /// <summary>
        /// _endAt is a non-nullable DateTime, so when end_at is missing it keeps default(DateTime)
        /// instead of null.
        /// </summary>
        private DateTime _endAt;
        
        [JsonProperty ("stage_background_id")]
        public int stageBackgroundId;
        
        /// <summary>
        /// is_npc_team goes through BoolConverter, like reentry_required; a missing key leaves
        /// false.
        /// </summary>
        [JsonConverter (typeof(BoolConverter))]
        [JsonProperty ("is_npc_team")]
        public bool isNpcTeam;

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

        [JsonProperty ("event_team_daily_rankings")]
        public virtual List<EventTeamDailyRankingDetailData> eventTeamDailyRankings {
            get {
                return _eventTeamDailyRankings;
            }
            set {
                _eventTeamDailyRankings = value;
            }
        }

        /// <summary>
        /// A list of ints from event_daily_group_phases; it stays null, not empty, when the key is
        /// absent.
        /// </summary>
        [JsonProperty ("event_daily_group_phases")]
        public virtual List<int> eventDailyGroupPhases {
            get {
                return _eventDailyGroupPhases;
            }
            set {
                _eventDailyGroupPhases = value;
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
        /// end_at is parsed by DateTimeConverter instead of Json.NET's own date handling; it is the
        /// only member in this class with that converter.
        /// </summary>
        [JsonConverter (typeof(DateTimeConverter))]
        [JsonProperty ("end_at")]
        public virtual DateTime endAt {
            get {
                return _endAt;
            }
            set {
                _endAt = value;
            }
        }
    }
}
