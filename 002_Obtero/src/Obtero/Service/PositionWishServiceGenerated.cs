/*
 * Declares the position-wish operations. Submit sends an ordered list of wished positions, and
 * List reads them back. Both replies include a nullable suspendAt time, and List also returns
 * bench-wish data.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class PositionWishServiceGenerated : AbstractService
	{
		public delegate void OnSuccessSubmit(
			List<Const.WishPosition> positions,
			DateTime? suspendAt
		);

		public delegate void OnSuccessList(
			List<Const.WishPosition> positions,
			DateTime? suspendAt,
			PlayerBenchWishData benchWish
		);

		/// <summary>
		/// The reply echoes the positions through OnSuccessSubmit rather than assuming the
		/// submitted list was stored unchanged.
		/// </summary>
		public abstract void Submit(
			List<Const.WishPosition> positions,
			PositionWishServiceGenerated.OnSuccessSubmit onSuccess,
			OnFailure onFailure
		);

		public abstract void List(
			PositionWishServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);


		protected PositionWishServiceGenerated()
		{

		}

		public static PositionWishService New()
		{
			return new PositionWishService();
		}
	}
}
