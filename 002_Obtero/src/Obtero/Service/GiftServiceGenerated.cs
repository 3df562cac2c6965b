/*
 * Declares the gift requests a concrete service implements: counting pending gifts, listing them,
 * and receiving one or many. Every method returns void and reports through a typed success
 * delegate or OnFailure. Both receive calls report gifts received and gifts not received as
 * separate lists, so a partial result is possible. New returns a fresh GiftService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class GiftServiceGenerated : AbstractService
	{
		public delegate void OnSuccessCount(bool hasGift, int giftAmount);
		public delegate void OnSuccessList(List<UserGiftDetailData> userGifts, bool hasGift);
		public delegate void OnSuccessReceive(List<UserGiftHistoryLargeData> receivedGifts, List<UserGiftLargeData> didNotReceiveGifts);
		/// <summary>
		/// Identical in shape to OnSuccessReceive, so one handler method can serve both receive
		/// calls.
		/// </summary>
		public delegate void OnSuccessReceiveMulti(List<UserGiftHistoryLargeData> receivedGifts, List<UserGiftLargeData> didNotReceiveGifts);



		public abstract void Count(OnSuccessCount onSuccess, OnFailure onFailure);



		public abstract void Receive(long userGiftId, OnSuccessReceive onSuccess, OnFailure onFailure);



		/// <summary>
		/// Ids are passed as a list, and the result still separates received from not-received
		/// gifts.
		/// </summary>
		public abstract void ReceiveMulti(List<long> userGiftIds, OnSuccessReceiveMulti onSuccess, OnFailure onFailure);



		/// <summary>
		/// exclusionCategories lists the categories to leave out of the returned gifts.
		/// </summary>
		public abstract void List(List<Const.GiftCategory> exclusionCategories, Const.SortOrder sortOrder, OnSuccessList onSuccess, OnFailure onFailure);


		/// <summary>
		/// Each call builds a new GiftService instance.
		/// </summary>
		public static GiftService New()
		{
			return new GiftService();
		}
	}
}
