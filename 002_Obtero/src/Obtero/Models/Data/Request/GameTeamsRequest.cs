/*
 * Holds a GET to game/teams as constant data with no signature. A session and a game ID are both
 * required, and the path, method and flag are fixed literals.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// チームスタッツ(リストを返す)
    ///
    /// チームスタッツ
    /// 
    /// <para>&gt;</para>&gt; @path        game/teams
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    ///
    /// </summary>
    public class GameTeamsRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/teams"; }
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
                // The first read creates and stores the table, and every later read returns that
                // same dictionary, so it is shared across readers.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // These are the same two required keys as in the shown, switches and playing info
                // requests.
                _parameterKeys.Add("game_id", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
