/*
 * Submits a bench wish with no parameters. On success the returned player bench wish goes to the
 * callback, and on failure the metadata does; nothing is stored locally.
 */
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service
{
    public class BenchWishService : BenchWishServiceGenerated {
        public override void Submit(OnSuccessSubmit onSuccess, OnFailure onFailure) {
            BenchWishSubmitRequest request = new BenchWishSubmitRequest();
            ApplicationLogic.Instance.Execute(request, metadata => {
                if(metadata.isSuccess) {
                    BenchWishSubmitResponse response = metadata.backendResult.responseObject.GetContent<BenchWishSubmitResponse>();
                    onSuccess(response.playerBenchWish);
                } else {
                    onFailure(metadata);
                }
            });
        }
    }
}
