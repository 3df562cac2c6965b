/*
 * Returned when a user's cutie changes, read from JSON: the user cutie id, its updated data and
 * the cutie serifs to show.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    [Serializable]
    public class CutieChangeInfoData : AbstractEntity
    {
        [JsonProperty("user_cutie_id")]
        public int userCutieId;
        [JsonProperty("user_cutie")]
        public UserCutieLargeData userCutie;
        [JsonProperty("cutie_serifs")]
        public List<CutieSerifData> cutieSerifs;
    }
}
