/*
 * Describes one player's stay in an area over a time span: its id, start and end times parsed by
 * DateTimeConverter, the area, the player, the pair-training partners, and optional raid and derby
 * ids. Most members are virtual properties over private fields, so reads and writes go through
 * overridable accessors.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerAreaLargeData : AbstractEntity, IdentifiableLongEntity, AreaStatusDataEntity, TermEntity {
        [JsonProperty("id")]
        public virtual long id {
            get {
                return _id;
            }
            set
            {
                this._id = value;
            }
        }
        private long _id;

        [JsonProperty("start_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime startAt {
            get {
                return _startAt;
            }
            set
            {
                this._startAt = value;
            }
        }
        private DateTime _startAt;

        [JsonProperty("end_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime endAt {
            get {
                return _endAt;
            }
            set
            {
                this._endAt = value;
            }
        }
        private DateTime _endAt;


        [JsonProperty("area_id")]
        public virtual int areaId
        {
            get
            {
                return _areaId;
            }
            set
            {
                this._areaId = value;
            }
        }
        private int _areaId;

        /// <summary>
        /// Read as a string, unlike the long player ids on the other player records.
        /// </summary>
        [JsonProperty("player_id")]
        public string playerId;

        /// <summary>
        /// Null when the key is absent; each element is a full pair-training player record.
        /// </summary>
        [JsonProperty("pair_training_players")]
        public virtual List<PairTrainingPlayerData> pairTrainingPlayers {
            get
            {
                return _pairTrainingPlayers;
            }
            set
            {
                this._pairTrainingPlayers = value;
            }
        }
        private List<PairTrainingPlayerData> _pairTrainingPlayers;

        /// <summary>
        /// Nullable, so a missing or null value stays null rather than becoming 0, letting callers
        /// tell no raid from id 0; derbyId below follows the same rule.
        /// </summary>
        [JsonProperty("raid_id")]
        public virtual int? raidId
        {
            get
            {
                return _raidId;
            }
            set
            {
                this._raidId = value;
            }
        }
        private int? _raidId;

        [JsonProperty("derby_id")]
        public virtual int? derbyId
        {
            get
            {
                return _derbyId;
            }
            set
            {
                this._derbyId = value;
            }
        }
        private int? _derbyId;

        public PlayerAreaLargeData()
        {
        }
    }
}
