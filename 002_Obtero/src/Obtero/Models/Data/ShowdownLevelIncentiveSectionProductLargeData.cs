/*
 * Holds one reward product row for a showdown level incentive section, read from JSON. It reports
 * that section's id through the GetSectionId override.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class ShowdownLevelIncentiveSectionProductLargeData : EventSectionProductBase
    {
        [JsonProperty("showdown_level_incentive_section_id")]
        public int showdownLevelIncentiveSectionId;

        public ShowdownLevelIncentiveSectionProductLargeData()
        {
        }

        /// <summary>
        /// Copies the five shared product fields from another product of any section kind.
        /// showdownLevelIncentiveSectionId keeps its current value.
        /// </summary>
        public virtual void Merge(EventSectionProductBase data)
        {
            this.id = data.id;
            this.productType = data.productType;
            this.productNumber = data.productNumber;
            this.amount = data.amount;
            this.productParameters = data.productParameters;
        }

        public override int GetSectionId()
        {
            return this.showdownLevelIncentiveSectionId;
        }
    }
}
