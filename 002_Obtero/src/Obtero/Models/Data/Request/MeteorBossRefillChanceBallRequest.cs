/*
 * Declares the signed POST to "meteor/boss/refill_chance_ball" with five Required parameters. It
 * declares the same five keys as MeteorBossUpdateInfoRequest and differs only in path.
 * parameterKeys is filled once per instance and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    public class MeteorBossRefillChanceBallRequest : AbstractRequest
    {
        /// <summary>
        /// パス
        /// ベースURL以下のパスを指定
        /// </summary>
        public override string path
        {
            get { return "meteor/boss/refill_chance_ball"; }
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
        /// Holds the table after the first read of parameterKeys; null before that.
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
                // On every read after the first, the cached Dictionary is returned as is, so edits
                // made through the returned reference persist.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }

                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("meteor_result", Requirement.Required);
				this._parameterKeys.Add("meteor_token", Requirement.Required);
				this._parameterKeys.Add("remain_life", Requirement.Required);
				// No Optional entries here; every key is marked Required.
				this._parameterKeys.Add("event_id", Requirement.Required);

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
            // True, whereas MeteorBossStartRequest returns false.
            get { return true; }
        }
    }
}
