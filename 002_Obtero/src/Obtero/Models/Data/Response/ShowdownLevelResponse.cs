/*
 * Holds the single showdown level integer returned by the server.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownLevelResponse : AbstractEntity
    {
        [JsonProperty ("level")]
        public int level;
    }
}
