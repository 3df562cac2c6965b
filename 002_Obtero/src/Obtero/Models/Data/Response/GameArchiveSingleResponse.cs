/*
 * Decoded single season game archive, the one-item counterpart of the archive list reply.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;
namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameArchiveSingleResponse : AbstractEntity
    {
        [JsonProperty("game_archive")]
        public SeasonGameArchiveData gameArchive;
    }
}
