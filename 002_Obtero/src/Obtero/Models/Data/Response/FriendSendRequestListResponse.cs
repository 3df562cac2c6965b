/*
 * Decoded page of sent friend requests, with the same pager and count members as the
 * received-request reply.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendSendRequestListResponse : AbstractEntity, WithPageEntity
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
        /// Same key as in FriendReceivedRequestListResponse, but the elements here are
        /// SendUserFriendRequestData.
        /// </summary>
        [JsonProperty("user_friend_requests")]

        public List<SendUserFriendRequestData> userFriendRequests;
    }
}
