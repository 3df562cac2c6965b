/*
 * Describes a GET to game/update_info as constant data with no signature. Session, game_id and
 * seq_number are all required, the same keys as game/timeline/update under a different path. The
 * table is built once per instance on first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合情報を更新
    ///
    /// 試合情報を更新(途中更新用)。 試合終了までの間に使われる
    /// 
    /// <para>&gt;</para>&gt; @path        game/update_info
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    ///
    /// </summary>
    public class GameUpdateInfoRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/update_info"; }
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
                // Later reads return the stored dictionary, so the three Add calls are not
                // repeated and any caller edit is kept.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // This key is spelled seq_number, as on the timeline update requests, not
                // since_seq_number.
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
