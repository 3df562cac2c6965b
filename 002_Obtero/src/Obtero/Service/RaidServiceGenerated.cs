
/*
 * Declares a single operation that fetches raid details for an event, with a parameterless success
 * callback.
 */
namespace Obtero.Service
{
	public abstract class RaidServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail();


		public abstract void Detail(
			int eventId,
			RaidServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);


		protected RaidServiceGenerated()
		{

		}

		public static RaidService New()
		{
			return new RaidService();
		}
	}
}
