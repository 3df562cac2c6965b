/*
 * Defines the signed POST to "meteor/consume_item" with four Required keys: session,
 * meteor_result, event_id and item_id. The parameter table is built lazily, once per instance.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// アイテム消化
    /// </summary>
    public class MeteorConsumeItemRequest : AbstractRequest
    {
        /// <summary>
        /// パス
        /// ベースURL以下のパスを指定
        /// </summary>
        public override string path
        {
            get { return "meteor/consume_item"; }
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
        /// Cache for the parameter table. It stays null until parameterKeys is first read, then is
        /// reused.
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
                // Returning early keeps the table a single shared instance, so callers that modify
                // it affect later reads.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // Built fresh only on the first read; a duplicate key in the Add calls below would
                // throw ArgumentException here.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
                this._parameterKeys.Add("meteor_result", Requirement.Required);
                this._parameterKeys.Add("event_id", Requirement.Required);
                // item_id is the one key this request adds to the session, meteor_result and
                // event_id set that MeteorCollectRequest uses.
                this._parameterKeys.Add("item_id", Requirement.Required);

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
