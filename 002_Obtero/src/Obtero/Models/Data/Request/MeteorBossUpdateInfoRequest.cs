/*
 * Defines the signed POST to "meteor/boss/update_info" with five Required keys: session,
 * meteor_result, meteor_token, remain_life and event_id. parameterKeys builds that table on first
 * access and returns the same instance afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	public class MeteorBossUpdateInfoRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "meteor/boss/update_info"; }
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
        /// Starts null; the parameterKeys getter sets it once, and nothing in this class clears it.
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
                // Skips rebuilding once cached, so every caller shares one Dictionary per request
                // object.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // A repeated key passed to Add would throw ArgumentException on this first read.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("meteor_result", Requirement.Required);
				this._parameterKeys.Add("meteor_token", Requirement.Required);
				this._parameterKeys.Add("remain_life", Requirement.Required);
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
			get { return true; }
		}
	}
}
