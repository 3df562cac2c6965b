/*
 * Defines the unsigned GET to "player/list" with a single Required user_id key. It is the only
 * request here that declares user_id and leaves out session. The table is built on first read and
 * cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// Playerのリストを取得します
    ///            </summary>
    public class PlayerListRequest : AbstractRequest
    {
        /// <summary>
        /// パス
        /// ベースURL以下のパスを指定
        /// </summary>
        public override string path
        {
            get { return "player/list"; }
        }

        /// <summary>
        /// リクエストメソッド
        /// RequestMethodを指定
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>
        /// Null until parameterKeys first builds the table.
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
                // Returns the cached Dictionary on every later read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }

                this._parameterKeys = new Dictionary<string, Requirement>();
                // Once built, the table holds this one entry unless a caller adds to the shared
                // instance.
                this._parameterKeys.Add("user_id", Requirement.Required);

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
            get { return false; }
        }
    }
}
