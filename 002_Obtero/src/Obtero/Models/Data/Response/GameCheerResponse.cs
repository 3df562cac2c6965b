/*
 * Decoded cheer reply for a game. It implements GameDTUpdateResponseDataEntity through four
 * virtual properties: timelines, cheer info and two modification epochs. These recur with the same
 * keys in the submit, update, player switch and skill replies, so all of them can be handled
 * alike. The player field appears only in this reply.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameCheerResponse : AbstractEntity, GameDTUpdateResponseDataEntity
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

        [JsonProperty("player")]

        public PlayerLargeData player;

        /// <summary>
        /// Kept as a string exactly as sent; nothing here parses or compares it.
        /// </summary>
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
