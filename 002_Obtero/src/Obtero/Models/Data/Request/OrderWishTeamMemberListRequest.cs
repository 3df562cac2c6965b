/*
 * Defines the unsigned GET to "order_wish/team_member_list", declaring only the Required session
 * key. The table is created lazily on first read and cached for the instance.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using UnityEngine;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 自分の所属するチームのメンバーのリストと投票者一覧を返すAPIです
	///            </summary>
	public class OrderWishTeamMemberListRequest : AbstractRequest
	{
		/// <summary>
		/// パス
		/// ベースURL以下のパスを指定
		/// </summary>
		public override string path
		{
			get { return "order_wish/team_member_list"; }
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
        /// Null until parameterKeys first builds the table.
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
                // Returns the same Dictionary on every later read, so edits a caller makes
                // persist.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                
                this._parameterKeys = new Dictionary<string, Requirement>();
                // Its parameters and flags match OrderWishStatusRequest; only the path differs.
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
