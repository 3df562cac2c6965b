/*
 * Decoded list of season game archives; GameArchiveSingleResponse holds one archive of the same
 * type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;
namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameArchiveListResponse : AbstractEntity
    {
        [JsonProperty("game_archives")]
        public List<SeasonGameArchiveData> gameArchives;
    }
}
