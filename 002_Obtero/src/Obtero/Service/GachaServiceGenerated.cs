/*
 * Declares the gacha requests a concrete service implements: listing gacha groups, loading a
 * group's stage and detail, drawing, and reading odds. Every method returns void and reports
 * through a typed success delegate or OnFailure. Groups, individual gachas and draw actions are
 * separate ids: List and the odds calls take a gachaGroupId, while Draw takes a single gachaId
 * plus an optional gachaDrawActionId. New returns a fresh GachaService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class GachaServiceGenerated : AbstractService
	{
		/// <summary>
		/// Fielder and pitcher items arrive as two separate lists, and the same split shows up
		/// again in OnSuccessStage.
		/// </summary>
		public delegate void OnSuccessDetail(string explanation, string imageName, List<GachaGameItemData> fielderGameItems, List<GachaGameItemData> pitcherGameItems);
		/// <summary>
		/// A draw reports the items and gifts the user received, the updated group and gacha state
		/// for the user, the draw action used, ball odds, and havingLimitMessage as a plain string.
		/// </summary>
		public delegate void OnSuccessDraw(List<UserGameItemLargeData> userGameItems, List<UserGiftLargeData> userGifts, GachaWithOddsListData ballOdds, UserGachaGroupData userGachaGroup, UserGachaData userGacha, GachaDrawActionData gachaDrawAction, string havingLimitMessage);
		public delegate void OnSuccessGroupOdds(List<GachaGroupOddsData> oddsList);
		public delegate void OnSuccessGroupOddsDetail(List<GachaGroupOddsDetailData> oddsList);
		/// <summary>
		/// The gacha type that was asked for is passed back first, alongside the master groups and
		/// the user's own progress on each of them.
		/// </summary>
		public delegate void OnSuccessList(GachaGroupData.GachaType gachaType, List<GachaGroupData> gachaGroups, List<UserGachaGroupData> userGachaGroups);
		public delegate void OnSuccessStage(List<GachaData> gachas, List<UserGachaData> userGachas, List<GachaDrawActionData> drawActions, List<GachaGameItemData> fielderGameItems, List<GachaGameItemData> pitcherGameItems);



		/// <summary>
		/// gachaGroupId is nullable here only; every other call in this class requires a group id.
		/// </summary>
		public abstract void List(GachaGroupData.GachaType gachaType, int? gachaGroupId, OnSuccessList onSuccess, OnFailure onFailure);



		public abstract void Stage(int gachaGroupId, OnSuccessStage onSuccess, OnFailure onFailure);



		public abstract void Detail(int gachaGroupId, OnSuccessDetail onSuccess, OnFailure onFailure);



		/// <summary>
		/// positionType is a plain int rather than an enum, and gachaDrawActionId may be null when
		/// the caller names no draw action.
		/// </summary>
		public abstract void Draw(int gachaId, int positionType, int? gachaDrawActionId, OnSuccessDraw onSuccess, OnFailure onFailure);



		/// <summary>
		/// GroupOdds and GroupOddsDetail take the same group id and differ only in the element type
		/// of the list they deliver.
		/// </summary>
		public abstract void GroupOdds(int gachaGroupId, OnSuccessGroupOdds onSuccess, OnFailure onFailure);



		public abstract void GroupOddsDetail(int gachaGroupId, OnSuccessGroupOddsDetail onSuccess, OnFailure onFailure);


		/// <summary>
		/// Each call builds a new GachaService instance.
		/// </summary>
		public static GachaService New()
		{
			return new GachaService();
		}
	}
}
