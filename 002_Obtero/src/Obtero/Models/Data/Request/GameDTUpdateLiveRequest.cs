/*
 * Describes a GET to game/timeline/update_live as constant data with no signature. It requires a
 * session, a game ID, seq_number and my_team_id, and it matches game/timeline/update except for
 * the added my_team_id. The parameter table is the only state and is created on first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合情報を更新（ライブ状態）
    ///
    /// 詳細データ取得
    /// 
    /// <para>&gt;</para>&gt; @path        game/timeline/update_live
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    /// <para>&gt;</para>&gt; 自分のチームID
    /// <para>&gt;</para>&gt; my_team_id
    ///
    /// </summary>
    public class GameDTUpdateLiveRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/timeline/update_live"; }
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
                // The table is cached, so later reads return the same dictionary instance and the
                // entries are added only when it is first built.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                _parameterKeys.Add("seq_number", Requirement.Required);
                // This is the key that sets this request apart from the plain timeline update
                // request.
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
