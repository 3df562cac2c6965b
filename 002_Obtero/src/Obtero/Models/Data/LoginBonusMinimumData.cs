/*
 * Key-only login bonus row holding just the id read from "id", satisfying IdentifiableEntity;
 * LoginBonusLargeData extends it and its Merge copies this id across.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0020 ログインボーナスマスタ/KEY/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.login_bonuses
	/// 対応Model名:Obtero.Models.LoginBonusMinimumData</summary>
	[Serializable]
	public class LoginBonusMinimumData : AbstractEntity
		, IdentifiableEntity
	{
		private int _id;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
	}
}
