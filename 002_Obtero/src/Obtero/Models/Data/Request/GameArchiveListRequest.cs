/*
 * Describes a GET to game/archive/list as constant data with no signature. The session is required
 * and season_id is optional, the reverse of game/archive/single, where season_id must be given.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// シーズンごとの成績
    ///
    /// 年次ごとの成績
    /// 
    /// <para>&gt;</para>&gt; @path        game/archive/list
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; シーズンID
    /// <para>&gt;</para>&gt; season_id
    ///
    /// </summary>
    public class GameArchiveListRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/archive/list"; }
        }
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.GET; }
        }
		
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The first read builds and stores the table; every later read returns that stored
                // dictionary, so the Add calls run once per instance.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // This key is marked Optional, unlike the Required season_id on the single-season
                // request.
                _parameterKeys.Add("season_id", Requirement.Optional);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
