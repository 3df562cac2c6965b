/*
 * Counts of yells received and sent, read from JSON; both stay 0 when absent.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GameYellInfoData : AbstractEntity
    {
        [JsonProperty("received_count")] public int receivedCount;
        [JsonProperty("send_count")] public int sendCount;

    }
}
