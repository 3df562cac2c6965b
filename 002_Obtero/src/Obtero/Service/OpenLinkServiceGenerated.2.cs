//
// サービスクラス。コードが生成されています。
// .templates/service.cs.twig から生成されました。
//

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public partial class OpenLinkServiceGenerated : AbstractService
    {
        /// <summary>
        /// Sends type and value as request parameters; the response body is not read, only whether
        /// the request succeeded.
        /// </summary>
        public virtual void Report(int type, string value, OnSuccessReport onSuccess, OnFailure onFailure)
        {
            var request = new ReportOpenLinkRequest();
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
                    // On failure the metadata from Execute is handed on as is.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Takes no arguments, since a successful report returns nothing to the caller.
        /// </summary>
        public delegate void OnSuccessReport();
    }
}
