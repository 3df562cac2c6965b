/*
 * Describes a GET to game/timeline/live_history as constant data with no signature. Its four
 * required parameters are session, game_id, since_seq_number and my_team_id; compared with
 * game/timeline/history, it only adds my_team_id. The parameter table is the only state and is
 * built on first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合のライブDT履歴
    ///
    /// 試合中の詳細データ履歴を全て取得
    /// 
    /// <para>&gt;</para>&gt; @path        game/timeline/live_history
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 前回の見た打順
    /// <para>&gt;</para>&gt; since_seq_number
    /// <para>&gt;</para>&gt; 自分のチームID
    /// <para>&gt;</para>&gt; my_team_id
    ///
    /// </summary>
    public class GameDTLiveHistoryRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/timeline/live_history"; }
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
                // Returning the cached dictionary keeps one instance per request object, so a
                // caller that edits it changes what every later read sees.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                _parameterKeys.Add("since_seq_number", Requirement.Required);
                // my_team_id is the one key this request has beyond the plain history request.
                _parameterKeys.Add("my_team_id", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
