using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Service;

namespace GalleTec.ClientModelGateway
{
	/// <summary>
	/// The game server's Facebook requests: binding the player's Facebook id and reporting who invited them.
	/// </summary>
	public class FBService : AbstractService
	{
		public delegate void OnSuccessFBBind(int totalInviteNum, string message, bool isReward);
		public delegate void OnSuccessFBRequestUsers();

		public static FBService New()
		{
			return new FBService();
		}

		/// <summary>
		/// facebook/bind: answers the player's total invites, and a message to show when a reward was given.
		/// </summary>
		public void SendFBBind(string fbId, OnSuccessFBBind onSuccess, OnFailure onFailure)
		{
			var requestData = new FBBindRequest();
			requestData.parameters.Add("fb_id", fbId);

			ApplicationLogic.Instance.Execute(
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent<FBBindResponse>();
						onSuccess(response.TotalInviteNum, response.message, response.is_reward);
					}
					else {
						onFailure(metadata);
					}
				}
			);
		}

		/// <summary>
		/// facebook/request_users: fbIds are the inviters' Facebook ids, joined by commas.
		/// </summary>
		public void SendFBRequestUsers(string fbIds, OnSuccessFBRequestUsers onSuccess, OnFailure onFailure)
		{
			var requestData = new FBRequestUsersRequest();
			requestData.parameters.Add("fb_ids", fbIds);

			ApplicationLogic.Instance.Execute(
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						onSuccess();
					}
					else {
						onFailure(metadata);
					}
				}
			);
		}
	}
}
