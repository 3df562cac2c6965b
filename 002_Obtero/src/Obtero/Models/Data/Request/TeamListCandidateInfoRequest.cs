/*
 * Describes the backend call to team/list_candidate_info, sent with GET, and it reports that no
 * signature is needed. Its key table marks session Required and kana and block_id Optional.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamListCandidateInfoRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read; after that it keeps the three-entry table.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamListCandidateInfoRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/list_candidate_info";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // The same dictionary is returned on each read after the first. The three Add
                // calls run once per instance and cannot hit a duplicate key.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("kana", AbstractRequest.Requirement.Optional);
                // kana and block_id are both Optional, which leaves session as the only Required
                // key.
                _parameterKeys.Add("block_id", AbstractRequest.Requirement.Optional);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}
