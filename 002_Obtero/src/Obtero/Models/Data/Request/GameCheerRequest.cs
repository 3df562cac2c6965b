/*
 * Holds a POST to game/cheer as constant data with no signature. Its four parameters, session,
 * game_id, team_id and seq_number, are all marked required. The path, method and signature flag
 * are literals, and the parameter table is the only state, built on first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 応援する
    ///
    /// チームを応援する
    /// 
    /// <para>&gt;</para>&gt; @path        game/cheer
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; チームID
    /// <para>&gt;</para>&gt; team_id
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    ///
    /// </summary>
    public class GameCheerRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/cheer"; }
        }
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.POST; }
        }
		
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Once built, the stored dictionary is returned as is, so later reads see the same
                // instance along with any edits a caller made to it.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                _parameterKeys.Add("team_id", Requirement.Required);
                // All four keys use Requirement.Required; this table has no optional entry.
                _parameterKeys.Add("seq_number", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
