/*
 * Gathers login-time bonus information from one JSON object. This covers the login and daily bonus
 * lists, the user's login record, a name, a beginner flag, and the days and campaign id of the
 * next login bonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class BonusData : AbstractEntity {
		[JsonProperty("login_bonuses")]
		public List<LoginBonusMinimumData> loginBonuses;
		[JsonProperty("daily_bonuses")]
		public List<LoginBonusMinimumData> dailyBonuses;
		[JsonProperty("user_login")]
		public UserLoginLargeData userLogin;
		[JsonProperty("name")]
		public string name;
		/// <summary>
		/// is_beginner is read through the project's BoolConverter.
		/// </summary>
		[JsonProperty("is_beginner"), JsonConverter (typeof (BoolConverter))]
		public bool isBeginner;
		[JsonProperty("next_login_bonus_days")]
		public int nextLoginBonusDays;
		[JsonProperty("next_login_campaign_id")]
		public int nextLoginCampaignId;

		public BonusData() {
		}
	}
}
