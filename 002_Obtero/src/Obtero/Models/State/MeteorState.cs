/*
 * Holds the state of the meteor mini-game. The constructor tags a fresh MeteorInfo with the Meteor
 * event type, and that object also serves as the base class's miniGame. Members marked JsonIgnore
 * stay out of the serialized state; the rest is saved and restored through the resume helpers
 * under a fixed pair of keys. Meteor cheer lookups use the base class's team-cheer list and accept
 * only cheers that are currently enabled.
 */
using UnityEngine;
using System;

using Obtero.Models.Data;

namespace Obtero.Models.State
{
    public class MeteorState : EventStageState
    {
        /// <summary>
        /// Default value the constructor assigns to pollingTimeInterval.
        /// </summary>
        public const float defaultPollingTimeInterval = 10.0f;

        public MeteorState()
        {
            _initialData = new EventStageInitData();
            meteorInfo = new MeteorInfo();
            // Tags the info as a meteor event; a plain MeteorInfo does not carry this type until
            // it is set here.
            meteorInfo.eventType = Const.EventType.Meteor;
            pollingTimeInterval = defaultPollingTimeInterval;
        }
        
        [Newtonsoft.Json.JsonIgnore]
        public bool requiredClientData { get; set; }

        public MeteorInfo meteorInfo { get; set; }
        /// <summary>
        /// 流星のスタートシーン
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override MiniGameInfo miniGame { get { return meteorInfo; } }

        [Newtonsoft.Json.JsonIgnore]
        public bool isConnecting;

        protected override EventStageInitData initialData
        {
            // The cast holds because the constructor and the setter only ever store
            // EventStageInitData.
            get { return (EventStageInitData)_initialData; }
            set { _initialData = value; }
        }

        public bool nextEnterWithSync { get; set; }
        public bool isTeamEventFevered { get; set; }

        public bool isRightPositionUI { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int friendNum { get; set; }

        public TeamEventCheerLargeData GetMeteorCheerTime()
        {
            // Passing false for ignoreExpiredAt keeps expired cheers out. Among the enabled cheers
            // of this type, the one with the highest ratio is returned, or null if there is none.
            return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.CardEffectAndBonusMeteorEncount, false);
        }

        public override bool IsEnableEventUniqueAdditionalBonus()
        {
            TeamEventCheerLargeData teamEventCheer = GetMeteorCheerTime();
            // No enabled cheer of the meteor type means no event-specific bonus.
            if (teamEventCheer == null) return false;
            return teamEventCheer.IsEnable();
        }


        public override string initialDataExportKey
        {
            get{ return "meteorInitial"; }
        }
        public override string stateExportKey
        {
            get{ return "meteorState"; }
        }

        public void SaveResumeInitialData()
        {
            SaveResumeInitialData<EventStageInitData>();
        }
        public override void SaveResumeData()
        {
            SaveResumeData<MeteorState>();
        }

        public static MeteorState RestoreFromResumeData()
        {
            // These literals must stay equal to initialDataExportKey and stateExportKey, or state
            // saved by SaveResumeData will not be found on restore.
            var resumedData = ResumableState.RestoreFromResumeData<EventStageInitData, MeteorState>(
                "meteorInitial",
                "meteorState");
            return resumedData;
        }

        public static void DeleteResumeData()
        {
            // Uses the same key pair as restore, so both the initial data and the state are
            // removed.
            ResumableState.DeleteResumeData("meteorInitial", "meteorState");
        }
    }
}
