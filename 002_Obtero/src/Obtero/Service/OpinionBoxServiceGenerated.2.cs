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
    public partial class OpinionBoxServiceGenerated : AbstractService
    {
        /// <summary>
        /// Sends categories and message unchanged and checks only metadata.isSuccess; the
        /// OpinionBoxService override does the same steps.
        /// </summary>
        public virtual void Register(int categories, string message, OnSuccessRegister onSuccess, OnFailure onFailure)
        {
            var request = new OpinionBoxRegisterRequest();
            // categories is sent as a single int, exactly as passed in.
            request.parameters.Add("categories", categories);
            request.parameters.Add("message", message);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    // Failure hands the Execute metadata to the caller.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Has no arguments because the register response body is not read here.
        /// </summary>
        public delegate void OnSuccessRegister();
    }
}
