/*
 * Decoded reply holding one user phrase record, and it does not implement the update interface.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameDTUpdatePhraseResponse : AbstractEntity
    {
        [JsonProperty("user_phrase")]

        public UserPhraseLargeData userPhrase;
    }
}
