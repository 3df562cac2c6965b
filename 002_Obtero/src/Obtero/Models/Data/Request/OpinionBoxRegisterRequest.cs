/*
 * Describes the unsigned POST to "opinion_box/register", which sends session, categories and
 * message, all Required. The parameter table is built on the first read of parameterKeys and
 * returned as the same instance afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 意見箱機能では、質問や不具合報告を送信することができます
	///            </summary>
	public class OpinionBoxRegisterRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "opinion_box/register"; }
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
        /// Cache for the table; null until parameterKeys is read.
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
                // Later reads skip the Add calls and return the shared Dictionary, so any edits
                // persist.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				// Both categories and message are Required; no Optional keys are declared.
				this._parameterKeys.Add("categories", Requirement.Required);
				this._parameterKeys.Add("message", Requirement.Required);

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
