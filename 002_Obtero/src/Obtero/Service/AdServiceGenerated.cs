/*
 * Declares the ad reward contract. Concrete subclasses implement SendReward and AdCount, which
 * hand their results to the success delegates below or to OnFailure rather than returning a value.
 */
using At.Pkgs.Logging;

namespace Obtero.Service
{
	public abstract class AdServiceGenerated : AbstractService
	{
		public delegate void OnSuccessSendReward(string message, int todayRemainingTimes);
		public abstract void SendReward(int adId, OnSuccessSendReward onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessSendCount(int todayTotalTimes, int todayRemainingTimes);
		public abstract void AdCount(int adId, OnSuccessSendCount OnSuccess, OnFailure onFailure);
		
		protected AdServiceGenerated() {}

		/// <summary>
		/// The factory returns a fresh AdService. The constructor is protected, so this base is
		/// only ever built through a subclass.
		/// </summary>
		public static AdService New()
		{
			return new AdService();
		}
	}
}
