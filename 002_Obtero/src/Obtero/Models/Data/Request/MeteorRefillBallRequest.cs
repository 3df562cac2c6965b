/*
 * Defines the signed POST to "meteor/refill_ball" with four Required keys: session, meteor_result,
 * event_id and meteor_refill_ball_id. MeteorBossRefillBallRequest declares these keys plus
 * meteor_token and remain_life. The table is built on first read and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// ボールアイテム回復
	/// </summary>
	public class MeteorRefillBallRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "meteor/refill_ball"; }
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
        /// Cached parameter table; null before the first access.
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
                // Later reads return this stored instance instead of a new Dictionary.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // Repeating a key in the Add calls below would make Add throw ArgumentException on
                // this first read.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("meteor_result", Requirement.Required);
				this._parameterKeys.Add("event_id", Requirement.Required);
				this._parameterKeys.Add("meteor_refill_ball_id", Requirement.Required);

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
