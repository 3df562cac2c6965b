/*
 * Ranking entry that extends the plain cutie ranking row with the ranked player's data. Merge
 * copies sortOrder, rank, point, pointType and cutieId from a plain row and leaves player
 * untouched, so a detail entry can be refreshed from a list row without losing its player data.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class EventCutieUserRankingDetailDataGenerated : EventCutieUserRankingLargeData
    {
        private PlayerNormalData _player;

        [JsonProperty("player")]
        public virtual PlayerNormalData player
        {
            get
            {
                return this._player;
            }
            set
            {
                this._player = value;
            }
        }

        public virtual void Merge(EventCutieUserRankingLargeData data)
        {
            this.sortOrder = data.sortOrder;
            this.rank = data.rank;
            this.point = data.point;
            this.pointType = data.pointType;
            this.cutieId = data.cutieId;
        }
    }
}
