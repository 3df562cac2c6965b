/*
 * Declares a single Submit operation that takes no input beyond its callbacks; on success it
 * passes back a PlayerBenchWishData.
 */
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class BenchWishServiceGenerated: AbstractService
	{
		public delegate void OnSuccessSubmit(PlayerBenchWishData benchWish);
		public abstract void Submit(OnSuccessSubmit onSuccess, OnFailure onFailure);
		
		protected BenchWishServiceGenerated() {}

		public static BenchWishService New()
		{
			return new BenchWishService();
		}
	}
}
