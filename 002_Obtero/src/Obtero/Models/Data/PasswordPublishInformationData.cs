/*
 * Holds the account's password-publish status from JSON: a suspension-warning day count, the
 * registration time, two flags read through BoolConverter and a list of token entries.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PasswordPublishInformationData : AbstractEntity {
        [JsonProperty("warning_suspended_days")]
        public int warningSuspendedDays;

        [JsonProperty("registered_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime registeredAt;

        [JsonProperty("is_published_password")]
        [JsonConverter(typeof(BoolConverter))]
        public bool isPublishedPassword;

        [JsonProperty("has_sns_token")]
        [JsonConverter(typeof(BoolConverter))]
        public bool hasSnsToken;

        /// <summary>
        /// Uses no converter, unlike the flag above; a missing key leaves the list null.
        /// </summary>
        [JsonProperty("has_sns_tokens")]
        public List<SnsTokenData> hasSnsTokens;

        public PasswordPublishInformationData()
        {
        }
    }
}
