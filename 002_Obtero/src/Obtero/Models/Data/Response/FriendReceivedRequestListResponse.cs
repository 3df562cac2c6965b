/*
 * Decoded page of received friend requests, shaped like the friend list reply: a WithPageEntity
 * pager, friend count info and the request list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendReceivedRequestListResponse : AbstractEntity, WithPageEntity
    {
        private PagerData _pager;

        [JsonProperty("pager")]
        public virtual PagerData pager
        {
            get { return _pager; }
            set { _pager = value; }
        }

        [JsonProperty("friend_num_info")]

        public FriendNumInfoData friendNumInfo;

        /// <summary>
        /// Uses the same key as the sent-request reply, so only the element type tells received
        /// requests from sent ones.
        /// </summary>
        [JsonProperty("user_friend_requests")]

        public List<ReceivedUserFriendRequestData> userFriendRequests;
    }
}
