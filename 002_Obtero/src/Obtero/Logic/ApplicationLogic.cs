using System;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

using Beltelio.Logic.Backend;
using Beltelio.Util;

using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Service;

namespace Obtero.Logic
{
	/// <summary>
	/// Runs every server call of the game (Execute) and the start-up steps (PrepareBootstrap,
	/// Bootstrap) that load the master data, check the app version and pick the world's host.
	/// </summary>
	public class ApplicationLogic
	{
		/// <summary>
		/// What became of the client data kept on disk from an earlier start.
		/// </summary>
		public enum ClientDataCacheStatus
		{
			NotUse,
			Use,
			FailedToUse,
		}

		/// <summary>
		/// Switchable features; the names are the keys of the startup json's feature_switches.
		/// </summary>
		public enum GameFunction
		{
			Enable_Ad_Video,
			Enable_Amulet_Switch_Cycling,
			Enable_Amulet_Switch_Showdown,
			Enable_Appdriver,
			Enable_Avatar_Voice,
			Enable_Beginner_Limited_Campaign,
			Enable_Bulk_Mission_Complete,
			Enable_CAR,
			Enable_Collection_Sort,
			Enable_Common_Serial_Campaign,
			Enable_Designated_Player_Switch,
			Enable_Early_Kickout,
			Enable_Easy_Composition,
			Enable_Event_Meteor_Async_Collect,
			Enable_Event_Meteor_Skip_Movie_When_Boss_Lot_Fail,
			Enable_Farm_Beginner,
			Enable_Gacha_Group_Odds_Detail,
			Enable_Game_Ally_Infirmary_And_Yell_Count_Display,
			Enable_Game_Infirmary_And_Yell_Count_Display,
			Enable_Invitation_Campaign,
			Enable_Line_Auth_V2,
			Enable_Lobi_Auth,
			Enable_Mission_Skip,
			Enable_New_Ticket_Gacha,
			Enable_Revive_Weather,
			Enable_Select_Skill_Type,
			Enable_Serial_Campaign,
			Enable_Skill_Remover,
			Enable_Skill_Remover_Strict_Popup,
			Enable_Tournament_Title_Using_Season,
			Enable_V4_0_0,
		}

		private const string DEVICE = "android";
		private const string SESSION_KEY = "session";
		private const string CONNECTION_ID_KEY = "connection_id";
		private const string CLIENT_DATA_CACHE_FILE = "client_data.json";
		private const string CLIENT_DATA_VERSION_FILE = "client_data_version.json";

		private static ApplicationLogic _instance;

		private static Dictionary<string, int> _featureSwitches = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Version of the client data in MasterDataManager (bundled or cached); -1 when unknown.
		/// </summary>
		private static int _loadedClientDataVersion = -1;
		private static bool _isClientDataFromServer = false;

		private List<Action> _onStartRequests = new List<Action>();
		private List<Action> _onFinishRequests = new List<Action>();
		private int _executionCount = 0;
		private int _httpTimeoutSecs = 0;

		public static ApplicationLogic Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ApplicationLogic();
				}
				return _instance;
			}
		}

		private ApplicationLogic()
		{
			latestVersion = string.Empty;
		}

		/// <summary>
		/// True while a request is in flight (retry dialogs included).
		/// </summary>
		public bool isDuringExecution
		{
			get { return _executionCount > 0; }
		}

		/// <summary>
		/// Set once Bootstrap has succeeded.
		/// </summary>
		public bool isLaunched { get; private set; }

		public bool isAppleGuard { get; private set; }

		public string latestVersion { get; private set; }

		public int requiredClientDataVersion { get; private set; }

		public void AddOnStartRequest(Action onStartRequest)
		{
			_onStartRequests.Add(onStartRequest);
		}

		public void AddOnFinishRequest(Action onFinishRequest)
		{
			_onFinishRequests.Add(onFinishRequest);
		}

		//================
		// Execute
		//================

		/// <summary>
		/// Sends the request and calls back on the main thread with its Metadata. A missing session
		/// or required key fails at once, without a request.
		/// </summary>
		public void Execute(AbstractRequest request, OnLoadComplete onLoadComplete, params BackendOption[] options)
		{
			if (options == null)
			{
				options = new BackendOption[0];
			}

			var parameters = new Dictionary<string, object>(request.parameters);

			string session = null;
			if (request.isSessionRequired)
			{
				session = MyUserData.Instance.session;
				if (string.IsNullOrEmpty(session))
				{
					onLoadComplete(Metadata.CreateError(ErrorData.ErrorId.ClientSessionIsEmpty));
					return;
				}
				parameters[SESSION_KEY] = session;
			}

			if (request.isConnectionIdRequired && !parameters.ContainsKey(CONNECTION_ID_KEY))
			{
				parameters[CONNECTION_ID_KEY] = GenerateConnectionId();
			}

			List<string> missingKeys = request.Validate(parameters);
			if (missingKeys.Count > 0)
			{
				Debug.LogError(request.GetType().Name + ": required parameters missing: " + string.Join(", ", missingKeys.ToArray()));
				onLoadComplete(Metadata.CreateFromBackendResult(BackendResult.CreateError(BackendResult.Error.RequiredIsNull)));
				return;
			}

			bool callOnRequest = !HasOption(options, BackendOption.DontCallOnRequest);

			_executionCount++;
			if (callOnRequest)
			{
				CallActions(_onStartRequests);
			}

			request.ResetAutoRetriedCount();

			Send(request, parameters, session, options, (Metadata metadata) =>
			{
				_executionCount--;
				if (callOnRequest)
				{
					CallActions(_onFinishRequests);
				}

				onLoadComplete(metadata);
			});
		}

		private void Send(AbstractRequest request, Dictionary<string, object> parameters, string session, BackendOption[] options, Action<Metadata> onFinish)
		{
			BackendRequest backendRequest = new BackendRequest(request.requestMethod, request.url, request.GetType(), request.cachePath);
			backendRequest.timeout = GetTimeout(request);

			foreach (var pair in parameters)
			{
				if (pair.Key == SESSION_KEY)
				{
					continue;
				}
				// A query string cannot carry a null; POST bodies keep it as JSON null.
				if (pair.Value == null && request.requestMethod == BackendRequest.RequestMethod.GET)
				{
					continue;
				}
				backendRequest.parameters[pair.Key] = pair.Value;
			}

			if (session != null)
			{
				backendRequest.SetSession(SESSION_KEY, session);
			}

			backendRequest.GetHeaders()[Config.API_REQUEST_HEADER_KEY_VERSION] = Const.GetVersionString();

			if (request.isSignatureRequired && request.requestMethod == BackendRequest.RequestMethod.POST)
			{
				backendRequest.SetSignature(Config.API_SIGNATURE_HEADER_KEY, Config.API_SIGNATURE_SECRET, Config.API_SIGNATURE_SALT, Config.API_SIGNATURE_MASK);
			}

			bool isParseRequired = !HasOption(options, BackendOption.NotParse);

			// The reply is parsed here on the main thread, not by the sender on its worker thread.
			var sendOptions = new List<BackendOption>(options);
			if (isParseRequired)
			{
				sendOptions.Add(BackendOption.NotParse);
			}

			BackendLogic.Instance.Send(backendRequest, (BackendResult result) =>
			{
				if (isParseRequired && !result.hasError)
				{
					result = Parse(request.GetType(), result);
				}

				OnSendComplete(request, parameters, session, options, result, onFinish);
			}, sendOptions.ToArray());
		}

		private void OnSendComplete(AbstractRequest request, Dictionary<string, object> parameters, string session, BackendOption[] options, BackendResult result, Action<Metadata> onFinish)
		{
			Metadata metadata = Metadata.CreateFromBackendResult(result);

			bool isConnectionError = result.hasError
				&& (result.errorCode == BackendResult.Error.Timeout || result.errorCode == BackendResult.Error.ConnectionFailed);

			if (isConnectionError && request.autoRetriedCount < Config.AUTO_RETRY_COUNT)
			{
				request.IncrementAutoRetriedCount();
				Send(request, parameters, session, options, onFinish);
				return;
			}

			bool isRetryError = !metadata.isSuccess && metadata.error.actionType == ErrorData.ActionType.Retry;

			if (isConnectionError || isRetryError)
			{
				string title = isConnectionError ? Localization.instance.Get("connection_error_title") : Localization.instance.Get("error_title");
				string body = isConnectionError ? Localization.instance.Get("connection_error_message") : metadata.message;

				ShowRetryDialog(title, body, HasOption(options, BackendOption.CanCancelRetrying),
					() =>
					{
						request.ResetAutoRetriedCount();
						Send(request, parameters, session, options, onFinish);
					},
					() =>
					{
						onFinish(metadata);
					});
				return;
			}

			onFinish(metadata);
		}

		/// <summary>
		/// Retry sends the request again; the Close button, offered only when cancelling is allowed,
		/// ends it with the error.
		/// </summary>
		private void ShowRetryDialog(string title, string body, bool canCancel, Action onRetry, Action onCancel)
		{
			try
			{
				SystemMessageManager.Instance.OpenDialog(
					title,
					body,
					SystemMessageManager.DialogButtonType.Retry,
					onRetry,
					SeId.Button,
					canCancel ? SystemMessageManager.DialogButtonType.Close : SystemMessageManager.DialogButtonType.None,
					canCancel ? onCancel : null,
					SeId.Button);
			}
			catch (Exception e)
			{
				// Without a dialog the player could never answer it, so the error is handed back.
				Debug.LogException(e);
				onCancel();
			}
		}

		private static BackendResult Parse(Type requestType, BackendResult result)
		{
			try
			{
				var converter = new SmartJsonConverter(requestType);
				result.responseObject = JsonConvert.DeserializeObject<JsonNetBackendResponse>(result.responseText, converter);
			}
			catch (Exception e)
			{
				Debug.LogError(requestType.Name + ": invalid JSON: " + e.Message);
				return BackendResult.CreateError(BackendResult.Error.InvalidJson, result.statusCode, result.responseText, e.Message);
			}

			if (result.responseObject == null)
			{
				return BackendResult.CreateError(BackendResult.Error.InvalidJson, result.statusCode, result.responseText);
			}

			return result;
		}

		private int GetTimeout(AbstractRequest request)
		{
			if (request.timeout.HasValue)
			{
				return request.timeout.Value;
			}
			if (_httpTimeoutSecs > 0)
			{
				return _httpTimeoutSecs;
			}
			return Config.TIME_OUT_SECONDS;
		}

		private static bool HasOption(BackendOption[] options, BackendOption option)
		{
			return Array.IndexOf(options, option) >= 0;
		}

		private static void CallActions(List<Action> actions)
		{
			foreach (var action in actions.ToArray())
			{
				action();
			}
		}

		//================
		// Bootstrap
		//================

		/// <summary>
		/// Loads the bundled master data into MasterDataManager and calls onMasterDataLoaded, then
		/// (a frame later) the client data kept from an earlier start, and reports what became of
		/// it.
		/// </summary>
		public void PrepareBootstrap(string masterDataJson, Action onMasterDataLoaded, Action<ClientDataCacheStatus> onClientDataLoaded)
		{
			_isClientDataFromServer = false;
			_loadedClientDataVersion = -1;

			ClientDataJsonResponse masterData = null;
			try
			{
				masterData = ParseClientData(masterDataJson);
			}
			catch (Exception e)
			{
				Debug.LogError("master data: " + e.Message);
			}

			if (masterData != null)
			{
				MasterDataManager.LoadClientData(masterData);
				_loadedClientDataVersion = masterData.version;
			}

			onMasterDataLoaded();

			ClientDataVersionData versionData = ReadClientDataVersion();
			if (versionData == null || versionData.bundleVersion != new BuildPreference().bundleVersion)
			{
				BackendLogic.Instance.Post(() => onClientDataLoaded(ClientDataCacheStatus.NotUse));
				return;
			}

			_loadedClientDataVersion = versionData.clientDataVersion;

			BackendLogic.Instance.Post(() =>
			{
				ClientDataJsonResponse cachedData = null;
				try
				{
					cachedData = ParseClientData(File.ReadAllText(GetCacheFilePath(CLIENT_DATA_CACHE_FILE)));
				}
				catch (Exception e)
				{
					Debug.LogError("client data cache: " + e.Message);
				}

				if (cachedData == null)
				{
					ClearCache();
					onClientDataLoaded(ClientDataCacheStatus.FailedToUse);
					return;
				}

				// Client data fetched meanwhile by Bootstrap is newer than the cache.
				if (!_isClientDataFromServer)
				{
					MasterDataManager.LoadClientData(cachedData);
				}
				onClientDataLoaded(ClientDataCacheStatus.Use);
			});
		}

		/// <summary>
		/// required_version (versions, worlds; the world's host), then the startup json, then the
		/// client data when the loaded one is not the version asked for. An app older than the
		/// required version, a redirect or an open maintenance fails the start.
		/// </summary>
		public void Bootstrap(Action onSuccess, Action<Metadata> onFailure, params BackendOption[] options)
		{
			RootService.New().RequiredVersionJson(
				DEVICE,
				(string requiredVersion, string latestVersion, string appleGuardVersion, string redirectUrl, string startupJsonFilename) =>
				{
					string currentVersion = Const.GetVersionString();

					this.latestVersion = latestVersion ?? string.Empty;
					this.isAppleGuard = !string.IsNullOrEmpty(appleGuardVersion) && currentVersion == appleGuardVersion;

					if (!string.IsNullOrEmpty(requiredVersion) && TopScene.CompareVersion(currentVersion, requiredVersion) < 0)
					{
						onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientAppVersionError));
						return;
					}

					if (!string.IsNullOrEmpty(redirectUrl))
					{
						onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientCantStart));
						return;
					}

					WorldData world = MyUserData.Instance.currentWorld;
					if (world != null)
					{
						MasterDataManager.ChangeHost(world);
						requiredClientDataVersion = world.clientDataVersion;
					}

					RootService.New().StartupJson(
						DEVICE,
						startupJsonFilename,
						() =>
						{
							if (MasterDataManager.maintenanceData != null && MasterDataManager.maintenanceData.IsOpen())
							{
								onFailure(Metadata.CreateError(ErrorData.ErrorId.UnderMaintenance));
								return;
							}

							if (_loadedClientDataVersion == requiredClientDataVersion)
							{
								OnSuccessBootstrap(onSuccess);
								return;
							}

							RootService.New().ClientDataJson(
								requiredClientDataVersion,
								() => { OnSuccessBootstrap(onSuccess); },
								(Metadata metadata) => { onFailure(metadata); },
								options);
						},
						(Metadata metadata) => { onFailure(metadata); },
						options);
				},
				(Metadata metadata) => { onFailure(metadata); },
				options);
		}

		private void OnSuccessBootstrap(Action onSuccess)
		{
			isLaunched = true;
			onSuccess();
		}

		/// <summary>
		/// Called by RootService with the required_version reply.
		/// </summary>
		public void LoadRequiredVersion(RequiredVersionJsonResponse response)
		{
			MasterDataManager.LoadRequiredVersion(response);
			requiredClientDataVersion = response.clientDataVersion;
		}

		/// <summary>
		/// Called by RootService with the startup json reply.
		/// </summary>
		public void LoadStartupJson(StartupJsonResponse response)
		{
			MasterDataManager.LoadStartupJson(response);

			_featureSwitches.Clear();
			if (response.featureSwitches != null)
			{
				foreach (var pair in response.featureSwitches)
				{
					_featureSwitches[pair.Key] = pair.Value;
				}
			}

			_httpTimeoutSecs = response.httpTimeoutSecs;

			if (response.assetbundles != null)
			{
				ObteroAssetBundleProxy.UpdateAssetBundleInfo(response.assetbundles);
			}
			ObteroAssetBundleProxy.SetWifiThresholdSize(response.wifiTrafficThreshold);
		}

		/// <summary>
		/// Called by RootService with the client data reply: loads it and keeps it on disk for the
		/// next start.
		/// </summary>
		public void LoadClientData(ClientDataJsonResponse response, string responseText, int version)
		{
			MasterDataManager.LoadClientData(response);
			_isClientDataFromServer = true;
			_loadedClientDataVersion = version;

			try
			{
				File.WriteAllText(GetCacheFilePath(CLIENT_DATA_CACHE_FILE), responseText);
				var versionData = new ClientDataVersionData()
				{
					clientDataVersion = version,
					bundleVersion = new BuildPreference().bundleVersion,
				};
				File.WriteAllText(GetCacheFilePath(CLIENT_DATA_VERSION_FILE), JsonConvert.SerializeObject(versionData));
			}
			catch (Exception e)
			{
				Debug.LogError("client data cache: " + e.Message);
			}
		}

		/// <summary>
		/// Sets DateTimeUtil's standard time from the reply's envelope timestamp.
		/// </summary>
		public void SetStandardTime(Metadata metadata)
		{
			if (metadata.backendResult == null || metadata.backendResult.responseObject == null)
			{
				return;
			}

			long timestamp = metadata.backendResult.responseObject.timestamp;
			if (timestamp > 0)
			{
				DateTimeUtil.SetStandardTime(timestamp);
			}
		}

		public void SyncTime(Action onSuccess, Action<Metadata> onFailure)
		{
			RootService.New().Ping(
				() => { onSuccess(); },
				(Metadata metadata) => { onFailure(metadata); });
		}

		/// <summary>
		/// Accepts the client data either bare or in the API envelope.
		/// </summary>
		private static ClientDataJsonResponse ParseClientData(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}

			JObject root = JObject.Parse(json);
			JToken content = root;

			if (root["result"] is JObject && root["version"] == null)
			{
				content = root["result"];
			}

			return content.ToObject<ClientDataJsonResponse>();
		}

		private static ClientDataVersionData ReadClientDataVersion()
		{
			try
			{
				string path = GetCacheFilePath(CLIENT_DATA_VERSION_FILE);
				if (!File.Exists(path) || !File.Exists(GetCacheFilePath(CLIENT_DATA_CACHE_FILE)))
				{
					return null;
				}
				return JsonConvert.DeserializeObject<ClientDataVersionData>(File.ReadAllText(path));
			}
			catch (Exception e)
			{
				Debug.LogError("client data cache: " + e.Message);
				return null;
			}
		}

		private static string GetCacheFilePath(string fileName)
		{
			return Path.Combine(TextFileUtil.CachePath(), fileName);
		}

		//================
		// Static
		//================

		/// <summary>
		/// A feature is on when the startup json's feature_switches holds its name with a value
		/// above 0; a name it lacks is off.
		/// </summary>
		public static bool IsEnableGameFunction(GameFunction gameFunction)
		{
			int value;
			return _featureSwitches.TryGetValue(gameFunction.ToString(), out value) && value > 0;
		}

		/// <summary>
		/// The world choice is offered only when there is more than one world.
		/// </summary>
		public static bool IsEnableWorld()
		{
			return MasterDataManager.worlds != null && MasterDataManager.worlds.Count > 1;
		}

		/// <summary>
		/// Forgets the client data kept on disk, so the next start fetches it again.
		/// </summary>
		public static void ClearCache()
		{
			foreach (var fileName in new string[] { CLIENT_DATA_CACHE_FILE, CLIENT_DATA_VERSION_FILE })
			{
				try
				{
					string path = GetCacheFilePath(fileName);
					if (File.Exists(path))
					{
						File.Delete(path);
					}
				}
				catch (Exception e)
				{
					Debug.LogError("clear cache: " + e.Message);
				}
			}
			_loadedClientDataVersion = -1;
		}

		/// <summary>
		/// A new id on every call.
		/// </summary>
		public static string GenerateConnectionId()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
