/*
 * Adds nested user and player objects to a team band record; Merge refreshes the base fields from
 * a plain record.
 */
using Newtonsoft.Json;
using Beltelio;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamBandDetailData : TeamBandLargeData
    {
#pragma warning disable 109
		
        [JsonProperty("user")   ] public new UserMinimumData user;
        [JsonProperty("player") ] public new PlayerLargeData player;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamBandDetailData() {}
        
#pragma warning restore 109

        /// <summary>
        /// マージ
        /// </summary>
        public virtual void Merge(TeamBandLargeData data)
        {
            // Copies every base field, audit timestamps included, while user and player keep their
            // current values.
            this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.teamId = data.teamId;
			this.userId = data.userId;
			this.expiredAt = data.expiredAt;

        }
    }
}
