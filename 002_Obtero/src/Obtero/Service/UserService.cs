/*
 * Runs the login sequence and the user-info refresh against the backend, and copies server
 * responses into the MyUserData singleton. Login fails at once on an unregistered device.
 * Otherwise it queues four steps in a Task: fetch a challenge, send the login request built from
 * it, load user info, and load the game list. Each step hands its metadata to callbacks.onFinish,
 * and the Task's finish handler reads LastMetadata to choose between the stored success and
 * failure delegates, which it then clears. Userinfo and IncentiveInfo are single requests that
 * pass the result or the failure metadata straight to the caller.
 */
using System.Collections.Generic;
using Beltelio;
using Beltelio.Logic.Backend;
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Logic;
using Obtero.Common;

namespace Obtero.Service
{
	public class UserService : UserServiceGenerated
	{
		/// <summary>
		/// Filled with += in Login, so callbacks from overlapping Login calls are combined, then
		/// invoked and cleared together by the next task finish.
		/// </summary>
		private OnSuccessLogin onSuccessLogin;
		private OnFailure onFailureLogin;

		override public void Login(OnSuccessLogin onSuccess, OnFailure onFailure, bool isSignUp = false)
		{

			{
				RegisterService service = RegisterService.New();
				// An unregistered device gets a ResultNotFound error and sends no request, and
				// onSuccess is not stored in this case.
				if (service.IsRegistered() == false)
				{
					if(onFailure != null) onFailure(Metadata.CreateError(ErrorData.ErrorId.ResultNotFound));

					return;
				}
			}

			this.onSuccessLogin += onSuccess;
			this.onFailureLogin += onFailure;

			Task<object> task = new Task<object>();

			// Step 1 passes the challenge on with onFinishWithLastResult, so the next step
			// receives it as lastResult, while a failure passes only metadata.
			task.Add((callbacks, lastResult) => 
			{
				RootService service = RootService.New();
				service.RequestChallenge(
					(metadata,challenge) => callbacks.onFinishWithLastResult(metadata, challenge),
					(metadata) => callbacks.onFinish(metadata));
			});

			task.Add((callbacks, lastResult) => 
			{
				RootService service = RootService.New();

				LoginRequest request = new LoginRequest();
				request.parameters.Add("challenge", lastResult);

				// The response is computed from the challenge, so lastResult must be the string
				// from step 1.
				request.parameters.Add("response", service.GenerateResponse((string)lastResult));
				request.parameters.Add("token", MyUserData.Instance.token);

				request.parameters.Add("os_type", (int)Config.osType);
				// When isSignUp is set, np_token_skip is 1 and a registration event is logged with
				// the account uid; otherwise it is 0.
				request.parameters.Add("np_token", GalleTec.API.GetUserInfo().token);
				if(isSignUp)
				{
					GalleTec.Utilities.DebugLog("@@@@@@@isSkip");
					request.parameters.Add("np_token_skip", "1");
					GalleTec.API.EventLog ("REGISTRATION", new string[] { GalleTec.API.GetUserInfo().uid }); 
				}
				else
				{
					GalleTec.Utilities.DebugLog("@@@@@@@unSkip");
					request.parameters.Add("np_token_skip", "0");
				}
				if(!string.IsNullOrEmpty(MyUserData.Instance.advertisingId))
				{
					request.parameters.Add("advertising_id", MyUserData.Instance.advertisingId);
				}
				// This flag is sent as 1 or 0 on every login, while advertising_id is added only
				// when non-empty.
				request.parameters.Add("advertising_tracking_enabled", (MyUserData.Instance.advertisingTrackingEnabled ? 1 : 0));

				ApplicationLogic.Instance.Execute(request, (metadata) => 
				{
					if(metadata.isSuccess)
					{
						// Set true only after a successful login, and reset to false by the finish
						// handler whatever the outcome.
						MyUserData.Instance.isLoggingIn = true;

						// The session and incentive ids are stored before step 3 starts.
						var response = metadata.backendResult.responseObject.GetContent<LoginResponse>();
						MyUserData.Instance.session = response.session;
						MyUserData.Instance.incentiveIds = response.incentiveIds;
						callbacks.onFinish(metadata);
					}
					else
					{
						MyUserData.Instance.isLoggingIn = false;

						callbacks.onFinish(metadata);
					}
				}, BackendOption.CanCancelRetrying);
			});
		
			task.Add((callbacks, lastResult) => 
			{
				// Step 3 reports success and failure alike through onFinish; on success Userinfo
				// has already filled MyUserData.
				Userinfo(
					(meta) => 
					{
						callbacks.onFinish(meta);
					},
					(metadata) =>
					{
						callbacks.onFinish(metadata);
					});
			});

			task.Add((callbacks, lastResult) => 
			{
				GameServiceGenerated service = GameServiceGenerated.New();
				// The game list success carries no metadata, so a fresh success metadata stands in
				// for it.
				service.List(() => callbacks.onFinish(Metadata.CreateSuccess()), (metadata) => callbacks.onFinish(metadata));
			});
			task.OnFinish(() => 
			{
				// LastMetadata belongs to the last step that finished, so isLoggedIn is set and
				// onSuccessLogin called only when that step succeeded.
				if(task.LastMetadata.isSuccess)
				{
					MyUserData.Instance.isLoggedIn = true;
					if(onSuccessLogin != null) onSuccessLogin();
				}
				else
				{
					if(onFailureLogin != null) onFailureLogin(task.LastMetadata);
				}
				MyUserData.Instance.isLoggingIn = false;
				// Clearing both delegates keeps a later Login from calling this call's callbacks
				// again.
				onFailureLogin = null;
				onSuccessLogin = null;
			});

			task.Start();
		}

		/// <summary>
		/// Fetches the full user state and writes each part into MyUserData before calling
		/// onSuccess, so callbacks can read the updated data.
		/// </summary>
		override public void Userinfo(OnSuccessUserinfo onSuccess, OnFailure onFailure)
		{
			UserinfoRequest request = new UserinfoRequest();

            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<UserinfoResponse>();

                    MyUserData.Instance.UpdateUserData(response.user);
                    MasterDataManager.UpdateUserClientData();
                    MyUserData.Instance.UpdateUserItemData(response.userItems);
                    MyUserData.Instance.UpdateUserGameItemData(response.userGameItems);
                    MyUserData.Instance.UpdatePlayersData(response.players);
                    MyUserData.Instance.UpdateUnlockedAvatars(response.userUnlockedAvatars);
                    MyUserData.Instance.UpdateUserPhrases(response.userPhrases);
                    MyUserData.Instance.UpdateRemainStaminaRecoveryCount(response.remainStaminaRecoveryCount, response.remainStaminaRecoveryMaxCount);
                    MyUserData.Instance.UpdateUserExtensions(response.userExtensions);
                    MyUserData.Instance.userTutorialPhase = response.userTutorialPhase;
                    MyUserData.Instance.isShowRewards = response.isShowRewards;
                    // Team and push switches are applied only when present, so an absent value
                    // leaves the previous data in place.
                    if (response.team != null)
                    {
                        MyUserData.Instance.UpdateUserTeamData(response.team);
                    }
                    if (response.userPushNotificationSwitches != null)
                    {
                        MyUserData.Instance.UpdatePushSwitchSettings(response.userPushNotificationSwitches);
                    }
                    MyUserData.Instance.UpdateUserCuties(response.userCuties);
                    MyUserData.Instance.UpdateUserUnlockCuties(response.userUnlockedCuties);
                    MyUserData.Instance.UpdateUserCutieGrowthItems(response.userCutieGrowthItems);
                    MyUserData.Instance.UpdateUserCutieCureItems(response.userCutieCureItems);
                    MyUserData.Instance.UpdateUserCutieUtilityItems(response.userCutieUtilityItems);
                    MyUserData.Instance.UpdateUserCutieGrowthItemProgress(response.userCutieGrowthItemProgress);
                    MyUserData.Instance.UpdateUserSkillBooks(response.userSkillBooks);
                    MyUserData.Instance.UpdateCutieSerifData(response.cutieSerifs);
                    MyUserData.Instance.UpdateGameItemEquipmentSetList(response.userGameItemEquipmentSetList);
                    MyUserData.Instance.UpdateAvatarItemEquipmentSetList(response.userAvatarItemEquipmentSetList);
                    MyUserData.Instance.passwordPublishInformation = response.passwordPublishInformation;
                    MyUserData.Instance.showingTipIds = response.showingTipIds;

                    // Missing lock lists are passed as empty lists.
                    MyUserData.Instance.SetLockedIds(response.lockedUserGameItemIds ?? new List<long>(), response.lockedUserExtensionIds ?? new List<long>(), response.lockedUserSkillBookIds ?? new List<long>());
                    // An absent farm league id is stored as 0.
                    MyUserData.Instance.farmLeagueId = response.farmLeagueId.HasValue ? response.farmLeagueId.Value : 0;



                    // Unlike Login's handlers, onSuccess and onFailure are called without a null
                    // check here, so both must be given.
                    onSuccess(metadata);
                }
                else
                {
                    onFailure(metadata);
                }
            });
		}

		/// <summary>
		/// Requests one incentive by id and hands the parsed response to onSuccess without storing
		/// anything in MyUserData.
		/// </summary>
		override public void IncentiveInfo(int incentiveId, OnSuccessIncentiveInfo onSuccess, OnFailure onFailure)
		{
			IncentiveInfoRequest request = new IncentiveInfoRequest();
			
			request.parameters.Add("incentive_id", incentiveId);
			
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			                                  {
				if(metadata.isSuccess)
				{
					var response = metadata.backendResult.responseObject.GetContent<IncentiveInfoResponse>();
					
					onSuccess(response);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
	}
}
