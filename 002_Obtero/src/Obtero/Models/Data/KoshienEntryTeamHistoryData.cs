/*
 * Past tournament entry that adds newspaper image and thumbnail names to the detail entry. Merge
 * copies the seven base fields and teamName from a detail entry and leaves the two image names
 * unchanged.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class KoshienEntryTeamHistoryData : KoshienEntryTeamDetailData
    {
        [JsonProperty("newspaper_image_name")] public string newspaperImageName;
        [JsonProperty("newspaper_thumb_image_name")] public string newspaperThumbImageName;

        public virtual void Merge(KoshienEntryTeamDetailData data)
        {
            this.id = data.id;
            this.section = data.section;
            this.teamId = data.teamId;
            this.winCount = data.winCount;
            this.place = data.place;
            this.isAlive = data.isAlive;
            this.seasonId = data.seasonId;
            this.teamName = data.teamName;
        }
    }
}
