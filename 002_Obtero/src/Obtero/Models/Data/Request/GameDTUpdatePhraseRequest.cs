/*
 * Describes a POST to chat/phrase/update as constant data with no signature, taking a session,
 * user_phrase_id and phrase, all required. Its path lies under chat/ rather than game/timeline/,
 * unlike the other DT requests.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// チャットフレーズを更新
    ///
    /// メンバーが登録したメッセージを更新
    /// 
    /// <para>&gt;</para>&gt; @path        chat/phrase/update
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; 画面TOP・よく使うメッセージのID
    /// <para>&gt;</para>&gt; user_phrase_id
    /// <para>&gt;</para>&gt; フレーズ
    /// <para>&gt;</para>&gt; phrase
    ///
    /// </summary>
    public class GameDTUpdatePhraseRequest : AbstractRequest
    {
        public override string path
        {
            get { return "chat/phrase/update"; }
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
                // The table is built on the first read and stored; each later read returns that
                // same dictionary, so caller edits carry over.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("user_phrase_id", Requirement.Required);
                // phrase is required as well, so this table has no optional entry.
                _parameterKeys.Add("phrase", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
