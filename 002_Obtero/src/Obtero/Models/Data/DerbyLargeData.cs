/*
 * A derby record that can be filled in place from a plain DerbyBaseData.
 */
namespace Obtero.Models.Data
{
    using System;
     
    [Serializable]
    public class DerbyLargeData : DerbyBaseData
    {
        /// <summary>
        /// Copies all ten DerbyBaseData fields from data. scores and baseDistances are List
        /// references, so both objects share the same lists afterwards.
        /// </summary>
        public virtual void Merge(DerbyBaseData data)
        {
            id = data.id;
            eventId = data.eventId;
            practiceId = data.practiceId;
            minigameType = data.minigameType;
            name = data.name;
            difficulty = data.difficulty;
            pointType = data.pointType;
            background = data.background;
            scores = data.scores;
            baseDistances = data.baseDistances;
        }
    }
}
