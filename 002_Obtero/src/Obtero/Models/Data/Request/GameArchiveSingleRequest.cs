/*
 * Describes a GET to game/archive/single as constant data with no signature, taking a session and
 * a season ID that are both required. It differs from the archive list request only in its path
 * and in season_id being required.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// シーズンの成績
    ///
    /// 年次ごとの成績
    /// 
    /// <para>&gt;</para>&gt; @path        game/archive/single
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; シーズンID
    /// <para>&gt;</para>&gt; season_id
    ///
    /// </summary>
    public class GameArchiveSingleRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/archive/single"; }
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
                // Caching keeps one dictionary per instance, so changes a caller makes to the
                // returned table last for the object's life.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // This key is Required here, whereas the list request marks the same key Optional.
                _parameterKeys.Add("season_id", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
