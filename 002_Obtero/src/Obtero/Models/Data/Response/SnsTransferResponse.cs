/*
 * Holds the token returned by the SNS transfer call.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class SnsTransferResponse : AbstractEntity
    {
        [JsonProperty ("token")]
        public string token;
    }
}
