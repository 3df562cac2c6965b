/*
 * Declares the client-side contract for a meteor event feature, built on AbstractService. Each
 * operation is an abstract void method that takes its inputs plus two callbacks: onSuccess, a
 * nested delegate whose parameters carry the reply payload, and onFailure for errors. Most calls
 * after Enter pass the current MeteorResultData and the eventId together. Enter and Collect each
 * have two overloads, chosen by argument count. The static New method hands back a concrete
 * MeteorService.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class MeteorServiceGenerated : AbstractService
	{
		public delegate void OnSuccessEnter();

        public delegate void OnSuccessUpdateInfo();

        /// <summary>
        /// Success payload for Collect: a list of long values named mks, plus a flag telling the
        /// caller whether reinitialisation is required.
        /// </summary>
        public delegate void OnSuccessCollect(
            List<long> mks,
            bool reinitRequired
        );

        public delegate void OnSuccessRefillBall(
            int ballDiff
        );

        /// <summary>
        /// cardResult is typed as object, so the receiver has to cast it to whatever type the
        /// implementation supplies.
        /// </summary>
        public delegate void OnSuccessConsumeItem(
            object cardResult
        );

        public delegate void OnSuccessRefillChanceBall();

		/// <summary>
		/// Pairs one page of drop items with the PagerData that describes the paging around it.
		/// </summary>
		public delegate void OnSuccessDropItemList(
			List<UserMeteorDropItemData> itemList,
			PagerData pager
		);

		/// <summary>
		/// The five-argument Enter overload takes a single formatFlag. The six-argument overload
		/// below takes separate reentry and sync flags instead.
		/// </summary>
		public abstract void Enter(
			int eventId,
			long playerId,
			bool formatFlag,
			MeteorServiceGenerated.OnSuccessEnter onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Entering again after an interruption (re-entry) or to resynchronise.
		/// </summary>
		public abstract void Enter(
			int eventId,
			long playerId,
			bool reentryRequired,
			bool withSync,
			MeteorServiceGenerated.OnSuccessEnter onSuccess,
			OnFailure onFailure
		);

		public abstract void UpdateInfo(
			MeteorResultData meteorResult,
			int eventId,
			MeteorServiceGenerated.OnSuccessUpdateInfo onSuccess,
			OnFailure onFailure
		);

		public abstract void Collect(
			MeteorResultData meteorResult,
			int eventId,
			MeteorServiceGenerated.OnSuccessCollect onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// The same collect, without the loading display when showLoading is false.
		/// </summary>
		public abstract void Collect(
			MeteorResultData meteorResult,
			int eventId,
			bool showLoading,
			MeteorServiceGenerated.OnSuccessCollect onSuccess,
			OnFailure onFailure
		);

		public abstract void RefillBall(
			MeteorResultData meteorResult,
			int eventId,
			int meteorRefillBallId,
			MeteorServiceGenerated.OnSuccessRefillBall onSuccess,
			OnFailure onFailure
		);

		public abstract void ConsumeItem(
			MeteorResultData meteorResult,
			int eventId,
			int itemId,
			MeteorServiceGenerated.OnSuccessConsumeItem onSuccess,
			OnFailure onFailure
		);

		public abstract void RefillChanceBall(
			MeteorResultData meteorResult,
			int eventId,
			MeteorServiceGenerated.OnSuccessRefillChanceBall onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// A null page leaves the choice of page to the implementation.
		/// </summary>
		public abstract void DropItemList(
			int? page,
			MeteorResultData meteorResult,
			int eventId,
			MeteorServiceGenerated.OnSuccessDropItemList onSuccess,
			OnFailure onFailure
		);


		/// <summary>
		/// Protected, so only derived classes can call it. The class is abstract in any case.
		/// </summary>
		protected MeteorServiceGenerated()
		{

		}

		/// <summary>
		/// Returns MeteorService rather than this abstract type, so callers get the concrete
		/// members without a cast.
		/// </summary>
		public static MeteorService New()
		{
			return new MeteorService();
		}
	}
}
