/*
 * Holds a GET to game/innings as constant data with no signature. It requires a session, a game ID
 * and play_at_inning. The parameter table is created on first read and kept, while the path,
 * method and signature flag are fixed literals.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合の指定のイニングの情報
    ///
    /// 試合の一部のイニングを取り出す
    /// 
    /// <para>&gt;</para>&gt; @path        game/innings
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 取得最大イニング
    /// <para>&gt;</para>&gt; play_at_inning
    ///
    /// </summary>
    public class GameInningsRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/innings"; }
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
                // Caching makes every read after the first return the same dictionary, so any
                // entry a caller adds stays with this instance.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // This key is Required like the other two, so the table has no optional entries.
                _parameterKeys.Add("play_at_inning", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
