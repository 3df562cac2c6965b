/*
 * Holds paging counters from a list response, read from JSON, and tells whether the current page
 * is the last one.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PagerData : AbstractEntity {
        [JsonProperty("next_page")]
        public int nextPage;

        [JsonProperty("previous_page")]
        public int previousPage;

        [JsonProperty("total_entries")]
        public int totalEntries;

        [JsonProperty("current_page")]
        public int currentPage;

        [JsonProperty("first_page")]
        public int firstPage;

        [JsonProperty("last_page")]
        public int lastPage;

        public PagerData()
        {
        }

        /// <summary>
        /// Plain equality, so when both keys are absent and default to 0 this also reports true.
        /// </summary>
        public bool isLastPage { get { return this.currentPage == this.lastPage; } }
    }
}
