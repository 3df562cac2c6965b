/*
 * Describes a GET to game/playing_info as constant data with no signature, taking a session and a
 * game ID, both required. Its parameter table matches those of game/shown, game/switches and
 * game/teams key for key.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合で起こったことを取得
    ///
    /// 試合で起こったことの取得API
    /// 
    /// <para>&gt;</para>&gt; @path        game/playing_info
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    ///
    /// </summary>
    public class GamePlayingInfoRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/playing_info"; }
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
                // The table is made on the first read and stored; each later read returns that
                // same dictionary, edits included.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                // Dictionary.Add throws on a duplicate key, so repeating a name here would fail on
                // the first read.
                _parameterKeys.Add("session", Requirement.Required);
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
