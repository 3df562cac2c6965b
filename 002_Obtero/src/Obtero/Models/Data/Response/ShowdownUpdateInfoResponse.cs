/*
 * Maps a showdown state refresh that carries only the nine showdown-state values shared with
 * ShowdownEnterResponse and ShowdownCompleteResponse. All three of these types implement
 * ShowdownUpdateInfoDataEntity. Each value is a virtual property whose getter and setter read and
 * write one private field. There is no conversion beyond what the attributes request, so Json.NET
 * deserializes straight through the setters, and an absent key leaves the field at its default.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownUpdateInfoResponse : AbstractEntity, ShowdownUpdateInfoDataEntity
    {
        /// <summary>
        /// None of these fields has a JSON attribute, and Json.NET skips private members by
        /// default, so the property attributes alone decide the wire keys.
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
        /// reentry_required is read through BoolConverter, matching the same property in the two
        /// sibling responses, so all three decode the flag alike.
        /// </summary>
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
        /// combo_ratio is a float; a missing key gives 0f.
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

        /// <summary>
        /// The user_event_cheers list stays null, not empty, when the key is missing, so it needs a
        /// null check before iterating.
        /// </summary>
        [JsonProperty ("user_event_cheers")]
        public virtual List<UserEventCheerLargeData> userEventCheers {
            get {
                return _userEventCheers;
            }
            set {
                _userEventCheers = value;
            }
        }
    }
}
