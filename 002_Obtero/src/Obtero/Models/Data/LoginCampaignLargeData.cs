using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0019 ログインキャンペーンマスタ/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.login_campaigns
	/// 対応Model名:Obtero.Models.LoginCampaignLargeData</summary>
	[Serializable]
	public class LoginCampaignLargeData : AbstractEntity
		, IdentifiableEntity
	{
		private int _id;
		
		/// <summary>
		/// キャンペーンの名前
		/// </summary>
		[JsonProperty("name")]
		public string name;
		/// <summary>
		/// ログインキャンペーンの種類
		/// </summary>
		[JsonProperty("type")]
		public int type;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// ログインキャンペーンの種類
		/// </summary>
		public enum LoginCampaignType
		{
			Normal = 1,//通常
			Beginner = 2,//初心者
			Incentive = 3,//メダルの輝き
		}
	}
}
