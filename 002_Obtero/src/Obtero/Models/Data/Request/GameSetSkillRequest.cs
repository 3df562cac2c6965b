/*
 * Describes a POST to game/set_skill as constant data with no signature. It takes session,
 * skill_id, seq_number, user_game_item_id, game_id and next_inning. Its table has six keys, as
 * many as game/timeline/submit, but every one is required.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// スキルを発動
    ///
    /// スキルを発動した時に呼ぶAPI
    /// 
    /// <para>&gt;</para>&gt; @path        game/set_skill
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; スキルID
    /// <para>&gt;</para>&gt; skill_id
    /// <para>&gt;</para>&gt; 次の打順
    /// <para>&gt;</para>&gt; seq_number
    /// <para>&gt;</para>&gt; ユーザースキルID
    /// <para>&gt;</para>&gt; user_game_item_id
    /// <para>&gt;</para>&gt; ゲームID
    /// <para>&gt;</para>&gt; game_id
    /// <para>&gt;</para>&gt; 次のイニング
    /// <para>&gt;</para>&gt; next_inning
    ///
    /// </summary>
    public class GameSetSkillRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/set_skill"; }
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
                // The null check returns the stored table after the first read, so the six entries
                // are added once and later reads share that dictionary.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("skill_id", Requirement.Required);
                _parameterKeys.Add("seq_number", Requirement.Required);
                // user_game_item_id is required together with skill_id, so neither can be left
                // out.
                _parameterKeys.Add("user_game_item_id", Requirement.Required);
                _parameterKeys.Add("game_id", Requirement.Required);
                // next_inning closes the table, as on the player switch and yell requests.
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
