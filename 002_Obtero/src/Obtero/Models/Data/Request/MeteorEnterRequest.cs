/*
 * Describes the POST to "meteor/enter", which sends session, event_id, player_id and format_flag,
 * all Required, and needs no signature. format_flag appears in no other request in this set.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    public class MeteorEnterRequest : AbstractRequest
    {
        /// <summary>
        /// パス
        /// ベースURL以下のパスを指定
        /// </summary>
        public override string path
        {
            get { return "meteor/enter"; }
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
        /// Null until the getter first builds the table, then holds it for reuse.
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
                // Once cached, the same Dictionary is returned, so the four Add calls run at most
                // once per instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }

                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
                this._parameterKeys.Add("event_id", Requirement.Required);
                this._parameterKeys.Add("player_id", Requirement.Required);
                this._parameterKeys.Add("format_flag", Requirement.Required);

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
            // False, like MeteorBossStartRequest and unlike the other meteor requests here.
            get { return false; }
        }
    }
}
