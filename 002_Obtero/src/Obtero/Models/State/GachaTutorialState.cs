/*
 * Holds the data for the gacha tutorial, filled by SetResponse from a TutorialGachaResponse.
 * SetResponse wraps the gold and ticket gacha groups and the ticket gachas in info objects, and
 * keeps the draw gacha id, ball odds and user game item. These values stay null or zero until
 * SetResponse runs, and each call replaces them.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Models.State
{
	public class GachaTutorialState : IBaseState
	{
		public List<GachaGroupInfo> goldGachaGroupInfoList { get; private set; }
		public List<GachaGroupInfo> ticketGachaGroupInfoList { get; private set; }
		public List<GachaInfo> ticketGachaInfoList { get; private set; }
		public int drawGachaId { get; private set; }
		public GachaWithOddsListData ballOdds { get; private set; }
		public UserGameItemLargeData userGameItem { get; private set; }
		/// <summary>
		/// 演出後の場合は <c>true</c>
		/// </summary>
		public bool isDrawAfter;

		public void SetResponse(TutorialGachaResponse response)
		{
			// Sets the end-time display type to None on the response's own group object before it
			// is wrapped.
			response.goldGachaGroup.endAtDisplayType = GachaGroupData.EndAtDisplayType.None;
			goldGachaGroupInfoList = new List<GachaGroupInfo>
			{
				new GachaGroupInfo(response.goldGachaGroup, null)
			};

			response.ticketGachaGroup.endAtDisplayType = GachaGroupData.EndAtDisplayType.None;
			ticketGachaGroupInfoList = new List<GachaGroupInfo>
			{
				new GachaGroupInfo(response.ticketGachaGroup, null)
			};

			ticketGachaInfoList = new List<GachaInfo>();
			// The ticket gachas are reordered by ExecuteSortByOrder before the loop, so the info
			// list is built in that order.
			response.ticketGachas.ExecuteSortByOrder();
			foreach(GachaData gachaData in response.ticketGachas) {
				ticketGachaInfoList.Add(new GachaInfo(gachaData, null, null, null, null));
			}
			drawGachaId = response.drawGachaId;
			ballOdds = response.ballOdds;
			userGameItem = response.userGameItem;
		}
	}
}
