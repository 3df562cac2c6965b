/*
 * Describes the unsigned POST to "player/change_syllable", where only session is Required and both
 * syllable and player_id are Optional. parameterKeys builds the table once and reuses it.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// playerのシラブルを変更します
	///            </summary>
	public class PlayerChangeSyllableRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "player/change_syllable"; }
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
        /// Null until the first read of parameterKeys.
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
                // Later reads return this stored instance without adding the keys again.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // A repeated key in the Add calls below would throw ArgumentException here on
                // first access.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				// syllable is Optional, unlike name in PlayerChangeNameRequest, which is Required.
				this._parameterKeys.Add("syllable", Requirement.Optional);
				this._parameterKeys.Add("player_id", Requirement.Optional);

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
