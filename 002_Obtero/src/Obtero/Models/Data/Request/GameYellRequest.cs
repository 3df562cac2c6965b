/*
 * Describes a POST to game/yell as constant data with no signature. Its five required parameters
 * are session, player_id, seq_number, game_id and next_inning, the same key set as the designated
 * player switch request. The parameter table is the only state and is built on first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 歓声を送る
    ///
    /// 歓声を送信する
    /// 
    /// <para>&gt;</para>&gt; @path        game/yell
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; プレイヤーID
    /// <para>&gt;</para>&gt; player_id
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 次のイニング
    /// <para>&gt;</para>&gt; next_inning
    ///
    /// </summary>
    public class GameYellRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/yell"; }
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
                // After the first read the stored dictionary is returned unchanged, so the five
                // Add calls are not repeated and caller edits persist.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // player_id is required here, unlike the plain player switch request, which has no
                // such key.
                _parameterKeys.Add("player_id", Requirement.Required);
                _parameterKeys.Add("seq_number", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                _parameterKeys.Add("next_inning", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
