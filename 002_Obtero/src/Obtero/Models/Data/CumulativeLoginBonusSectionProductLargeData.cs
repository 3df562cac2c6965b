/*
 * A cumulative login bonus product that also records the login day count it belongs to.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CumulativeLoginBonusSectionProductLargeData : CumulativeLoginBonusProductBase 
    {
        [JsonProperty("login_days_count")]
        public int loginDaysCount;

        /// <summary>
        /// Copies the four product fields from data but keeps loginDaysCount, so a section can take
        /// its product from a plain base record. A null data throws.
        /// </summary>
        public virtual void Merge(CumulativeLoginBonusProductBase data)
        {
            productType = data.productType;
            productNumber = data.productNumber;
            amount = data.amount;
            productParameters = data.productParameters;
        }
    }
}
