/*
 * Holds a list of team candidate info plus a pager. The class implements WithPageEntity and
 * exposes the pager as a virtual property over a private field, the same shape as
 * TeamMemberListRequestResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamListCandidateInfoResponse : AbstractEntity, WithPageEntity
    {
        private PagerData _pager;
        
        [JsonProperty ("candidate_list_info")]
        public List<TeamCandidateInfo> candidateListInfo;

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
