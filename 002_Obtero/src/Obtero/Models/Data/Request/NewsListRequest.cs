/*
 * Defines the unsigned GET to "news/list" with Required session and platform_type and two Optional
 * keys, since_id and is_pickup. The table is created lazily on first read and returned as the same
 * instance afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// since_id以降のお知らせのリストを返します
	///            </summary>
	public class NewsListRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "news/list"; }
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
        /// Cache; null until parameterKeys is first read.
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
                // Later reads reuse the stored Dictionary instead of building it again.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // Add throws ArgumentException on a repeated key, so a duplicate here would fail
                // on the first read.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				// since_id and is_pickup are marked Optional, while session and platform_type,
				// added before and after them, are Required.
				this._parameterKeys.Add("since_id", Requirement.Optional);
				this._parameterKeys.Add("is_pickup", Requirement.Optional);
				this._parameterKeys.Add("platform_type", Requirement.Required);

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
