/*
 * Defines the unsigned GET to "mypage" with four Required keys: session, os_type, platform_type
 * and is_today_news_pop_up. The parameter table is built once per instance on the first read of
 * parameterKeys and then reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// マイページデータを返します
	/// </summary>
	public class MyPageRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "mypage"; }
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
        /// Cache for the parameter table; null before the first read.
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
                // The early return keeps a single Dictionary per instance, shared by every caller.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // A repeated key in these Add calls would throw ArgumentException on first access.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("os_type", Requirement.Required);
				// platform_type is also Required by NewsListRequest and NewsPickupRequest.
				this._parameterKeys.Add("platform_type", Requirement.Required);
				this._parameterKeys.Add("is_today_news_pop_up", Requirement.Required);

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
