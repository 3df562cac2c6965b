/*
 * Help section belonging to a help topic through helpId, with a sort order, title and anchor name.
 * Next and previous navigation load every section of the same topic from MasterDataManager and ask
 * DataUtil.Find for the entry at offset +1 or -1 from this one, returning null rather than this
 * section when Find gives nothing else. The AnchorName enum lists anchor names with fixed numbers,
 * while the anchorName field keeps the raw JSON string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class HelpSectionLargeData : AbstractEntity, IdentifiableEntity, SortOrderEntity
    {
        public enum AnchorName
        {
            AboutSkill = 0,
            AboutKoshientournament = 1,
            AboutTokon = 2,
            AboutPracticeGame = 3,
            AboutCharaSkill = 4,
            AboutChallenge = 5,
            AboutCutie = 6,
            AboutWave = 7,
            AboutKoshienSlot = 8,
            AboutEpisode = 9,
            AboutTeamStrategy = 10,
            AboutStrategist = 11,
            Support = 12,
            AboutLimitofBaseballequipment = 13,
            AboutAbilitydetail = 14,
            AboutAbilitydetailsync = 15,
            AboutAbilitydetailstop = 16,
            AboutAbilityoverlimit = 17,
            AboutSpecialityLevelDown = 18,
            AboutEasyComposition = 19,
            AboutLeave = 20,
            AboutRoomofdirectorposition = 21,
            AboutLotteryCeiling = 22,
            AboutPartcipateInGame = 23,
            AboutRemoveCharaSkill = 24,
            AboutWeather = 25,
            /// <summary>
            /// None stands apart at 99999, well past the consecutive 0 to 25 range.
            /// </summary>
            None = 99999
        }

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

        [JsonProperty("help_id")] public int helpId;
        [JsonProperty("title")] public string title;
        [JsonProperty("anchor_name")] public string anchorName;


        public HelpSectionLargeData GetNextHelpSection()
        {
            return this.GetOffsetHelpSection(1);
        }

        public HelpSectionLargeData GetPrevHelpSection()
        {
            return this.GetOffsetHelpSection(-1);
        }

        /// <summary>
        /// Loads the whole section list for helpId on each call. A result equal to this section is
        /// also turned into null, so callers never receive the current section as its own neighbor.
        /// </summary>
        private HelpSectionLargeData GetOffsetHelpSection(int offset)
        {
            List<HelpSectionLargeData> sections = MasterDataManager.GetHelpSections(helpId);
            HelpSectionLargeData section = DataUtil.Find(this, offset, sections, false);
            return section != null && (section != this) ? section : null;
        }
    }
}
