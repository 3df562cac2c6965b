/*
 * Holds the tutorial practice data: practice info, the player before and after practice, story
 * info, collection data and an equipment set name. A second set of fields, marked [Obsolete], is
 * bound to older key names. Every field keeps its default when its key is missing.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialJsonResponse : AbstractEntity
	{
		#region TutorialJsonResponse_1

		/// <summary>
		/// A single object; null if the payload omits "practice_info".
		/// </summary>
		[JsonProperty("practice_info")]
		
		public TutorialPracticeInfoData practiceInfo = default(TutorialPracticeInfoData);
		#endregion

		#region TutorialJsonResponse_2

		[JsonProperty("player")]
		
		public PlayerLargeData player = default(PlayerLargeData);
		#endregion

		#region TutorialJsonResponse_3

		/// <summary>
		/// A separate key from "player", so both player states can arrive in the same payload.
		/// </summary>
		[JsonProperty("player_after_practice")]
		
		public PlayerLargeData playerAfterPractice = default(PlayerLargeData);
		#endregion

		#region TutorialJsonResponse_4

		[JsonProperty("story_info")]
		
		public TutorialStoryInfoData storyInfo = default(TutorialStoryInfoData);
		#endregion

		#region TutorialJsonResponse_5

		/// <summary>
		/// The four game_item_collection fields have the same types as the obsolete collection
		/// fields below, but they bind different keys.
		/// </summary>
		[JsonProperty("game_item_collection")]
		
		public CollectionData gameItemCollection = default(CollectionData);
		#endregion

		#region TutorialJsonResponse_6

		[JsonProperty("game_item_collection_item")]
		
		public CollectionItemData gameItemCollectionItem = default(CollectionItemData);
		#endregion

		#region TutorialJsonResponse_7

		[JsonProperty("game_item_collection_task")]
		
		public CollectionTaskData gameItemCollectionTask = default(CollectionTaskData);
		#endregion

		#region TutorialJsonResponse_8

		[JsonProperty("game_item_collection_task_incentive")]
		
		public CollectionTaskIncentiveData gameItemCollectionTaskIncentive = default(CollectionTaskIncentiveData);
		#endregion

		#region TutorialJsonResponse_9

		/// <summary>
		/// Obsolete, but still bound to "collection"; a payload may fill this field, the
		/// game_item_collection field, both or neither.
		/// </summary>
		[Obsolete()]
		[JsonProperty("collection")]
		
		public CollectionData collection = default(CollectionData);
		#endregion

		#region TutorialJsonResponse_10

		[Obsolete()]
		[JsonProperty("collection_item")]
		
		public CollectionItemData collectionItem = default(CollectionItemData);
		#endregion

		#region TutorialJsonResponse_11

		[Obsolete()]
		[JsonProperty("collection_task")]
		
		public CollectionTaskData collectionTask = default(CollectionTaskData);
		#endregion

		#region TutorialJsonResponse_12

		[Obsolete()]
		[JsonProperty("collection_task_incentive")]
		
		public CollectionTaskIncentiveData collectionTaskIncentive = default(CollectionTaskIncentiveData);
		#endregion

		#region TutorialJsonResponse_13

		/// <summary>
		/// Obsolete, yet still filled from "gold_gacha_group" when the key is present.
		/// </summary>
		[Obsolete()]
		[JsonProperty("gold_gacha_group")]
		
		public GachaGroupData goldGachaGroup = default(GachaGroupData);
		#endregion

		#region TutorialJsonResponse_14

		[Obsolete()]
		[JsonProperty("ticket_gacha_group")]
		
		public GachaGroupData ticketGachaGroup = default(GachaGroupData);
		#endregion

		#region TutorialJsonResponse_15

		[Obsolete()]
		[JsonProperty("ticket_gacha")]
		
		public GachaData ticketGacha = default(GachaData);
		#endregion

		#region TutorialJsonResponse_16

		/// <summary>
		/// Obsolete int fields read as 0 when their key is missing.
		/// </summary>
		[Obsolete()]
		[JsonProperty("gacha_game_item_id")]
		
		public int gachaGameItemId = default(int);
		#endregion

		#region TutorialJsonResponse_17

		[Obsolete()]
		[JsonProperty("gacha_skill_id")]
		
		public int gachaSkillId = default(int);
		#endregion

		#region TutorialJsonResponse_18

		/// <summary>
		/// Not obsolete; null unless the key is sent.
		/// </summary>
		[JsonProperty("game_item_equipment_set_name")]
		
		public string gameItemEquipmentSetName = default(string);
		#endregion
	}
}
