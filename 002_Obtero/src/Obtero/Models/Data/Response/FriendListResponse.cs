/*
 * Decoded page of friends with friend count info. The pager is a virtual property with the same
 * key and type as in the two friend request list replies, which also implement WithPageEntity.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendListResponse : AbstractEntity, WithPageEntity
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

        [JsonProperty("user_friends")]

        public List<UserFriendData> userFriends;
    }
}
