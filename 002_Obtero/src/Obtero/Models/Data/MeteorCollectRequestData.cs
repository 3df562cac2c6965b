/*
 * Wraps one MeteorResultData under the meteor_result key, so the result serializes as a nested
 * JSON object.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorCollectRequestData : AbstractEntity
    {
        [JsonProperty("meteor_result")]
        public MeteorResultData meteorResult;
    }
}
