/*
 * Fetches and submits the user's preferred positions through ApplicationLogic. Neither call stores
 * anything locally. List passes the positions, suspendAt and playerBenchWish from the response to
 * onSuccess. Submit sends the given list unchanged and passes back the positions and suspendAt
 * that the server returns.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    /// <summary>
    ///(Please edit directly.)
    /// Title : 起用ポジション希望API
    /// </summary>
    public class PositionWishService : PositionWishServiceGenerated
    {
        /// <summary>
        /// List
        /// </summary>
        /// <description>
        /// 起用ポジション希望一覧
        /// </description>
        public override void List(OnSuccessList onSuccess, OnFailure onFailure)
        {
            // The list request carries no parameters.
            PositionWishListRequest request = new PositionWishListRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PositionWishListResponse content = metadata.backendResult.responseObject.GetContent<PositionWishListResponse>();
                    // playerBenchWish is only available from List; Submit's callback has no such
                    // value.
                    onSuccess(content.positions, content.suspendAt, content.playerBenchWish);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Submit
        /// </summary>
        /// <description>
        /// 起用ポジション希望登録・更新
        /// </description>
        /// <param name="positions"></param>
        public override void Submit(List<Const.WishPosition> positions, OnSuccessSubmit onSuccess, OnFailure onFailure)
        {
            PositionWishSubmitRequest request = new PositionWishSubmitRequest();
            // The whole list goes in as a single parameter, with no checks here.
            request.parameters.Add("positions", positions);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PositionWishSubmitResponse content = metadata.backendResult.responseObject.GetContent<PositionWishSubmitResponse>();
                    // The positions passed on come from the response, not from the submitted list.
                    onSuccess(content.positions, content.suspendAt);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
