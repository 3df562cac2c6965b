/*
 * Describes the unsigned GET to "news/detail", which sends session and news_id, both Required.
 * parameterKeys builds the two-entry table on first read and caches it in _parameterKeys.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// お知らせ詳細情報を返します
	///            </summary>
	public class NewsDetailRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "news/detail"; }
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
        /// Null until parameterKeys is first read; the cached table after that.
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
                // Returning the stored instance means the table is shared, so edits a caller makes
                // persist across reads.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				// Takes a single news_id, whereas NewsPickupRequest takes the plural news_ids key.
				this._parameterKeys.Add("news_id", Requirement.Required);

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
