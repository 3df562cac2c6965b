
/*
 * Declares one operation that submits an opinion message under an integer categories value. The
 * success callback carries no data.
 */
namespace Obtero.Service
{
	public abstract class OpinionBoxServiceGenerated : AbstractService
	{
		public delegate void OnSuccessRegister();

		public abstract void Register(
			int categories,
			string message,
			OpinionBoxServiceGenerated.OnSuccessRegister onSuccess,
			OnFailure onFailure
		);


		protected OpinionBoxServiceGenerated()
		{

		}

		public static OpinionBoxService New()
		{
			return new OpinionBoxService();
		}
	}
}
