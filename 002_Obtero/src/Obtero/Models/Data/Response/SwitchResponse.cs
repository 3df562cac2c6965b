/*
 * Holds the local push schedule list returned by the switch call; it stays null when the key is
 * absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class SwitchResponse : AbstractEntity
    {
        [JsonProperty ("local_push_schedule")]
        public List<LocalPushScheduleLargeData> localPushSchedule;
    }
}
