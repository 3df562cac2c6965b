
/*
 * Declares one operation that reports an opened link, sent as an integer type code and a string
 * value, with no data returned on success.
 */
namespace Obtero.Service
{
	public abstract class OpenLinkServiceGenerated : AbstractService
	{
		public delegate void OnSuccessReport();

		public abstract void Report(
			int type,
			string value,
			OpenLinkServiceGenerated.OnSuccessReport onSuccess,
			OnFailure onFailure
		);


		protected OpenLinkServiceGenerated()
		{

		}

		public static OpenLinkService New()
		{
			return new OpenLinkService();
		}
	}
}
