/*
 * Describes a GET to game/timeline/update as constant data with no signature. Its session, game_id
 * and seq_number parameters are all required, and the live update request uses the same three keys
 * and adds my_team_id.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合の詳細データ取得
    ///
    /// リプレイ用の詳細データ取得
    /// 
    /// <para>&gt;</para>&gt; @path        game/timeline/update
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
    public class GameDTUpdateRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/timeline/update"; }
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
                // Once the table exists it is returned unchanged, so it is built once per instance
                // and shared with every caller.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // This key is seq_number, not the since_seq_number key of the history requests.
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
