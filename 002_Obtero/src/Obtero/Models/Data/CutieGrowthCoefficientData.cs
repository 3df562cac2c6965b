/*
 * Holds an int border paired with a float coefficient value for cutie growth, read from JSON.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CutieGrowthCoefficientData : AbstractEntity
    {
        [JsonProperty("border")]
        public int border;
        [JsonProperty("value")]
        public float value;
    }
}
