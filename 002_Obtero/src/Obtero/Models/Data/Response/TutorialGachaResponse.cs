/*
 * Holds the data for the tutorial gacha step: two gacha groups, the ticket gacha list, the id to
 * draw, the odds and the resulting game item. Each field maps one JSON key, and missing keys keep
 * the defaults set here.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialGachaResponse : AbstractEntity
	{
		#region TutorialGachaResponse_1

		[JsonProperty("gold_gacha_group")]
		
		public GachaGroupData goldGachaGroup = default(GachaGroupData);
		#endregion

		#region TutorialGachaResponse_2

		[JsonProperty("ticket_gacha_group")]
		
		public GachaGroupData ticketGachaGroup = default(GachaGroupData);
		#endregion

		#region TutorialGachaResponse_3

		[JsonProperty("ticket_gachas")]
		
		public List<GachaData> ticketGachas = default(List<GachaData>);
		#endregion

		#region TutorialGachaResponse_4

		/// <summary>
		/// A plain int, so an absent key reads as 0 rather than null.
		/// </summary>
		[JsonProperty("draw_gacha_id")]
		
		public int drawGachaId = default(int);
		#endregion

		#region TutorialGachaResponse_5

		[JsonProperty("ball_odds")]
		
		public GachaWithOddsListData ballOdds = default(GachaWithOddsListData);
		#endregion

		#region TutorialGachaResponse_6

		[JsonProperty("user_game_item")]
		
		public UserGameItemLargeData userGameItem = default(UserGameItemLargeData);
		#endregion
	}
}
