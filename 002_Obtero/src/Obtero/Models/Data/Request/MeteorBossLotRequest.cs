/*
 * Defines the POST call to "meteor/boss/lot" as an AbstractRequest subclass, with a fixed path,
 * method and signature flag plus a table of parameter names and their Requirement. The table is
 * built on the first read of parameterKeys, and that same Dictionary instance is returned on every
 * later read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    public class MeteorBossLotRequest : AbstractRequest
    {
        /// <summary>
        /// パス
        /// ベースURL以下のパスを指定
        /// </summary>
        public override string path
        {
            get { return "meteor/boss/lot"; }
        }

        /// <summary>
        /// リクエストメソッド
        /// RequestMethodを指定
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>
        /// Cache for parameterKeys. It stays null until the getter first runs, then holds the one
        /// table this instance reuses.
        /// </summary>
        Dictionary<string, Requirement> _parameterKeys = null;

        /// <summary>
        /// リクエストパラメータ名とRequirement
        /// (※指定しないパラメータはOptionalとみなして送信しません)
        /// </summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads skip construction, so any change a caller makes to the returned
                // Dictionary is seen by every later read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }

                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("meteor_result", Requirement.Required);
				this._parameterKeys.Add("event_id", Requirement.Required);
				this._parameterKeys.Add("lot_count", Requirement.Required);
				this._parameterKeys.Add("current_user_event_fever_point", Requirement.Required);
				// Of the seven keys, only this one is Optional; the other six are Required.
				this._parameterKeys.Add("user_fever_expired_at", Requirement.Optional);
				this._parameterKeys.Add("reserved_destroyed_meteor_bricks", Requirement.Required);

                return this._parameterKeys;
            }
        }

        /// <summary>
        /// 署名の必要有無(将来的な削除予定)
        /// 必要有りならリクエストURL末尾に"/"を追加し
        /// isSignatureRequired = trueにする
        /// </summary>
        public override bool isSignatureRequired
        {
            get { return true; }
        }
    }
}
