/*
 * Holds a stamina range from JSON, min and max, together with an integer type code.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class StaminaStatusData : AbstractEntity
    {
        [JsonProperty("min")]
        public int min;

        [JsonProperty("max")]
        public int max;

        [JsonProperty("type")]
        public int type;

        public StaminaStatusData()
        {
        }
    }
}
