/*
 * Extends the raid base record with a minigame type, a damage list and a physical cost. It keeps
 * its parameters as JSON text, which GetAttrsData parses into MultiRaidAttrsData on demand.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MultiRaidLargeData : RaidBaseData, MultiRaidLargeDataEntity
    {
        [JsonProperty("minigame_type")]
        public Const.MinigameType minigameType;

        [JsonProperty("damages")]
        public List<int> damages;

        [JsonProperty("necessary_physical")]
        public int necessaryPhysical;

        #region メソッド

        /// <summary>
        /// When reading JSON, Newtonsoft passes the parsed value to this setter, which stores its
        /// ToString() text. The getter returns that string, not the original object.
        /// </summary>
        [JsonProperty("parameters")]
        public object parameters {
            get { return this._parameters; }
            set { this._parameters = (value != null) ? value.ToString() : null; }
        }
        private string _parameters;

        private MultiRaidAttrsData _attrs;

        /// <summary>
        /// Copies the listed RaidBaseData members from data; minigameType, damages,
        /// necessaryPhysical, parameters and the cached attrs stay as they are.
        /// </summary>
        public virtual void Merge(RaidBaseData data)
        {
            this.id = data.id;
            this.eventId = data.eventId;
            this.boss = data.boss;
            this.name = data.name;
            this.level = data.level;
            this.life = data.life;
            this.pointType = data.pointType;
            this.point = data.point;
            this.difficulty = data.difficulty;
            this.background = data.background;
            this.stageEffect = data.stageEffect;
        }

        /// <summary>
        /// Parses _parameters once and caches the result. Returns null while _parameters is null,
        /// and keeps the cached value even if parameters is set again later.
        /// </summary>
        public MultiRaidAttrsData GetAttrsData()
        {
            if (_attrs == null && this._parameters != null) {
                _attrs = JsonConvert.DeserializeObject<MultiRaidAttrsData>(_parameters);
            }
            return this._attrs;
        }

        #endregion
    }
}
