/*
 * Records a speciality change from JSON: the id after the change, and the id before it, which is
 * null when absent.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SpecialityUpdateInfoData : AbstractEntity
    {
        [JsonProperty("before_speciality_id")]
        public int? beforeSpecialityId;

        [JsonProperty("after_speciality_id")]
        public int afterSpecialityId;

        public SpecialityUpdateInfoData()
        {
        }
    }
}
