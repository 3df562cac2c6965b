/*
 * Describes a GET to game/timeline/yell_history as constant data with no signature. session and
 * game_id are required and page is optional, so a caller may leave the page out. The parameter
 * table is built on first read and reused.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合の歓声データ取得
    ///
    /// 試合が終了するまで定期的にリクエストする
    /// 
    /// <para>&gt;</para>&gt; @path        game/timeline/yell_history
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ページ
    /// <para>&gt;</para>&gt; page
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    ///
    /// </summary>
    public class GameYellDTHistoryRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/timeline/yell_history"; }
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
                // The null check returns the cached dictionary after the first read, so every
                // reader of this instance shares one table.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // This is the only Optional key here, and it sits between the two Required ones.
                _parameterKeys.Add("page", Requirement.Optional);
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
