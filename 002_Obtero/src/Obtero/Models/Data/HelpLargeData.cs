/*
 * Help topic read from JSON with an id, an optional sort order and a title. Its sections are
 * looked up in MasterDataManager by this id instead of being taken from the deserialized list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class HelpLargeData : AbstractEntity, IdentifiableEntity, SortOrderEntity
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

        private int? _sortOrder;

        [JsonProperty("sort_order")]
        public virtual int? sortOrder
        {
            get
            {
                return this._sortOrder;
            }
            set
            {
                this._sortOrder = value;
            }
        }

        [JsonProperty("title")] public string title;

        /// <summary>
        /// Marked Obsolete; GetHelpSections does not read this list and queries master data
        /// instead.
        /// </summary>
        [Obsolete] [JsonProperty("help_sections")] public List<HelpSectionLargeData> helpSections;

        /// <summary>
        /// Each call goes to MasterDataManager.GetHelpSections with this topic's id, the same
        /// lookup HelpSectionLargeData makes with its helpId.
        /// </summary>
        public List<HelpSectionLargeData> GetHelpSections()
        {
            return MasterDataManager.GetHelpSections(this.id);
        }
    }
}
