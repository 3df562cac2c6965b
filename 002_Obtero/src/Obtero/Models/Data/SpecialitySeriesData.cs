/*
 * Maps a speciality series id to the list of speciality ids it contains, as read from JSON; the
 * list stays null when the field is missing.
 */
#region

using Newtonsoft.Json;
using System.Collections.Generic;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SpecialitySeriesData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("speciality_ids")]
        public List<int> specialityIds;

        public SpecialitySeriesData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
