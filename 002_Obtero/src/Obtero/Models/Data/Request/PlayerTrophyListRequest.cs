/*
 * Defines an unsigned GET call to "player_trophy/list". It takes a required session and player_id
 * and an optional page.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class PlayerTrophyListRequest : AbstractRequest
    {
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>
        /// The path starts with "player_trophy" rather than the "player/" prefix used by the other
        /// player calls here.
        /// </summary>
        public override string path { get { return "player_trophy/list"; } }

        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }

        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The table is cached after the first read.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // page is the only Optional key. Keys are added in the order session, page,
                // player_id, but lookup by key does not depend on that order.
                _parameterKeys.Add("page", Requirement.Optional);
                _parameterKeys.Add("player_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired { get { return false; } }
    }
}
