/*
 * Adds three integer coin lists to the square attributes base.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MultiCoinGetSquareAttrsData : SquareAttrsBase
    {
        [JsonProperty("coins1")]
        public List<int> coins1;

        [JsonProperty("coins2")]
        public List<int> coins2;

        [JsonProperty("coins3")]
        public List<int> coins3;

        /// <summary>
        /// Copies only stories from data; the three coin lists stay as they are.
        /// </summary>
        public virtual void Merge(SquareAttrsBase data)
        {
            this.stories = data.stories;
        }
    }
}
