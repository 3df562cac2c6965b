/*
 * Describes the unsigned POST to "order_wish/submit" with three Required keys: session, position
 * and batting_number. parameterKeys creates the table once per instance and returns the cached
 * Dictionary on later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 順番希望受付に答えて、希望を提出します
	///            </summary>
	public class OrderWishSubmitRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "order_wish/submit"; }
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
        /// Cache; null before parameterKeys is first read.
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
                // Returns early so the Add calls run at most once per instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                this._parameterKeys = new Dictionary<string, Requirement>();
                // Both position and batting_number must be supplied along with session; nothing
                // here is Optional.
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("position", Requirement.Required);
				this._parameterKeys.Add("batting_number", Requirement.Required);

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
