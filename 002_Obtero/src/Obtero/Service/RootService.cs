using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;
using Beltelio.Util;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	/// <summary>
	/// Start-up calls (required version, startup json, client data), the time ping, and the
	/// challenge/response pair that protects the calls made before a session exists.
	/// </summary>
	public class RootService : RootServiceGenerated
	{
		/// <summary>
		/// How many times a task is run again with a fresh challenge when the server says the
		/// challenge is outdated.
		/// </summary>
		private const int CHALLENGE_RETRY_COUNT = 2;

		public delegate void ChallengeTaskCallback(Metadata metadata);

		public delegate void ChallengeTaskDelegate(string challenge, ChallengeTaskCallback callback);

		public delegate void OnFinishChallengeTasks(Metadata metadata);

		public RootService()
		{

		}

		/// <summary>
		/// The reply's timestamp sets the game's standard time.
		/// </summary>
		public override void Ping(OnSuccessPing onSuccess, OnFailure onFailure)
		{
			PingRequest request = new PingRequest();
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					ApplicationLogic.Instance.SetStandardTime(metadata);
					onSuccess();
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		public override void RequestChallenge(OnSuccessRequestChallenge onSuccess, OnFailure onFailure)
		{
			RequestChallengeRequest request = new RequestChallengeRequest();
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					RequestChallengeResponse response = metadata.backendResult.responseObject.GetContent<RequestChallengeResponse>();
					onSuccess(metadata, response.challenge);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		public override void CheckNgword(string text, OnSuccessCheckNgword onSuccess, OnFailure onFailure)
		{
			CheckNgwordRequest request = new CheckNgwordRequest();
			request.parameters.Add("text", text);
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

		public override void CheckExistUserCode(string userCode, OnSuccessCheckExistUserCode onSuccess, OnFailure onFailure)
		{
			CheckExistUserCodeRequest request = new CheckExistUserCodeRequest();
			request.parameters.Add("user_code", userCode);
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

		public override void RequiredVersionJson(string device, OnSuccessRequiredVersionJson onSuccess, OnFailure onFailure)
		{
			RequiredVersionJson(device, onSuccess, onFailure, new BackendOption[0]);
		}

		/// <summary>
		/// The worlds and the redirect url go to MasterDataManager, and the reply's timestamp sets
		/// the game's standard time.
		/// </summary>
		public void RequiredVersionJson(string device, OnSuccessRequiredVersionJson onSuccess, OnFailure onFailure, params BackendOption[] options)
		{
			RequiredVersionJsonRequest request = new RequiredVersionJsonRequest();
			request.urlParameters.Add("device", device);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					RequiredVersionJsonResponse response = metadata.backendResult.responseObject.GetContent<RequiredVersionJsonResponse>();
					ApplicationLogic.Instance.SetStandardTime(metadata);
					ApplicationLogic.Instance.LoadRequiredVersion(response);
					onSuccess(response.requiredVersion, response.latestVersion, response.appleGuardVersion, response.redirectUrl, response.startupJsonFilename);
				}
				else
				{
					onFailure(metadata);
				}
			}, options);
		}

		public override void StartupJson(string device, string fileName, OnSuccessStartupJson onSuccess, OnFailure onFailure)
		{
			StartupJson(device, fileName, onSuccess, onFailure, new BackendOption[0]);
		}

		public void StartupJson(string device, string fileName, OnSuccessStartupJson onSuccess, OnFailure onFailure, params BackendOption[] options)
		{
			StartupJsonRequest request = new StartupJsonRequest();
			request.urlParameters.Add("device", device);
			request.urlParameters.Add("file_name", fileName);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					StartupJsonResponse response = metadata.backendResult.responseObject.GetContent<StartupJsonResponse>();
					ApplicationLogic.Instance.LoadStartupJson(response);
					onSuccess();
				}
				else
				{
					onFailure(metadata);
				}
			}, options);
		}

		public override void ClientDataJson(string filePath, int version, OnSuccessClientDataJson onSuccess, OnFailure onFailure)
		{
			ClientDataJson(filePath, version, onSuccess, onFailure, new BackendOption[0]);
		}

		/// <summary>
		/// The client data is loaded into MasterDataManager and kept on disk for the next start.
		/// </summary>
		public void ClientDataJson(string filePath, int version, OnSuccessClientDataJson onSuccess, OnFailure onFailure, params BackendOption[] options)
		{
			ClientDataJsonRequest request = new ClientDataJsonRequest();
			request.urlParameters.Add("file_path", filePath);
			request.parameters.Add("version", version);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					ClientDataJsonResponse response = metadata.backendResult.responseObject.GetContent<ClientDataJsonResponse>();
					ApplicationLogic.Instance.LoadClientData(response, metadata.backendResult.responseText, version);
					onSuccess();
				}
				else
				{
					onFailure(metadata);
				}
			}, options);
		}

		/// <summary>
		/// The client data of the current world.
		/// </summary>
		public void ClientDataJson(int version, OnSuccessClientDataJson onSuccess, OnFailure onFailure, params BackendOption[] options)
		{
			WorldData world = MyUserData.Instance.currentWorld;
			if (world == null || string.IsNullOrEmpty(world.clientDataUrl))
			{
				onFailure(Metadata.CreateError(ErrorData.ErrorId.WorldNotFound));
				return;
			}

			ClientDataJson(world.clientDataUrl, version, onSuccess, onFailure, options);
		}

		/// <summary>
		/// Fetches a challenge and runs the task with it. The task ends through its callback; when
		/// the server answers that the challenge is outdated, the task runs again with a new one.
		/// </summary>
		public void ChallengeTasks(ChallengeTaskDelegate task, OnFinishChallengeTasks onFinish)
		{
			ChallengeTasks(task, onFinish, 0);
		}

		private void ChallengeTasks(ChallengeTaskDelegate task, OnFinishChallengeTasks onFinish, int retriedCount)
		{
			RequestChallenge((Metadata challengeMetadata, string challenge) =>
			{
				task(challenge, (Metadata metadata) =>
				{
					if (!metadata.isSuccess
						&& metadata.error != null
						&& metadata.error.errorId == ErrorData.ErrorId.ChallengeResponseOutdated
						&& retriedCount < CHALLENGE_RETRY_COUNT)
					{
						ChallengeTasks(task, onFinish, retriedCount + 1);
						return;
					}

					onFinish(metadata);
				});
			}, (Metadata metadata) =>
			{
				onFinish(metadata);
			});
		}

		/// <summary>
		/// The answer to a challenge: the HMAC-SHA256 (hex) of the challenge keyed with the response
		/// salt, in Base64.
		/// </summary>
		public string GenerateResponse(string challenge)
		{
			return StringUtil.EncodeBase64(DigestUtill.HmacSha256Hex(challenge ?? string.Empty, Config.API_RESPONSE_SALT));
		}
	}
}
