/*
 * Sends an open-link report of the given type and value to the server, then calls onSuccess with
 * no data, or onFailure with the request metadata if it fails.
 */
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public class OpenLinkService : OpenLinkServiceGenerated
	{
		public OpenLinkService()
		{
			
		}

		public override void Report(int type, string value, OnSuccessReport onSuccess, OnFailure onFailure)
		{
			ReportOpenLinkRequest request = new ReportOpenLinkRequest();
			request.parameters.Add("type", type);
			request.parameters.Add("value", value);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					onSuccess();
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
	}
}
