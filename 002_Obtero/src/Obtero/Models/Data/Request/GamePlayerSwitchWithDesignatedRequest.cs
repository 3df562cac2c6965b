/*
 * Describes a POST to game/player_switch_with_designated as constant data with no signature. All
 * five parameters, session, seq_number, game_id, player_id and next_inning, are required. It has
 * the table of game/player_switch with player_id added, and that table is built once per instance
 * on first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 交代・放棄 指名打
    ///
    /// 交代・放棄した時に呼ぶAPI
    /// 
    /// <para>&gt;</para>&gt; @path        game/player_switch_with_designated
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 交代するプレイヤーのID
    /// <para>&gt;</para>&gt; player_id
    /// <para>&gt;</para>&gt; 次のイニング
    /// <para>&gt;</para>&gt; next_inning
    ///
    /// </summary>
    public class GamePlayerSwitchWithDesignatedRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/player_switch_with_designated"; }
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
                // The cached dictionary is returned on each later read, so the Add calls run only
                // when it is first created and caller edits persist.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("seq_number", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // player_id is the key that sets this request apart from the plain player switch
                // request.
                _parameterKeys.Add("player_id", Requirement.Required);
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
