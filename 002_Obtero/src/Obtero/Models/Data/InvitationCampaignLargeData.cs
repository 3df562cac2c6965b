/*
 * Invitation campaign definition with an int id, name, explanation and start and end times. Both
 * times pass through the project's DateTimeConverter, and a missing time leaves the default
 * DateTime value, which is DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class InvitationCampaignLargeData :
        AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [JsonProperty("name")] public string name;
        [JsonProperty("explanation")] public string explanation;
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        [JsonProperty("start_at")] public DateTime startAt;
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        [JsonProperty("end_at")] public DateTime endAt;

    }
}
