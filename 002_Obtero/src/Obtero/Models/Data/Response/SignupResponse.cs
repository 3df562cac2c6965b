/*
 * Holds the token and invitation status returned by sign-up.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class SignupResponse : AbstractEntity
    {
        [JsonProperty ("token")]
        public string token;

        [JsonProperty ("invited_status")]
        public int invitedStatus;

        /// <summary>
        /// Casts the raw int without validation: 2 yields Fail, while 0, the value when
        /// invited_status is absent, yields an unnamed enum value instead of throwing.
        /// </summary>
        public InvitedStatusCode invitedStatusCode {
            get {
                return (InvitedStatusCode)invitedStatus;
            }
        }

        public enum InvitedStatusCode
        {
            Success = 1,
            Fail = 2,
            NotInput = 3,
        }
    }
}
