/*
 * Describes a GET to game/shown as constant data with no signature, taking a session and a game
 * ID, both required. The path, method and signature flag are literals, and the parameter table is
 * the only state.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合の詳細情報
    ///
    /// 試合の詳細情報
    /// 
    /// <para>&gt;</para>&gt; @path        game/shown
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    ///
    /// </summary>
    public class GameShownRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/shown"; }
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
                // After the first read the stored dictionary is returned, so it is built once per
                // instance and shared by every reader.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // game_id is Required, so the table has no optional entries.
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
