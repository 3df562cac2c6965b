/*
 * Describes a GET to game/timeline/history as constant data with no signature. It takes a session,
 * a game ID and since_seq_number, all required; the live history request uses the same game and
 * since keys and adds a team ID.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合の詳細データ履歴を取得(リストを返す)
    ///
    /// 一定の打順以降の詳細データを全て取得
    /// 
    /// <para>&gt;</para>&gt; @path        game/timeline/history
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 前回の見た打順
    /// <para>&gt;</para>&gt; since_seq_number
    ///
    /// </summary>
    public class GameDTHistoryRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/timeline/history"; }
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
                // The stored table is returned on every read after the first, so it is built once
                // per instance and shared by all readers of it.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // This key is spelled since_seq_number, unlike the seq_number key used by the
                // timeline update requests.
                _parameterKeys.Add("since_seq_number", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
