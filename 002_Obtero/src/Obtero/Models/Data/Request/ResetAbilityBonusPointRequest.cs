/*
 * Describes a POST call to "player/reset_ability_bonus_point". It needs two Required keys,
 * "session" and "player_id", and no signature. The key table is built lazily and then reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// ゴッズ再分配APIリクエストを表すクラス.
    /// </summary>
    public class ResetAbilityBonusPointRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys first runs, then the same dictionary for every later read.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "player/reset_ability_bonus_point";
            }
        }

        /// <summary>
        /// POST, where several sibling requests in this namespace use GET.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // The cached table is returned as is, so the key list is built only once per
                // instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                // Dictionary.Add throws on a repeated key, so each key name may be added only once
                // in this list.
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("player_id", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Marked as not needing a signature.
        /// </summary>
        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}
