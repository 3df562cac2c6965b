/*
 * Declares the order-wish operations: Submit sends a wished position and batting number, Status
 * reads the current wish, and TeamMemberList returns members' wishes.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class OrderWishServiceGenerated : AbstractService
	{
		/// <summary>
		/// Submit and Status both deliver an OrderWishData, so the same handler logic can process
		/// either reply.
		/// </summary>
		public delegate void OnSuccessSubmit(
			OrderWishData orderWishData
		);

		public delegate void OnSuccessStatus(
			OrderWishData orderWishData
		);

		public delegate void OnSuccessTeamMemberList(
			List<TeamMemberOrderWishData> members
		);

		/// <summary>
		/// battingNumber is a plain int, and no range check appears here.
		/// </summary>
		public abstract void Submit(
			Const.WishPosition position,
			int battingNumber,
			OrderWishServiceGenerated.OnSuccessSubmit onSuccess,
			OnFailure onFailure
		);

		public abstract void Status(
			OrderWishServiceGenerated.OnSuccessStatus onSuccess,
			OnFailure onFailure
		);

		public abstract void TeamMemberList(
			OrderWishServiceGenerated.OnSuccessTeamMemberList onSuccess,
			OnFailure onFailure
		);


		protected OrderWishServiceGenerated()
		{

		}

		public static OrderWishService New()
		{
			return new OrderWishService();
		}
	}
}
