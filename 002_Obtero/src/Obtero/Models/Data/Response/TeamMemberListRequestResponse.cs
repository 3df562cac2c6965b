/*
 * Holds the member request entries from list_info plus a pager. Like
 * TeamListCandidateInfoResponse, it implements WithPageEntity, with pager as a virtual property
 * over a private field that Json.NET fills through the setter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamMemberListRequestResponse : AbstractEntity, WithPageEntity
    {
        private PagerData _pager;
        
        [JsonProperty ("list_info")]
        public List<TeamMemberRequestData> listInfo;

        [JsonProperty ("pager")]
        public virtual PagerData pager {
            get {
                return _pager;
            }
            set {
                _pager = value;
            }
        }
    }
}
