/*
 * Maps a user's login campaign id and day count from JSON. The campaign's bonus list is fetched
 * from MasterDataManager on every call, and GetTodayBonus and GetLoginBonus search it for the
 * entry whose loginDays matches.
 */
#pragma warning disable 0414
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Common;
namespace Obtero.Models.Data
{
	[Serializable]	
	public class UserLoginLargeData : AbstractEntity, 
		LoginCampaignEntity
	{
		#region プロパティ
		[JsonProperty("login_days_count")]
		public int loginDaysCount;
		#endregion

		#region LoginCampaignEntity
		int _loginCampaignId;

		[JsonProperty("login_campaign_id")]
		public virtual int loginCampaignId
		{
			get {
				return _loginCampaignId; 	 		
			} 
			set {
				_loginCampaignId = value; 			
			} 
		}
		#endregion LoginCampaignEntity

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public  UserLoginLargeData()
		 : base() {}

		/// <summary>
		/// ログインボーナス設定情報取得
		/// </summary>
		public List<LoginBonusLargeData> GetLoginBonusList()
		{
			return MasterDataManager.GetLoginBonusList(this.loginCampaignId);
		}

		/// <summary>
		/// 現在進捗日数のログインボーナスデータを取得
		/// </summary>
		public LoginBonusLargeData GetTodayBonus()
		{
			// List.Find returns null when no entry has loginDays equal to loginDaysCount.
			return this.GetLoginBonusList().Find(m => m.loginDays == this.loginDaysCount);
		}

		/// <summary>
		/// 指定位置のログインボーナスデータを取得
		/// </summary>
		public LoginBonusLargeData GetLoginBonus(int day)
		{
			// day is matched against loginDays as given, using the same numbering as
			// loginDaysCount.
			return this.GetLoginBonusList().Find(m => m.loginDays == day);
		}
	}
}
