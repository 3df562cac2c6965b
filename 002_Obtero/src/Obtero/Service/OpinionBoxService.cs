/*
 * Posts an opinion box entry, a categories number and a message, to the server and reports only
 * success or failure through the callbacks.
 */
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class OpinionBoxService : OpinionBoxServiceGenerated
    {
        public OpinionBoxService()
        {
            
        }

        /// <summary>
        /// The response content is not read; onSuccess gets no data and onFailure gets the metadata
        /// from Execute.
        /// </summary>
        public override void Register(int categories, string message, OnSuccessRegister onSuccess, OnFailure onFailure)
        {
            OpinionBoxRegisterRequest request = new OpinionBoxRegisterRequest();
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
                    onFailure(metadata);
                }
            });
        }
        
    }
}
