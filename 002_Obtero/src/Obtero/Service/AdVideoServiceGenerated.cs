/*
 * Declares the ad video reward contract for subclasses to implement, with a plain variant and a
 * per-game variant of each step. None of the success delegates carry data, so a caller learns only
 * whether a call succeeded or went to OnFailure.
 */
using At.Pkgs.Logging;

namespace Obtero.Service
{
	public abstract class AdVideoServiceGenerated : AbstractService
	{
		public delegate void OnSuccessPreparePlay();
		public abstract void PreparePlay(int adVideoRewardId, OnSuccessPreparePlay onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPreparePlayForGame();
		public abstract void PreparePlayForGame(int adVideoRewardId, int seasonId, long gameId, OnSuccessPreparePlayForGame onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessReceiveReward();
		/// <summary>
		/// ReceiveReward takes an adVideoToken string, and no success delegate in this class
		/// supplies one.
		/// </summary>
		public abstract void ReceiveReward(int adVideoRewardId, string adVideoToken, OnSuccessReceiveReward onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessReceiveRewardForGame();
		/// <summary>
		/// The game variant adds seasonId and gameId, matching the extra arguments of
		/// PreparePlayForGame.
		/// </summary>
		public abstract void ReceiveRewardForGame(int adVideoRewardId, int seasonId, long gameId, string adVideoToken, OnSuccessReceiveRewardForGame onSuccess, OnFailure onFailure);
		
		protected AdVideoServiceGenerated() {}

		public static AdVideoService New()
		{
			return new AdVideoService();
		}
	}
}
