/*
 * Holds the user's full state from a single user info call: players, avatars, cuties, team, user
 * record, item lists, equipment sets, locked item ids, push switches, tutorial phase and stamina
 * recovery counts. Every field binds one snake_case key through JsonProperty. A key the payload
 * omits leaves its field at the default set here, so list fields can be null rather than empty.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class UserinfoResponse : AbstractEntity
	{
		#region UserinfoResponse_1

		/// <summary>
		/// Null when the key is absent, so callers must check before counting or iterating.
		/// </summary>
		[JsonProperty("players")]
		
		public List<PlayerLargeData> players = default(List<PlayerLargeData>);
		#endregion

		#region UserinfoResponse_2

		[JsonProperty("user_unlocked_avatars")]
		
		public List<UserUnlockedAvatarLargeData> userUnlockedAvatars = default(List<UserUnlockedAvatarLargeData>);
		#endregion

		#region UserinfoResponse_3

		[JsonProperty("user_cuties")]
		
		public List<UserCutieLargeData> userCuties = default(List<UserCutieLargeData>);
		#endregion

		#region UserinfoResponse_4

		[JsonProperty("user_unlocked_cuties")]
		
		public List<UserUnlockedCutieData> userUnlockedCuties = default(List<UserUnlockedCutieData>);
		#endregion

		#region UserinfoResponse_5

		[JsonProperty("cutie_serifs")]
		
		public List<CutieSerifData> cutieSerifs = default(List<CutieSerifData>);
		#endregion

		#region UserinfoResponse_6

		/// <summary>
		/// A single team object; it stays null when the payload has no "team" key.
		/// </summary>
		[JsonProperty("team")]
		
		public TeamLargeData team = default(TeamLargeData);
		#endregion

		#region UserinfoResponse_7

		/// <summary>
		/// Nullable, so an absent or null league id stays null and is not confused with 0.
		/// </summary>
		[JsonProperty("farm_league_id")]
		
		public System.Nullable<int> farmLeagueId = default(System.Nullable<int>);
		#endregion

		#region UserinfoResponse_8

		[JsonProperty("user")]
		
		public UserLargeData user = default(UserLargeData);
		#endregion

		#region UserinfoResponse_9

		[JsonProperty("user_items")]
		
		public List<UserItemLargeData> userItems = default(List<UserItemLargeData>);
		#endregion

		#region UserinfoResponse_10

		[JsonProperty("user_game_items")]
		
		public List<UserGameItemLargeData> userGameItems = default(List<UserGameItemLargeData>);
		#endregion

		#region UserinfoResponse_11

		[JsonProperty("user_extensions")]
		
		public List<UserExtensionLargeData> userExtensions = default(List<UserExtensionLargeData>);
		#endregion

		#region UserinfoResponse_12

		[JsonProperty("user_skill_books")]
		
		public List<UserSkillBookData> userSkillBooks = default(List<UserSkillBookData>);
		#endregion

		#region UserinfoResponse_13

		[JsonProperty("user_cutie_growth_items")]
		
		public List<UserCutieGrowthItemData> userCutieGrowthItems = default(List<UserCutieGrowthItemData>);
		#endregion

		#region UserinfoResponse_14

		/// <summary>
		/// A single progress object sits next to the list of growth items above it; it is null when
		/// missing.
		/// </summary>
		[JsonProperty("user_cutie_growth_item_progress")]
		
		public UserCutieGrowthItemProgressData userCutieGrowthItemProgress = default(UserCutieGrowthItemProgressData);
		#endregion

		#region UserinfoResponse_15

		[JsonProperty("user_cutie_cure_items")]
		
		public List<UserCutieCureItemData> userCutieCureItems = default(List<UserCutieCureItemData>);
		#endregion

		#region UserinfoResponse_16

		[JsonProperty("user_cutie_utility_items")]
		
		public List<UserCutieUtilityItemData> userCutieUtilityItems = default(List<UserCutieUtilityItemData>);
		#endregion

		#region UserinfoResponse_17

		[JsonProperty("user_phrases")]
		
		public List<UserPhraseLargeData> userPhrases = default(List<UserPhraseLargeData>);
		#endregion

		#region UserinfoResponse_18

		/// <summary>
		/// Two plain ints for the remaining recovery count and its maximum; both read as 0 when
		/// their keys are absent.
		/// </summary>
		[JsonProperty("remain_stamina_recovery_count")]
		
		public int remainStaminaRecoveryCount = default(int);
		#endregion

		#region UserinfoResponse_19

		[JsonProperty("remain_stamina_recovery_max_count")]
		
		public int remainStaminaRecoveryMaxCount = default(int);
		#endregion

		#region UserinfoResponse_20

		[JsonProperty("user_tutorial_phase")]
		
		public UserTutorialPhaseLargeData userTutorialPhase = default(UserTutorialPhaseLargeData);
		#endregion

		#region UserinfoResponse_21

		/// <summary>
		/// Despite the "is" name, this is a list of Const.ExternalRewardType values, not a bool.
		/// </summary>
		[JsonProperty("is_show_rewards")]
		
		public List<Const.ExternalRewardType> isShowRewards = default(List<Const.ExternalRewardType>);
		#endregion

		#region UserinfoResponse_22

		[JsonProperty("user_push_notification_switches")]
		
		public List<UserPushNotificationSwitchDetailData> userPushNotificationSwitches = default(List<UserPushNotificationSwitchDetailData>);
		#endregion

		#region UserinfoResponse_23

		[JsonProperty("user_game_item_equipment_set_list")]
		
		public List<UserGameItemEquipmentSetData> userGameItemEquipmentSetList = default(List<UserGameItemEquipmentSetData>);
		#endregion

		#region UserinfoResponse_24

		[JsonProperty("user_avatar_item_equipment_set_list")]
		
		public List<UserAvatarItemEquipmentSetData> userAvatarItemEquipmentSetList = default(List<UserAvatarItemEquipmentSetData>);
		#endregion

		#region UserinfoResponse_25

		/// <summary>
		/// The three locked lists hold long ids, not item objects, and are null when their keys are
		/// missing.
		/// </summary>
		[JsonProperty("locked_user_game_item_ids")]
		
		public List<long> lockedUserGameItemIds = default(List<long>);
		#endregion

		#region UserinfoResponse_26

		[JsonProperty("locked_user_extension_ids")]
		
		public List<long> lockedUserExtensionIds = default(List<long>);
		#endregion

		#region UserinfoResponse_27

		[JsonProperty("locked_user_skill_book_ids")]
		
		public List<long> lockedUserSkillBookIds = default(List<long>);
		#endregion

		#region UserinfoResponse_28

		/// <summary>
		/// A single object under "password_publish_information"; it is null if the key is omitted.
		/// </summary>
		[JsonProperty("password_publish_information")]
		
		public PasswordPublishInformationData passwordPublishInformation = default(PasswordPublishInformationData);
		#endregion

		#region UserinfoResponse_29

		/// <summary>
		/// A list of int ids, or null when the key is missing.
		/// </summary>
		[JsonProperty("showing_tip_ids")]
		
		public List<int> showingTipIds = default(List<int>);
		#endregion
	}
}
