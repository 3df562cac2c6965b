/*
 * Records a per-terrain cycling outcome: the terrain number, the points scored and the collisions
 * counted.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CyclingTerrainResultData : AbstractEntity
    {
        [JsonProperty("terrain_number")]
        public int terrainNumber;
        [JsonProperty("point")]
        public int point;
        [JsonProperty("collision_count")]
        public int collisionCount;

        /// <summary>
        /// Zeroes point and collisionCount so the same object can start a fresh run for the given
        /// terrainNumber.
        /// </summary>
        public void SetupData(int terrainNumber)
        {
            this.terrainNumber = terrainNumber;
            this.point = 0;
            this.collisionCount = 0;
        }
    }
}
