/*
 * Describes a GET to game/switches as constant data with no signature, with a required session and
 * game ID. Only the path distinguishes it from the playing info, shown and teams requests.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ゲームで使用できるスキル(リストを返す)
    ///
    /// ゲーム中に出せるスキルを返すAPI
    /// 
    /// <para>&gt;</para>&gt; @path        game/switches
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    ///
    /// </summary>
    public class GameSwitchesRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/switches"; }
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
                // The table is built on the first read and cached; later reads return the same
                // dictionary, so changes a caller makes persist.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Dictionary.Add throws on a repeated key, so each name may be listed once.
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
