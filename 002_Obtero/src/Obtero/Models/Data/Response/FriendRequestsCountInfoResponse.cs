/*
 * Decoded pair of friend request counts, sent and received, and either one stays 0 when its key is
 * missing.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendRequestsCountInfoResponse : AbstractEntity
    {
        [JsonProperty("sent_requests_count")]

        public Int32 sentRequestsCount;

        [JsonProperty("received_requests_count")]

        public Int32 receivedRequestsCount;
    }
}
