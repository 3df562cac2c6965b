/*
 * Holds the result of receiving gifts: the received-gift history, the user, and one list for each
 * inventory kind a gift may add to, from items and game items through cutie growth, cure and
 * utility items, skill books and unlocked cuties and avatars. Any gift that was not handed over is
 * returned in couldntReceiveUserGifts. Member for member it mirrors GiftReceiveMultiResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GiftReceiveResponse : AbstractEntity {
		
		[JsonProperty("received_gifts")]
		public List<UserGiftHistoryLargeData> receivedGifts;
		
		[JsonProperty("user")]
		public UserLargeData user;
		
		[JsonProperty("user_items")]
		public List<UserItemLargeData> userItems;
		
		[JsonProperty("user_game_items")]
		public List<UserGameItemLargeData> userGameItems;
		
		[JsonProperty("user_cutie_growth_items")]
		public List<UserCutieGrowthItemData> userCutieGrowthItems;
		
		[JsonProperty("user_cutie_cure_items")]
		public List<UserCutieCureItemData> userCutieCureItems;
		
		[JsonProperty("user_cutie_utility_items")]
		public List<UserCutieUtilityItemData> userCutieUtilityItems;
		
		[JsonProperty("user_skill_books")]
		public List<UserSkillBookData> userSkillBooks;
		
		[JsonProperty("user_unlocked_cuties")]
		public List<UserUnlockedCutieData> userUnlockedCuties;
		
		[JsonProperty("user_unlocked_avatars")]
		public List<UserUnlockedAvatarLargeData> userUnlockedAvatars;
		
		/// <summary>
		/// Null rather than empty when the key is left out.
		/// </summary>
		[JsonProperty("couldnt_receive_user_gifts")]
		public List<UserGiftLargeData> couldntReceiveUserGifts;
		
	}
}
