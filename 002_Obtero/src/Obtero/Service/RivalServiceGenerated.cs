/*
 * Declares one operation that lists the user's rivals for an event, returned as a list of
 * UserRivalData.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class RivalServiceGenerated : AbstractService
	{
		public delegate void OnSuccessList(
			List<UserRivalData> userRivals
		);

		public abstract void List(
			int eventId,
			RivalServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);


		protected RivalServiceGenerated()
		{

		}

		public static RivalService New()
		{
			return new RivalService();
		}
	}
}
