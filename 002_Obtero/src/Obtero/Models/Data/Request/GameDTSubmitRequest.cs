/*
 * Describes a POST to game/timeline/submit as constant data with no signature. Of its six
 * parameters, session, action_type, seq_number and game_id are required, while action_id and
 * message are optional. The path, method and signature flag are literal values; the parameter
 * table is built once per instance and then reused.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合情報を更新
    ///
    /// 詳細情報の提出
    /// 
    /// <para>&gt;</para>&gt; @path        game/timeline/submit
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; 操作タイプ
    /// <para>&gt;</para>&gt; action_type
    /// <para>&gt;</para>&gt; 操作ID
    /// <para>&gt;</para>&gt; action_id
    /// <para>&gt;</para>&gt; メッセージ
    /// <para>&gt;</para>&gt; message
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    ///
    /// </summary>
    public class GameDTSubmitRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/timeline/submit"; }
        }
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.POST; }
        }
		
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // After the first read the stored dictionary is returned directly, so the six Add
                // calls are not repeated and edits made by a caller persist.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("action_type", Requirement.Required);
                // action_id and message are the only Optional keys in this table.
                _parameterKeys.Add("action_id", Requirement.Optional);
                _parameterKeys.Add("message", Requirement.Optional);
                _parameterKeys.Add("seq_number", Requirement.Required);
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
