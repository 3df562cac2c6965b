/*
 * Holds raid attributes that MultiRaidLargeData.GetAttrsData parses from its raw parameters text:
 * character type and id, opponent ids and a life unit.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MultiRaidAttrsData : AbstractEntity
    {
        [JsonProperty("character_type")]
        public Const.CharacterType characterType;

        [JsonProperty("character_id")]
        public int characterId;

        [JsonProperty("opponent_ids")]
        public List<int> opponentIds;

        [JsonProperty("life_unit")]
        public int lifeUnit;
    }
}
