/*
 * Declares the meteor boss requests a concrete service implements: starting a run, sending
 * progress updates, refilling balls, consuming items, listing drops, drawing a boss, collecting
 * and completing. Most calls send the same state as the first four arguments: the
 * MeteorResultData, the meteorToken, remainLife and eventId. Start is the call that pairs an
 * eventId with a meteorToken without any result data. Each method returns void and reports through
 * its success delegate or OnFailure. New returns a fresh MeteorBossService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class MeteorBossServiceGenerated : AbstractService
	{
		/// <summary>
		/// Collected results come back as a list of long values.
		/// </summary>
		public delegate void OnSuccessCollect(List<long> mks);
		public delegate void OnSuccessComplete();
		/// <summary>
		/// The consume result is typed as object, so a handler has to cast it before use.
		/// </summary>
		public delegate void OnSuccessConsumeItem(object cardResult);
		public delegate void OnSuccessDropItemList(List<UserMeteorDropItemData> itemList, PagerData pager);
		/// <summary>
		/// A draw returns only the boss type that was picked.
		/// </summary>
		public delegate void OnSuccessLot(MeteorBossData.BossType bossType);
		public delegate void OnSuccessRefillBall(int ballDiff);
		public delegate void OnSuccessRefillChanceBall();
		public delegate void OnSuccessStart();
		public delegate void OnSuccessUpdateInfo();



		/// <summary>
		/// UpdateInfo, RefillChanceBall, Collect and Complete take only the shared four state
		/// arguments; the other calls add their own arguments to them.
		/// </summary>
		public abstract void UpdateInfo(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);



		/// <summary>
		/// meteorRefillBallId selects the refill, and ballDiff in the callback reports the change
		/// as an int.
		/// </summary>
		public abstract void RefillBall(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, int meteorRefillBallId, OnSuccessRefillBall onSuccess, OnFailure onFailure);



		public abstract void ConsumeItem(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, int itemId, OnSuccessConsumeItem onSuccess, OnFailure onFailure);



		public abstract void RefillChanceBall(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessRefillChanceBall onSuccess, OnFailure onFailure);



		/// <summary>
		/// page is nullable and comes first, ahead of the shared state arguments.
		/// </summary>
		public abstract void DropItemList(int? page, MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessDropItemList onSuccess, OnFailure onFailure);



		/// <summary>
		/// Lot sends no meteorToken or remainLife; it sends the event's fever state and the
		/// destroyed bricks held so far instead.
		/// </summary>
		public abstract void Lot(MeteorResultData meteorResult, int eventId, int lotCount, int currentUserEventFeverPoint, string userFeverExpiredAt, List<DestroyedMeteorBrickData> reservedDestroyedMeteorBricks, OnSuccessLot onSuccess, OnFailure onFailure);



		/// <summary>
		/// Takes only the event id and a token, with no result data.
		/// </summary>
		public abstract void Start(int eventId, string meteorToken, OnSuccessStart onSuccess, OnFailure onFailure);



		/// <summary>
		/// The overload without showLoading; its sibling below adds that flag, with identical
		/// arguments otherwise.
		/// </summary>
		public abstract void Collect(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessCollect onSuccess, OnFailure onFailure);

		/// <summary>
		/// The same collect, without the loading display when showLoading is false.
		/// </summary>
		public abstract void Collect(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, bool showLoading, OnSuccessCollect onSuccess, OnFailure onFailure);



		/// <summary>
		/// Takes the same four state arguments as Collect and reports success with no data.
		/// </summary>
		public abstract void Complete(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessComplete onSuccess, OnFailure onFailure);


		public static MeteorBossService New()
		{
			// Each call builds a new MeteorBossService instance.
			return new MeteorBossService();
		}
	}
}
