/*
 * Decoded skill-setting reply: the four GameDTUpdateResponseDataEntity members plus playing info
 * and a skill sequence number. The playing_info key and the GamePlayingInfoData type are the same
 * as in GamePlayingInfoResponse, so this reply carries that record alongside the timeline update.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameSetSkillResponse : AbstractEntity, GameDTUpdateResponseDataEntity
    {
        private List<GameTimelineLargeData> _gameTimelines;

        [JsonProperty("game_timelines")]

        public virtual List<GameTimelineLargeData> gameTimelines
        {
            get { return _gameTimelines; }
            set { _gameTimelines = value; }
        }

        private List<GameCheerInfoData> _gameCheerInfo;

        [JsonProperty("game_cheer_info")]

        public virtual List<GameCheerInfoData> gameCheerInfo
        {
            get { return _gameCheerInfo; }
            set { _gameCheerInfo = value; }
        }

        [JsonProperty("playing_info")]

        public GamePlayingInfoData playingInfo;

        /// <summary>
        /// Int64 value that is 0 when the key is absent, the same default as the player switch
        /// sequence number.
        /// </summary>
        [JsonProperty("skill_seq_number")]

        public Int64 skillSeqNumber;

        private String _inningsModifiedEpoch;

        [JsonProperty("innings_modified_epoch")]

        public virtual String inningsModifiedEpoch
        {
            get { return _inningsModifiedEpoch; }
            set { _inningsModifiedEpoch = value; }
        }

        private String _teamsModifiedEpoch;

        [JsonProperty("teams_modified_epoch")]

        public virtual String teamsModifiedEpoch
        {
            get { return _teamsModifiedEpoch; }
            set { _teamsModifiedEpoch = value; }
        }
    }
}
