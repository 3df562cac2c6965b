/*
 * Wraps the team strategy board backend calls. Each method builds a request object, fills its
 * parameters dictionary with snake_case keys and passes it to the shared ApplicationLogic
 * singleton's Execute. Results come back through callbacks, not return values. The completion
 * lambda checks metadata.isSuccess: on success it reads the typed response content and hands
 * chosen fields to onSuccess, otherwise it hands the whole metadata to onFailure. The methods keep
 * no state between calls, so they can be called in any order.
 */
namespace Obtero.Service
{
		/// <summary>
		/// Overrides the generated base's board methods so that each call uses ApplicationLogic.
		/// </summary>
		public class TeamStrategyService : TeamStrategyServiceGenerated
	{
		public TeamStrategyService()
		{
		}
		
		public override void StrategyBoardDetail(OnSuccessStrategyBoardDetail onSuccess, OnFailure onFailure)
		{
			// This request is sent without parameters.
			Obtero.Models.Data.Request.TeamStrategyBoardDetailRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardDetailRequest();
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					// The list is sorted in place before onSuccess runs, newest first by
					// updatedAt, because the comparer compares b to a; updatedAt values 3, 9, 5
					// reach the caller as 9, 5, 3.
					var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.TeamStrategyBoardDetailResponse>();
					//TeamStrategyBoard の並び替え
					response.teamStrategyBoards.Sort((a, b) => b.updatedAt.CompareTo(a.updatedAt));
					
					// When onSuccess is null the response is still read and sorted, and nothing is
					// reported.
					if(onSuccess != null)
					{
						onSuccess(		response.teamStrategyFacilitatorUserId,
										response.teamStrategyBoards,
										response.nextNotificationAvailableAt,
										response.maxNotificationCount,
										response.currentNotificationCount
										);
					}
				}
				else
				{
					// The full metadata is passed on so the caller can inspect the failed result.
					onFailure(metadata);
				}
			});
		}
		
		public override void StrategyBoardUpdate(int teamStrategyBoardId, string title, string body, OnSuccessStrategyBoardUpdate onSuccess, OnFailure onFailure)
		{
			Obtero.Models.Data.Request.TeamStrategyBoardUpdateRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardUpdateRequest();
			
			// The board id is always sent; title and body are optional.
			request.parameters.Add("team_strategy_board_id",	teamStrategyBoardId);
			// A null title or body leaves its key out, so only the given fields are sent; an empty
			// string is still sent.
			if(title != null) request.parameters.Add("title",  			title);
			if(body != null) request.parameters.Add("body",  				body);
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.TeamStrategyBoardUpdateResponse>();
					// The updated board and the response's ngWordHint both go to the callback.
					onSuccess(response.teamStrategyBoard, response.ngWordHint);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
		public override void StrategyBoardCreate(OnSuccessStrategyBoardCreate onSuccess, OnFailure onFailure)
		{
			// Create sends no title, body or id; the new board comes only from the response.
			Obtero.Models.Data.Request.TeamStrategyBoardCreateRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardCreateRequest();
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.TeamStrategyBoardCreateResponse>();
					onSuccess(response.teamStrategyBoard);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
		public override void StrategyBoardDelete(int teamStrategyBoardId, OnSuccessStrategyBoardDelete onSuccess, OnFailure onFailure)
		{
			Obtero.Models.Data.Request.TeamStrategyBoardDeleteRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardDeleteRequest();
			
			// Only the id is sent, and the success callback gets no data.
			request.parameters.Add("team_strategy_board_id",	teamStrategyBoardId);
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					onSuccess();
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
		public override void StrategyBoardNotify(string message, OnSuccessStrategyBoardNotify onSuccess, OnFailure onFailure)
		{
			Obtero.Models.Data.Request.TeamStrategyBoardNotifyRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardNotifyRequest();
			
			// The message is added even when it is null.
			request.parameters.Add("message",	message);
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.TeamStrategyBoardNotifyResponse>();
					// These are the same three notification fields that StrategyBoardDetail
					// returns, so a caller can refresh its notification limits after sending.
					onSuccess(response.nextNotificationAvailableAt, response.maxNotificationCount, response.currentNotificationCount);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
		public override void StrategyBoardFacilitatorDetail(OnSuccessStrategyBoardFacilitatorDetail onSuccess, OnFailure onFailure)
		{
			Obtero.Models.Data.Request.TeamStrategyBoardFacilitatorDetailRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardFacilitatorDetailRequest();
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.TeamStrategyBoardFacilitatorDetailResponse>();
					onSuccess(response.facilitatorPlayer);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
		public override void StrategyBoardFacilitatorUpdate(bool? forDelete, OnSuccessStrategyBoardFacilitatorUpdate onSuccess, OnFailure onFailure)
		{
			Obtero.Models.Data.Request.TeamStrategyBoardFacilitatorUpdateRequest request = 
				new Obtero.Models.Data.Request.TeamStrategyBoardFacilitatorUpdateRequest();
		
			if (forDelete != null)
			{
				// A null forDelete leaves the key out entirely; true is sent as 1 and false as 0.
				request.parameters.Add("for_delete", forDelete.Value ? 1 : 0);
			}
			
			Logic.ApplicationLogic.Instance.Execute(request, metadata => 
			{
				if (metadata.isSuccess == true)
				{
					var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.TeamStrategyBoardFacilitatorUpdateResponse>();
					// Update returns the facilitator in the same shape as
					// StrategyBoardFacilitatorDetail.
					onSuccess(response.facilitatorPlayer);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
	}
}
