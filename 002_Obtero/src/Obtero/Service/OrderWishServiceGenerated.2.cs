//
// サービスクラス。コードが生成されています。
// .templates/service.cs.twig から生成されました。
//
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public partial class OrderWishServiceGenerated : AbstractService
    {
        /// <summary>
        /// Requests the current order wish with no parameters and passes response.orderWishData to
        /// onSuccess.
        /// </summary>
        public virtual void Status(OnSuccessStatus onSuccess, OnFailure onFailure)
        {
            var request = new OrderWishStatusRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<OrderWishStatusResponse>();
                    onSuccess(response.orderWishData);
                }
                else
                {
                    // A failed request skips response parsing and passes the metadata on.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends the position and batting_number, then passes back the order wish data from the
        /// submit response.
        /// </summary>
        public virtual void Submit(Const.WishPosition position, int battingNumber, OnSuccessSubmit onSuccess, OnFailure onFailure)
        {
            var request = new OrderWishSubmitRequest();
            // The (int) cast sends the enum's underlying number, so renumbering Const.WishPosition
            // changes what the server receives.
            request.parameters.Add("position", (int)position);
            request.parameters.Add("batting_number", battingNumber);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<OrderWishSubmitResponse>();
                    onSuccess(response.orderWishData);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Passes response.members to onSuccess; no local state is changed.
        /// </summary>
        public virtual void TeamMemberList(OnSuccessTeamMemberList onSuccess, OnFailure onFailure)
        {
            var request = new OrderWishTeamMemberListRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<OrderWishTeamMemberListResponse>();
                    // The list reference from the response is passed on directly.
                    onSuccess(response.members);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Status and Submit each report a single OrderWishData; TeamMemberList reports a list of
        /// OrderWishTeamMemberData.
        /// </summary>
        public delegate void OnSuccessStatus(OrderWishData orderWishData);
        public delegate void OnSuccessSubmit(OrderWishData orderWishData);
        public delegate void OnSuccessTeamMemberList(List<OrderWishTeamMemberData> members);
    }
}
