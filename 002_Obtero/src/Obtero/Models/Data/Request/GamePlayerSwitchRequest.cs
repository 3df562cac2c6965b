/*
 * Describes a POST to game/player_switch as constant data with no signature. It requires a
 * session, seq_number, game_id and next_inning; the designated variant sends the same keys plus
 * player_id. The table is the only state and is built lazily.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 交代・放棄
    ///
    /// 交代・放棄した時に呼ぶAPI
    /// 
    /// <para>&gt;</para>&gt; @path        game/player_switch
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 次のイニング
    /// <para>&gt;</para>&gt; next_inning
    ///
    /// </summary>
    public class GamePlayerSwitchRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/player_switch"; }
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
                // After the first read the stored dictionary is handed back as is, so callers
                // share one table per instance and see each other's edits.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("seq_number", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // next_inning appears alongside seq_number and game_id here, as in the set_skill
                // and yell requests.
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
