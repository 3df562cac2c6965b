/*
 * Describes the unsigned POST to "player/recover_stamina", whose only declared parameter is the
 * Required session key. The one-entry table is created on the first read of parameterKeys and
 * cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// スタミナ回復メソッドを呼び出します
	///            </summary>
	public class PlayerRecoverStaminaRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "player/recover_stamina"; }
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
        /// Cache; stays null until parameterKeys is read.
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
                // Later reads reuse the stored instance, so edits a caller makes to it persist.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                this._parameterKeys = new Dictionary<string, Requirement>();
                // A POST with only session, unlike GET requests with the same single key, such as
                // MissionListRequest.
                this._parameterKeys.Add("session", Requirement.Required);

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
