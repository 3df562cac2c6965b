/*
 * Reads and submits order wish data: Status reads the current wish, Submit sends a position and
 * batting number and gets the updated wish back, and TeamMemberList fetches team members. Each
 * builds a request, runs it through ApplicationLogic, reads its own response type on success and
 * hands the content straight to the callback without storing it.
 */
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public class OrderWishService : OrderWishServiceGenerated
	{
		public OrderWishService()
		{
			
		}

		/// <summary>
		/// Sends no parameters.
		/// </summary>
		public override void Status(OnSuccessStatus onSuccess, OnFailure onFailure)
		{
			OrderWishStatusRequest request = new OrderWishStatusRequest();
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					OrderWishStatusResponse response = metadata.backendResult.responseObject.GetContent<OrderWishStatusResponse>();
					onSuccess(response.orderWishData);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		public override void Submit(Const.WishPosition position, int battingNumber, OnSuccessSubmit onSuccess, OnFailure onFailure)
		{
			OrderWishSubmitRequest request = new OrderWishSubmitRequest();
			// The position enum is sent as its int value.
			request.parameters.Add("position", (int)position);
			request.parameters.Add("batting_number", battingNumber);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					OrderWishSubmitResponse response = metadata.backendResult.responseObject.GetContent<OrderWishSubmitResponse>();
					onSuccess(response.orderWishData);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Takes no parameters; the member list is passed on as the server returns it.
		/// </summary>
		public override void TeamMemberList(OnSuccessTeamMemberList onSuccess, OnFailure onFailure)
		{
			OrderWishTeamMemberListRequest request = new OrderWishTeamMemberListRequest();
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					OrderWishTeamMemberListResponse response = metadata.backendResult.responseObject.GetContent<OrderWishTeamMemberListResponse>();
					onSuccess(response.members);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
	}
}
