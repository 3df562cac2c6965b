/*
 * Defines the unsigned POST to "player/change_name" with Required session and name and an Optional
 * player_id. The parameter table is created on first read, and the cached instance is returned
 * after that.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// Playerの名前変更を行います
	///            </summary>
	public class PlayerChangeNameRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "player/change_name"; }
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
        /// Cache; null until parameterKeys first runs.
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
                // Skips rebuilding once cached, so everything that reads this instance shares the
                // table.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                // Add throws ArgumentException on a repeated key, and that would surface on this
                // first read.
                this._parameterKeys = new Dictionary<string, Requirement>();
                this._parameterKeys.Add("session", Requirement.Required);
				this._parameterKeys.Add("name", Requirement.Required);
				// player_id is Optional here but Required in MeteorEnterRequest.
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
