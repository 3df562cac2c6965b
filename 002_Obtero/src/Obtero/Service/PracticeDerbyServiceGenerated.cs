
/*
 * Declares the two practice calls for a derby event, Detail and Complete. Both carry eventId,
 * practiceToken and isUseAmulet, and neither success callback carries data.
 */
namespace Obtero.Service
{
	public abstract class PracticeDerbyServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail();

		public delegate void OnSuccessComplete();

		public abstract void Detail(
			int eventId,
			string practiceToken,
			bool isUseAmulet,
			PracticeDerbyServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// point and derbySumPoint are long and the distance is a float, so callers must not narrow
		/// them to int.
		/// </summary>
		public abstract void Complete(
			int eventId,
			long point,
			long derbySumPoint,
			float currentDerbyMaxDistance,
			string practiceToken,
			bool isUseAmulet,
			PracticeDerbyServiceGenerated.OnSuccessComplete onSuccess,
			OnFailure onFailure
		);


		protected PracticeDerbyServiceGenerated()
		{

		}

		public static PracticeDerbyService New()
		{
			return new PracticeDerbyService();
		}
	}
}
