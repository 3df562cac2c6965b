/*
 * Declares error reporting. Report sends the uri, detail, request and response strings with a
 * nullable code and userId, and signals only success or failure.
 */
using At.Pkgs.Logging;

namespace Obtero.Service
{
	public abstract class ErrorServiceGenerated : AbstractService
	{
		public delegate void OnSuccessReport();
		public abstract void Report(string uri, int? code, string detail, string request, string response, long? userId, OnSuccessReport onSuccess, OnFailure onFailure);
		
		protected ErrorServiceGenerated() {}

		public static ErrorService New()
		{
			return new ErrorService();
		}
	}
}
