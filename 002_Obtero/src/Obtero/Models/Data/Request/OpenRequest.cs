/*
 * Defines the unsigned POST to "push_notification/open", carrying Required session and
 * push_notification_message_type plus an Optional reserved_push_notification_id. The parameter
 * table is created on first read and then reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// プッシュ通知メッセージを開きます
	///            </summary>
	public class OpenRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "push_notification/open"; }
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
        /// Null before the first read of parameterKeys; the cached table after.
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
                // Returns the stored Dictionary, so the three Add calls run only once per
                // instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // A duplicated name in these Add calls would throw ArgumentException at this
                // point.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("push_notification_message_type", Requirement.Required);
				// reserved_push_notification_id is the only Optional key here.
				this._parameterKeys.Add("reserved_push_notification_id", Requirement.Optional);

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
