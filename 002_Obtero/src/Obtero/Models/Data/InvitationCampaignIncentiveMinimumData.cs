/*
 * Minimal invitation campaign incentive record holding only a long id read from JSON; the larger
 * incentive type derives from it and merges from it.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class InvitationCampaignIncentiveMinimumData :
        AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        [JsonProperty("id")]
        public virtual long id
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

    }
}
