/*
 * Defines the signed POST to "meteor/boss/refill_ball" and the six parameter names it declares,
 * all Required. Path, method and signature flag are constants, while the parameter table is built
 * once per instance and then reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// ボールを回復する。
    /// </summary>
    public class MeteorBossRefillBallRequest : AbstractRequest
    {
        /// <summary>
        /// パス
        /// ベースURL以下のパスを指定
        /// </summary>
        public override string path
        {
            get { return "meteor/boss/refill_ball"; }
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
        /// Null until parameterKeys is first read; after that it holds the cached table.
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
                // Returning the cached instance means the six Add calls below run at most once per
                // request object.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }

                // Add throws ArgumentException on a repeated key, so a duplicated name in this
                // list fails on the first read of parameterKeys, not when the object is created.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("meteor_result", Requirement.Required);
				this._parameterKeys.Add("meteor_token", Requirement.Required);
				this._parameterKeys.Add("remain_life", Requirement.Required);
				this._parameterKeys.Add("event_id", Requirement.Required);
				this._parameterKeys.Add("meteor_refill_ball_id", Requirement.Required);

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
