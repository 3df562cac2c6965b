/*
 * Describes the unsigned GET to "ping", which declares no parameters at all. parameterKeys still
 * returns a cached, empty Dictionary rather than null.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// Pingリクエスト
	///            </summary>
	public class PingRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "ping"; }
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
        /// Null until the first read; after that, the empty table.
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
                // The empty instance is cached like the others, so every read returns the same
                // object.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // No keys are added, not even session; every other request here except
                // PlayerListRequest declares session.
                this._parameterKeys = new Dictionary<string, Requirement>();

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
