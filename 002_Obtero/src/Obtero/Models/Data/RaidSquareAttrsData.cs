/*
 * Extends CharacterSquareAttrsBase with a list of raid damage values read from raid_damages. Merge
 * copies six base fields from another instance.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// レイドマス属性データ
    /// </summary>
    [Serializable]
    public partial class RaidSquareAttrsData : CharacterSquareAttrsBase
    {

		/// <summary>
    /// レイドダメージ範囲
		/// </summary>
		[JsonProperty("raid_damages")]
		public List<int> raidDamages;
        public RaidSquareAttrsData()
        {
        }

        /// <summary>
        /// Copies the stories, event ID, character type and ID, minigame type and background, but
        /// not raidDamages. A null data throws on the first read.
        /// </summary>
        public virtual void Merge(CharacterSquareAttrsBase data)
        {
            stories = data.stories;
            eventId = data.eventId;
            characterType = data.characterType;
            characterId = data.characterId;
            minigameType = data.minigameType;
            background = data.background;
        }
    }
}
