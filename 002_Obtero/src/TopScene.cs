using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Holoville.HOTween;
using UnityEngine;
using Beltelio;
using Beltelio.Assets;
using Beltelio.Util;
using Obtero;
using Obtero.Assets;
using Obtero.Logic;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Common;
using GalleTec; 


/// <summary>
/// トップシーン
/// </summary>
public class TopScene : SceneRoot
{
	public class Param
	{
		public bool isFirstTutorial;
		public bool showSystemErrorDialog;
	}

	private bool isLogin;

	delegate void CompleteDelegate();
	delegate void ChangeWorldDelegate(Metadata meta);
	delegate void CompleteSnsTransferDelegate();

	#region Inspector

	#region TopMenu

	[SerializeField] private UIPanel _agreementPanel;
	[SerializeField] private ColorObject _agreementTextColorObject;
	[SerializeField] private GameObject _tapToStart;
	[SerializeField] private UISprite _tapToStartSprite;
	private Tweener _tapToStartTweener;

	[SerializeField] private UILabel _versionLabel;
	[SerializeField] private Button _transferButton;
	[SerializeField] private GameObject _wikiLinkButton;
	[SerializeField] private GameObject _clearCacheButton;
	[SerializeField] private UILabel _copyright;

	#endregion // TopMenu

	// FirstAnimation
	[SerializeField] private GameObject _bikeTire;
	[SerializeField] private StartAnimation _startAnimation;

	// SNS
	[SerializeField] private GameObject _googlePlusButton;

	[SerializeField] private BootStrapper _bootStrapper;

	#endregion // Inspector

	private bool _isFirstTutorial;
	private Param _sceneParam;

	private bool isNext = false;
	private bool isGetAuthInfo = false;
	private bool isAccSwitched = false;

	private const string RedirectFile = "Redirect.csv";
	private const string Redirect_PATH = "static/unity/ab/";
	private const string HostMark = "Now@Host";

	/// <summary>
	/// シーンをクリアするかどうか。
	/// </summary>
	public override bool clearHistory
	{
		get { return true; }
	}

	/// <summary>
	/// 初期化処理（１回のみ実行される）
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		API.Init(false);
		ADAPI.Init();
		API.EventLog("INIT", null);
        GalletecFb.Create();

		// The tap to start goes to GoNext, as the project wires buttons by UIButtonMessage.
		UIButtonMessage tapMessage = _tapToStart.AddComponent<UIButtonMessage>();
		tapMessage.target = gameObject;
		tapMessage.functionName = "GoNext";
		// The scene file wired the transfer button to its handler.
		_transferButton.onClicked = OnTransferButtonClick;


        isAccSwitched = false;
	}

	public override void Init()
	{
		base.Init();

		CheckHost();

		_versionLabel.text = string.Format(Localization.instance.Get("version_copy_right"), new BuildPreference().bundleVersion);

		_isFirstTutorial = false;

		StopShowingTapToStart();

		_transferButton.gameObject.SetActive(true);

		_copyright.gameObject.SetActive(true);

		_wikiLinkButton.SetActive(false);

		_clearCacheButton.SetActive(false);

		SceneManager.Instance.AddOnStartChangeScene(OnSceneChange);

		_agreementTextColorObject.alpha = 0.0f;

		_sceneParam = null;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		_sceneParam = (Param)sceneParam;
		_isFirstTutorial = _sceneParam.isFirstTutorial;
	}

	public override void InitAsync(System.Action onComplete)
	{
		if(_isFirstTutorial)
		{
			TutorialServiceGenerated.New().PassCheckPoint(
				TutorialService.CheckPoint.AssetBundle, 
				() => base.InitAsync(onComplete),
				(Metadata metadata) => 
				{
					base.InitAsync(onComplete);

					SystemMessageManager.Instance.HandleError(metadata);
				});
		}
		else
		{
			base.InitAsync(onComplete);
		}
	}

	/// <summary>
	/// シーンが開始される前に呼ばれる。
	/// </summary>
	public override void StartScene()
	{
		base.StartScene();

        if(ApplicationManager.Instance.timeScale != 1f)
        {
            Debug.LogError("[TopScene] ApplicationManager.Instance.timeScale != 1.0f");
            ApplicationManager.Instance.timeScale = 1f;
        }

		if(_sceneParam != null
			&& _sceneParam.showSystemErrorDialog)
		{
			SystemMessageManager.Instance.OpenDialog(
				Localization.instance.Get("error_title"),
				Localization.instance.Get("unexpected_error_change_scene_message"), 
				SystemMessageManager.DialogButtonType.Ok);
		}

		SceneManager.Instance.AddReloadableScene<TopScene>();

		if(_isFirstTutorial)
		{
			StartCoroutine(CoDownloadAssetBundleInFirstTutorial());
		}
		else
		{
			StartCoroutine(CoShowTitle());
		}
	}

	private IEnumerator CoDownloadAssetBundleInFirstTutorial()
	{
		_agreementPanel.gameObject.SetActive(false);

		_transferButton.gameObject.SetActive(false);

		_copyright.gameObject.SetActive(false);

		_wikiLinkButton.SetActive(false);

		_clearCacheButton.SetActive(false);

		_startAnimation.Setup(StartAnimation.AnimationType.Tutorial, ChangeSceneNext);

		yield return 0;

		bool isDownloadConfirming = true;
		ShowDownloadAssetDialog(() => { 
			isDownloadConfirming = false;
		});

		while(isDownloadConfirming)
		{
			yield return 0;
		}

		_startAnimation.Play();

		BeginDownloadAssetBundle();
	}


	private IEnumerator CoShowTitle()
	{
		_startAnimation.HideLoadingAnimation();

		// アニメーション終了時とAgreementパネルが表示されるタイミングとの時間を制御するための変数。
		// 暫定的に2秒
		float agreementStartAt = Time.realtimeSinceStartup;

		// IPhoneXのアプリ起動時に使用領域が正しくないバグに対応
		{
			var cachedScreenHeight = Screen.height;
			yield return new WaitForEndOfFrame();
			while (cachedScreenHeight != Screen.height)
			{
				cachedScreenHeight = Screen.height;
				yield return new WaitForEndOfFrame();
			}
		}
		_agreementTextColorObject.ChangeAlpha(1.0f, 0.1f);
		agreementStartAt = Time.realtimeSinceStartup + 0.1f; // 0.1秒は余白をつけてるのは、キャッシュデータの読み込みなどで1フレーム内で処理が済んでしまうことがある為。

		// アバージョンの読み込み
		while(!AvatarManager.Instance.loadFinished)
		{
			yield return null;
		}

        _startAnimation.Setup(StartAnimation.AnimationType.Normal, ChangeSceneNext);

		// アバター読み込みが早く終わった場合、重くなるのを防ぐために待つ。
		yield return StartCoroutine(CoWaitForFPS(20, 5, 1));

		// ボタン押し易いように表示まで時間を開けて上げる
		while(Time.realtimeSinceStartup - agreementStartAt < 2f)
		{
			yield return null;
		}

		// タイトル音楽再生

		SoundManager.Instance.PlayBGM(BgmId.Top);
        _agreementPanel.gameObject.SetActive(false);

        _transferButton.gameObject.SetActive(true);

		_copyright.gameObject.SetActive(true);

		_startAnimation.Play();

		// iOS版プッシュ通知基盤バージョンに差があった場合はプッシュ通知の利用を再申請する
		string currentBundleVersion = new BuildPreference().bundleVersion;
		string storedBundleVersion = PlayerPrefs.GetString("kwt_push_library_updated", string.Empty);
		if(currentBundleVersion != storedBundleVersion)
		{
			PlayerPrefs.SetString("kwt_push_library_updated", currentBundleVersion);

			bool isPushUpdateCheckFinished = false;
			PushNotification.AddOnUpdateCheckFinished(() =>
				{
					isPushUpdateCheckFinished = true;
				});

			PushNotification.CheckUpdate();

			while(!isPushUpdateCheckFinished)
			{
				yield return null;
			}
		}

		if(LazySceneChanger.Instance.existsReservedScene)
		{
            StopShowingTapToStart();

            galletecWebStart();

        }
		else // ゲームの初めて立ち上げ時
		{
			StartShowingTapToStart();
		}
	}

    private void galletecWebStart()
    {
        
        ScriptRunner.StartCoroutine(coGalletecWebStart());
    }

    IEnumerator coGalletecWebStart()
    {
        yield return new WaitForSeconds(3);
        GoNext();
    }







    #region TopMenu

    private void OnTransferButtonClick()
	{
        API.AccountSwitchAndBind(OnSwitchCallback);
    }



    private void OnWikiLinkButtonClick()
	{
		DialogWindow.Open(
			Localization.instance.Get("confirm"),
			Localization.instance.Get("transition_to_out_of_app_confirm_message"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => OpenLink(string.Empty), SeId.None),
			null,
			true
		);
	}

	private void OnTapClearCache()
	{
		DialogWindow.Open(
			Localization.instance.Get("clear_cache_dialog_title"),
			Localization.instance.Get("clear_cache_dialog_message"),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.No,
				null,
				SeId.Button),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					_tapToStart.SetActive(false);

				#if !NGUI_ASSETBUNDLE_ATLAS
					PerfectGridRefresher.Instance.ClearParameters();
				#endif // !NGUI_ASSETBUNDLE_ATLAS

					Caching.CleanCache();
					AssetBundleDownloader.ClearCache();
					ApplicationLogic.ClearCache();

					_tapToStart.SetActive(true);
				},
				SeId.Button)
		);
	}

	private void OnYesButtonClick(string userCode, string password, PlayerTransferDialogWindow.WindowClose close)
	{
		if(userCode.Length > 0 && password.Length > 0)
		{
			StartCoroutine(CoPlayerTransfer(userCode, password, close));
		}
	}

	private IEnumerator CoPlayerTransfer(string userCode, string password, PlayerTransferDialogWindow.WindowClose close)
	{
		Metadata errorMetaData = null;

		bool isBootStrapping = true;
		_bootStrapper.BootStrap(
			() => OnSuccessBootstrap(
				() =>
				{
					isBootStrapping = false;
				},
				(Metadata meta) =>
				{
					errorMetaData = meta;
					isBootStrapping = false;
				}),
			(Metadata meta) =>
			{
				errorMetaData = meta;
				isBootStrapping = false;
			});

		while(isBootStrapping)
			yield return 0;

		if(errorMetaData != null)
		{
			close(() =>
				{
					OnFailureBootstrap(errorMetaData);
				});
			yield break;
		}

		int currentWorldId = MyUserData.Instance.worldId;
		WorldData codeWorld = MasterDataManager.GetWorldFromUserCode(userCode);

		isBootStrapping = true;
		ChangeWorld(
			codeWorld,
			currentWorldId, 
			(Metadata metadata) =>
			{
				errorMetaData = metadata;
				isBootStrapping = false;
			});

		while(isBootStrapping)
			yield return 0;

		if(errorMetaData != null)
		{
			close(() =>
				{
					OnFailureBootstrap(errorMetaData);
				});
			yield break;
		}

		Debug.Log("UserCode:" + userCode);
		RegisterServiceGenerated.New().Transfer(
			userCode, 
			password,
			() => close(() =>
				{
					_tapToStart.SetActive(false);
					CheckLogin();
				}),
			(Metadata meta) => close(() =>
			{
				if(meta.error.errorId == ErrorData.ErrorId.UnderMaintenance)
				{
					EmergencyMaintenanceDialog();
				}
				else if(codeWorld != null)
				{
					WorldData defaultWorld = MasterDataManager.GetWorld(currentWorldId);
					ChangeWorld(
						defaultWorld,
						codeWorld.id,
						(Metadata worldMeta) =>
						{
							if(worldMeta == null)
							{
								SystemMessageManager.Instance.HandleError(meta);
							}
							else if(worldMeta.error.errorId == ErrorData.ErrorId.UnderMaintenance)
							{
								EmergencyMaintenanceDialog();
							}
							else
							{
								SystemMessageManager.Instance.HandleError(worldMeta);
							}
						});
				}
				else
				{
					SystemMessageManager.Instance.HandleError(meta);
				}
			}));
	}

	private void OnTapSnsTransferButton(SnsType snsType, string token, string oldToken, PlayerTransferMenuDialogWindow.WindowClose close)
	{
		if(token != string.Empty)
		{
			StartCoroutine(CoSnsTransfer(snsType, token, oldToken, close));
		}
		else
		{
			close(() =>
				{
					DialogWindow.Open(
						Localization.instance.Get("sns_transfer_failure_title"),
						Localization.instance.Get("sns_transfer_failure_body")
					);
				});
		}
	}
		
	private IEnumerator CoSnsTransfer(SnsType snsType, string token, string oldToken, PlayerTransferMenuDialogWindow.WindowClose close)
	{
		Metadata errorMetaData = null;
		bool isBootStrapping = true;

		_bootStrapper.BootStrap(
			() => OnSuccessBootstrap(
				() =>
				{
					isBootStrapping = false;
				}, 
				(Metadata metadata) =>
				{
					errorMetaData = metadata;
					isBootStrapping = false;
				}),
			(Metadata metadata) =>
			{
				errorMetaData = metadata;
				isBootStrapping = false;
			});

		while(isBootStrapping)
			yield return 0;

		if(errorMetaData != null)
		{
			close(() =>
				{
					OnFailureBootstrap(errorMetaData);
				});
			yield break;
		}

		int currentWorldId = MyUserData.Instance.worldId;

		bool hasErrorWithoutSnsLinked = false;
		bool isSuccessSnsTransfer = false;
		bool isPlayingSnsTransfer = true;

		Metadata snsTransferMetadata = null;
		CompleteSnsTransferDelegate completeSnsTransfer = null;

		switch(snsType)
		{
		case SnsType.LineV2:
			for(int i = 0; i < MasterDataManager.worlds.Count; ++i)
			{
				WorldData codeWorld = MasterDataManager.worlds[i];

				isPlayingSnsTransfer = true;
				isBootStrapping = true;
				ChangeWorld(
					codeWorld,
					currentWorldId, 
					(Metadata meta) =>
					{
						errorMetaData = meta;
						isBootStrapping = false;
					});

				while(isBootStrapping)
					yield return 0;

				if(errorMetaData != null)
				{
					completeSnsTransfer = () => 
					{
						OnFailureBootstrap(errorMetaData);
					};
					break;
				}
					
				RegisterServiceGenerated.New().SnsTransfer(
					snsType,
					token,
					oldToken,
					() =>
					{
						completeSnsTransfer = () =>
						{
							_tapToStart.SetActive(false);

							DialogWindow.Open(
								Localization.instance.Get("sns_transfer_success_title_line"),
								Localization.instance.Get("sns_transfer_success_body_line"),
								new Button.ButtonParams(
									Button.CommonButtonSpriteName.Ok,
									() =>
									{
										CheckLogin();
									},
									SeId.OK)
							);
						};

						isSuccessSnsTransfer = true;
						isPlayingSnsTransfer = false;
					},
					(Metadata metadata) =>
					{
						hasErrorWithoutSnsLinked = (metadata.error.errorId != ErrorData.ErrorId.SnsLinkedUserNotFoundToLine);

						if(metadata.error.errorId == ErrorData.ErrorId.UnderMaintenance)
						{
							completeSnsTransfer = () =>
							{
								EmergencyMaintenanceDialog();
							};
							isPlayingSnsTransfer = false;
						}
						else
						{
							if(metadata.error.errorId == ErrorData.ErrorId.SnsLinkedUserNotFoundToLine)
							{
								snsTransferMetadata = metadata;
							}
							else
							{
								completeSnsTransfer = () =>
								{
									SystemMessageManager.Instance.HandleError(metadata);
								};
							}

							WorldData defaultWorld = MasterDataManager.GetWorld(currentWorldId);
							ChangeWorld(
								defaultWorld,
								codeWorld.id,
								(Metadata worldMetadata) =>
								{
									if(worldMetadata != null)
									{
										hasErrorWithoutSnsLinked = true;

										completeSnsTransfer = () =>
										{
											if(worldMetadata.error.errorId == ErrorData.ErrorId.UnderMaintenance)
											{
												EmergencyMaintenanceDialog();
											}
											else
											{
												SystemMessageManager.Instance.HandleError(worldMetadata);
											}
										};
									}

									isPlayingSnsTransfer = false;
								});
						}
					});

				while(isPlayingSnsTransfer)
					yield return 0;

				if(isSuccessSnsTransfer
					|| hasErrorWithoutSnsLinked)
				{
					break;
				}
			}
			break;

		case SnsType.Lobi:
			RegisterServiceGenerated.New().SnsTransfer(
				snsType,
				token,
				string.Empty,
				() =>
				{
					completeSnsTransfer = () =>
					{
						_tapToStart.SetActive(false);

						DialogWindow.Open(
							Localization.instance.Get("sns_transfer_success_title_lobi"),
							Localization.instance.Get("sns_transfer_success_body_lobi"),
							new Button.ButtonParams(
								Button.CommonButtonSpriteName.Ok,
								() =>
								{
									CheckLogin();
								},
								SeId.OK)
						);
					};

					isSuccessSnsTransfer = true;
					isPlayingSnsTransfer = false;
				},
				(Metadata metadata) =>
				{
					hasErrorWithoutSnsLinked = (metadata.error.errorId != ErrorData.ErrorId.SnsLinkedUserNotFoundToLobi);

					if(metadata.error.errorId == ErrorData.ErrorId.UnderMaintenance)
					{
						completeSnsTransfer = () =>
						{
							EmergencyMaintenanceDialog();
						};
						isPlayingSnsTransfer = false;
					}
					else
					{
						if(metadata.error.errorId == ErrorData.ErrorId.SnsLinkedUserNotFoundToLobi)
						{
							snsTransferMetadata = metadata;
						}
						else
						{
							completeSnsTransfer = () =>
							{
								SystemMessageManager.Instance.HandleError(metadata);
							};
						}
						isPlayingSnsTransfer = false;
					}
				});

			while(isPlayingSnsTransfer)
				yield return 0;
			break;
		}

		// 見つからなかった場合は最後に自ワールドでのエラーを表示する。
		if(!isSuccessSnsTransfer
			&& snsTransferMetadata != null
			&& !hasErrorWithoutSnsLinked)
		{
			completeSnsTransfer = () =>
			{
				SystemMessageManager.Instance.HandleError(snsTransferMetadata);
			};
		}

		close(() =>
			{
				if(completeSnsTransfer != null)
				{
					completeSnsTransfer();
				}
			});
	}

	private void ChangeWorld(WorldData world, int currentWorldId, ChangeWorldDelegate callback)
	{
		if(world != null
			&& world.id != currentWorldId)
		{
			ApplicationLogic.ClearCache();

			// 引き継ぎしたルールのデータをセットし
			MyUserData.Instance.worldId = world.id;
			MasterDataManager.ChangeHost(world);

			// BootStrapする
			_bootStrapper.BootStrap(
				() => OnSuccessBootstrap(
					() => 
					{
						if(callback != null)
						{
							callback(null);
						}
					},
					(Metadata meta) =>
					{
						if(callback != null)
						{
							callback(meta);
						}
					}),
				(Metadata meta) =>
				{
					if(callback != null)
					{
						callback(meta);
					}
				});
		}
		else if(callback != null)
		{
			callback(null);
		}
	}

	private void OnGooglePlusButtonClick()
	{
	}

	#endregion // TopMenu

	#region Start
    //開始入口
	public void GoNext()
	{
        isGetAuthInfo = false;
		isNext = false;

		StopShowingTapToStart();

        StartCoroutine(GetAuthInfo());
	}

	private void OnNext()
    {
        GalleTec.Utilities.DebugLog("@@@@@isNext1");
        if (!isNext)
		{
            GalleTec.Utilities.DebugLog("@@@@@isNext2");
            isNext = true;

			_bootStrapper.BootStrap(
				() => OnSuccessBootstrap(
					CheckLogin,
					(Metadata meta) => OnFailureBootstrap(meta)
				),
				OnFailureBootstrap);
		}
	}
    IEnumerator GetAuthInfo()
    {
        while(!isGetAuthInfo)
        {
            GalleTec.Utilities.DebugLog("do Galletec Auth");
            API.GalleTecAuth("cht", onAuthCallback);
            yield return new WaitForSeconds(5);
        }
    }

	private void OnSuccessBootstrap(BootStrapper.OnSuccessBootStrap onSuccess, BootStrapper.OnFailureBootStrap onFailure)
	{
		// 現在のバージョン取得
		string currentVersion = Const.GetVersionString();

		if(CompareVersion(currentVersion, ApplicationLogic.Instance.latestVersion) < 0)
		{
			string message = Localization.instance.Get("application_update_message_android");

		#if UNITY_IOS
			message = Localization.instance.Get(LangKey.applicationUpdateMessageIOS);
		#endif // UNITY_IOS

			System.Action onUpdate = () => 
			{
			#if UNITY_ANDROID
				OpenLink(Config.APPLICATION_UPDATE_URL);

				Application.Quit();
			#else // UNITY_ANDROID
				OpenApplicationStore();
			#endif // UNITY_ANDROID
			};

			Button.ButtonParams updateButtonParams = new Button.ButtonParams(
				Button.CommonButtonSpriteNameSub.Update,
				onUpdate,
				SeId.Button);

			DialogWindow.Open(
				Localization.instance.Get("information_title"),
				message,
				new Button.ButtonParams(
					Button.CommonButtonSpriteName.Close,
					() => 
					{
						StartShowingTapToStart();
					},
					SeId.Button),
				updateButtonParams);
		}
		else
		{
			onSuccess();
		}
	}

	internal static int CompareVersion(string a, string b)
	{
		if(a == null || b == null)
		{
			return string.Compare(a, b);
		}

		string[] x = a.Split('.');
		string[] y = b.Split('.');
		for(int i = 0; i < Math.Max(x.Length, y.Length); i++)
		{
			string sx = i < x.Length ? x[i] : "0";
			string sy = i < y.Length ? y[i] : "0";
			int px, py;
			int result = (int.TryParse(sx, out px) && int.TryParse(sy, out py))
				? px.CompareTo(py)
				: string.CompareOrdinal(sx, sy);
			if(result != 0)
			{
				return result;
			}
		}
		return 0;
	}

	private void OnFailureBootstrap(Metadata metadata)
	{
		StartShowingTapToStart();
		
		if(metadata == null) 
		{
			Debug.Log("On Failure Bootstrap, MetaData is Null");
			return;
		}

		switch((ErrorData.ErrorId)metadata.error.id)
		{
		case ErrorData.ErrorId.ClientCantStart:
			if(!string.IsNullOrEmpty(MasterDataManager.redirectUrl))
			{
				OpenLink(MasterDataManager.redirectUrl);
			}
			else
			{
				SystemMessageManager.Instance.HandleError(metadata);
			}
			break;

		case ErrorData.ErrorId.ClientAppVersionError:
			string message = Localization.instance.Get("application_update_message_android");

		#if UNITY_IOS
			message = Localization.instance.Get(LangKey.applicationUpdateMessageIOS);
		#endif // UNITY_IOS

			System.Action onUpdate = () => 
			{
			#if UNITY_ANDROID
				OpenLink(Config.APPLICATION_UPDATE_URL);

				Application.Quit();
			#else // UNITY_ANDROID
				OpenApplicationStore();
			#endif // UNITY_ANDROID
			};

			DialogWindow.Open(
				Localization.instance.Get("information_title"),
				message,
				new Button.ButtonParams(
					Button.CommonButtonSpriteNameSub.Update,
					onUpdate,
					SeId.Button)
			);
			break;

		case ErrorData.ErrorId.UnderMaintenance:
			if(MasterDataManager.maintenanceData != null
				&& MasterDataManager.maintenanceData.IsOpen())
			{
				MaintenanceLargeData maintenanceData = MasterDataManager.maintenanceData;
				string maintenanceMessage = string.Empty;

				if(string.IsNullOrEmpty(maintenanceData.explanation))
				{
					maintenanceMessage = Localization.instance.Get("maintenance_dialog_message_start");
				}
				else
				{
					maintenanceMessage = maintenanceData.explanation;
				}

				maintenanceMessage += "\n" + string.Format(
					Localization.instance.Get("maintenance_dialog_message_term"),
					maintenanceData.startAt.ToString("M月d日HH:mm"),
					maintenanceData.endAt.ToString("M月d日HH:mm"));

				SystemMessageManager.Instance.OpenDialog(
					Localization.instance.Get("maintenance_dialog_title"),
					maintenanceMessage,
					SystemMessageManager.DialogButtonType.Ok);
			}
			else
			{
				EmergencyMaintenanceDialog();
			}
			break;

		default:
			SystemMessageManager.Instance.HandleError(metadata);
			break;
		}
	}

	private void CheckLogin()
	{
        
        string account = API.GetUserInfo().uid;

        if(account == string.Empty)
		{
			DialogWindow.Open(
				Localization.instance.Get("signup_error_title"),
				Localization.instance.Get("signup_error_message_other"),
				new Button.ButtonParams(
					Button.CommonButtonSpriteName.Ok,
					() => SceneManager.Instance.ChangeScene<TopScene>(),
					SeId.Button)
			);

			return;
		}

		// 以前のアカウント確認
		if(StickyPlayerPrefs.HasKey("kwt_uuid"))
		{
			// 違うアカウントを切り替えた
			GalleTec.Utilities.DebugLog("!!! CheckLogin, has UUID...");
			string uuid = StickyPlayerPrefs.GetString("kwt_uuid", string.Empty);
			
			if(account != string.Empty && account != uuid)
			{
				GalleTec.Utilities.DebugLog("!!! CheckLogin, account diff...");
				GalleTec.Utilities.DebugLog("!!! CheckLogin, old acc = " + uuid);
				GalleTec.Utilities.DebugLog("!!! CheckLogin, acc = " + account);

                RegisterServiceGenerated.New().DeleteToken();
                StickyPlayerPrefs.DeleteKey("kwt_uuid");
			}
		}
		
		// 未登録者のチェック
		if(!RegisterServiceGenerated.New().IsRegistered())
		{
            
            RegisterServiceGenerated.New().PreSignup(
                Config.osType,
				(bool isRegistered) =>
				{
					if(!isRegistered)
					{
                       
                        // 初回チュートリアルを再度行なわせるために、ローカルに保存されているチュートリアル進行状況を新規に送り直す。
                        FirstTutorialState firstTutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
                        RegisterServiceGenerated.New().DeleteToken();
                        FirstTutorialState newFirstTutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
                        newFirstTutorialState.registerPositions = firstTutorialState.registerPositions;

                        ChangeWithLoadingScene(typeof(RegisterTopScene), true);
					}
					else
					{
						DialogWindow.Open(
							Localization.instance.Get("signup_error_title_registered"),
							Localization.instance.Get("signup_error_message_registered"),
							new Button.ButtonParams(
								Button.CommonButtonSpriteName.Ok,
								() => SceneManager.Instance.ChangeScene<TopScene>(),
								SeId.Button)
						);
					}
				},
				(Metadata meta) =>
				{
					SystemMessageManager.Instance.HandleError(meta);
				});
		}
		else
		{
			// ログインへ移行する
			Login();
		}
	}

	private void Login()
	{
		UserServiceGenerated.New().Login(
			() => 
			{
				RegisterServiceGenerated.New().SaveToken(
					PushNotification.deviceToken,
					() =>
					{
						CheckRestore();
					},
					(Metadata meta) =>
					{
						// リストアへ
						CheckRestore();
					});

                if (!isLogin)
                {
                    API.EventLog("GAME_START", null);
                    isLogin = true;
                }

            },
			(Metadata meta) => 
			{
				StartShowingTapToStart();

                if (meta.error.errorId == ErrorData.ErrorId.TokenNotFound) 		// ログインできない時、認証系が有効じゃない
				{
					RegisterServiceGenerated.New().DeleteToken();
                    GoNext();

                }
				else if(meta.error.errorId == ErrorData.ErrorId.UnderMaintenance)
				{
					EmergencyMaintenanceDialog();
				}
				else
				{
					StartShowingTapToStart();
					SystemMessageManager.Instance.HandleError(meta);
				}
			},
            
			false);
	}

	private void EmergencyMaintenanceDialog()
	{
		string message = Localization.instance.Get("maintenance_dialog_message_start");

		SystemMessageManager.Instance.OpenDialog(
			Localization.instance.Get("maintenance_dialog_title"),
			message,
			SystemMessageManager.DialogButtonType.Ok,
			() => StartShowingTapToStart());
	}
		
	private void HandleError(Metadata metadata)
	{
		MarketManager.Release();
		SystemMessageManager.Instance.HandleError(metadata);
	}

	private void CheckRestore()
	{
		DownloadAssetBundle();
	}

	private void OnRestored(bool isRestored)
	{
		MarketManager.Release();

		DownloadAssetBundle();
	}

	private void OnErrorRestored(string errorMessage)
	{
		Debug.LogError(errorMessage);

		MarketManager.Release();

		DownloadAssetBundle();
	}

	private void DownloadAssetBundle()
	{
		ShowDownloadAssetDialog(BeginDownloadAssetBundle);
	}

	private void BeginDownloadAssetBundle()
	{
		StartCoroutine(CoDownloadAssetBundle());
	}

	private IEnumerator CoDownloadAssetBundle()
	{
		var download = ObteroAssetBundleProxy.DownloadAll();

		if(_isFirstTutorial)
		{
			SoundManager.Instance.PlayBGM(BgmId.AssetBundle);

			yield return new WaitForSeconds(7.0f);
		}

		if(download.IsCompleted)
		{
			Debug.Log("找不到下載資料");
			ChangeSceneNext();
			yield break;
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		SoundManager.Instance.PlayBGM(BgmId.AssetBundle);
		
		_startAnimation.LoadingStart();
		
		_transferButton.gameObject.SetActive(false);

	#if UNITY_ANDROID
		_googlePlusButton.SetActive(false);
	#endif // UNITY_ANDROID
	
		_copyright.gameObject.SetActive(false);

		_wikiLinkButton.SetActive(false);

		_clearCacheButton.SetActive(false);

		while(!download.IsCompleted)
		{
			_startAnimation.SetProgress(download.Progress);

			yield return null;
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		_startAnimation.SetProgress(1.0f);
	}

	private void ShowDownloadAssetDialog(CompleteDelegate onConfirmed)
	{
		long downloadSize = ObteroAssetBundleProxy.GetDownloadSize();

		if(downloadSize <= 0L) // ダウンロード対象ファイルがひとつもないなら警告を出さない
		{
			if(onConfirmed != null)
			{
				onConfirmed();
			}

			return;
		}

		string title = Localization.instance.Get("data_download_title");

		string message = (downloadSize < ObteroAssetBundleProxy.wifiThresholdSize)
			? Localization.instance.Get("small_data_download_message")
			: Localization.instance.Get("large_data_download_message");

		string note = (downloadSize < ObteroAssetBundleProxy.wifiThresholdSize)
			? Localization.instance.Get("small_data_download_note")
			: Localization.instance.Get("large_data_download_note");


		bool downloadAssets = false;

		DialogWindow.Open(
			title,
			string.Format(message, GetDownloadSizeWithMB(downloadSize)),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Cancel,
				null,
				SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Ok,
				() => { downloadAssets = true; },
				SeId.OK),
			() =>
			{
				if(onConfirmed != null && downloadAssets)
				{
					onConfirmed();
				}
				else
				{
					StartShowingTapToStart();
				}
			},
			false,
			note);
	}

	private string GetDownloadSizeWithMB(long byteSize)
	{
		float mb = (float)byteSize / 1024.0f;

		if(mb < 1024.0f)
		{
			return string.Format("{0:0.0}KB", mb);
		}

		mb /= 1024.0f;

		return string.Format("{0:0.0}MB", mb);
	}

	private void ChangeSceneNext()
	{
        API.EventLog("GAME_START", null);

		if(_isFirstTutorial)
		{
			LazySceneChanger.Instance.DiscardReservedScene(() => ChangeWithLoadingScene(typeof(MyPageScene), true, null));
		}
		else if(MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamSelect))
		{
			LazySceneChanger.Instance.DiscardReservedScene(() => ChangeWithLoadingScene(typeof(RegisterAvatarCompleteScene), true, null));
		}
		else
		{
			TopSceneChangeProcess.StartProcess(ChangeWithLoadingScene, OnResumeGame);
		}
	}

	private void OnResumeGame(TopSceneChangeProcess.ResumeScene resumeScene)
	{
		switch(resumeScene)
		{
		case TopSceneChangeProcess.ResumeScene.Practice:
			OnPracticeResume();
			break;
		case TopSceneChangeProcess.ResumeScene.RaidTeam:
			OnRaidTeamResume();
			break;
		case TopSceneChangeProcess.ResumeScene.Fishing:
			OnFishingResume();
			break;
		case TopSceneChangeProcess.ResumeScene.Showdown:
			OnTeamShowdownResume();
			break;
		case TopSceneChangeProcess.ResumeScene.Corps:
			OnTeamCorpsResume();
			break;
		case TopSceneChangeProcess.ResumeScene.Duel:
			OnDuelResume();
			break;
		case TopSceneChangeProcess.ResumeScene.Cycling:
			OnCyclingResume();
			break;
		case TopSceneChangeProcess.ResumeScene.Dungeon:
			OnDungeonResume();
			break;
		default:
			Debug.LogError("非對應的resume：" + resumeScene.ToString());
			break;
		}
	}

	private void OnResumeGameFailure(Metadata metadata)
	{
		SystemMessageManager.Instance.HandleError(metadata);
	}

	private void OnPracticeResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("practice_resume_title"), 
			Localization.instance.Get("practice_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickPracticeResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickPracticeResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickPracticeResume()
	{
		PracticeState state = PracticeServiceGenerated.New().GetState();
		if(state.expiredAt > DateTimeUtil.Now)
		{
			StartTransition(typeof(PracticeScene));

			SoundManager.Instance.PlayBGM(BgmId.Practice);
		}
		else
		{
			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("practice_resume_error_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => CancelPracticeResume(), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickPracticeResumeCancel()
	{
		PracticeState state = PracticeServiceGenerated.New().GetState();
		string message = Localization.instance.Get("practice_resume_confirm_body");
		DialogWindow.Open(
			Localization.instance.Get("practice_resume_title"), 
			message,
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickPracticeResume(), SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => CancelPracticeResume(), SeId.OK), 
			null,
			true);
	}

	private void CancelPracticeResume()
	{
		PracticeState state = PracticeServiceGenerated.New().GetState();
		string token = state.practiceToken;

		PracticeServiceGenerated.New().Gameover(
			token,
			() =>
			{
				ChangeWithLoadingScene(typeof(MyPageScene), true);
			},
		(Metadata metadata) =>
			{
				OnResumeGameFailure(metadata);
			});
	}

	private void OnRaidTeamResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickRaidTeamResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickRaidTeamResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickRaidTeamResume()
	{
		MiniGameState state = MiniGameHelper.GetMiniGameState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			RaidTeamMinigameLogic.PrepairResumeMinigame(
				() =>
				{
					StartTransition(() =>
						{
							RaidTeamMinigameLogic.StartMinigame();
						});
				},
				(Metadata meta) =>
				{
					OnResumeGameFailure(meta);
				});
		}
		else
		{
			RaidTeamServiceGenerated.New().Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickRaidTeamResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickRaidTeamResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					RaidTeamServiceGenerated.New().Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);
	}

	private void OnFishingResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickFishingResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickFishingResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickFishingResume()
	{
		FishingState state = FishingServiceGenerated.New().GetState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			FishingLogic.PrepareResume(
				() =>
				{
					StartTransition(typeof(FishingScene));
				},
				(Metadata meta) =>
				{
					OnResumeGameFailure(meta);
				});
		}
		else
		{
			FishingLogic.Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickFishingResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickFishingResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					FishingLogic.Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);
	}

	private void OnTeamShowdownResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickTeamShowdownResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickTeamShowdownResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickTeamShowdownResume()
	{
		TeamShowdownState state = ShowdownServiceGenerated.New().GetState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			TeamShowdownLogic.PrepareResume(
				() =>
				{
					StartTransition(typeof(TeamShowdownScene));
				},
				(Metadata meta) =>
				{
					OnResumeGameFailure(meta);
				});
		}
		else
		{
			TeamShowdownLogic.Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickTeamShowdownResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickTeamShowdownResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					TeamShowdownLogic.Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);
	}

	private void OnTeamCorpsResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickTeamCorpsResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickTeamCorpsResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickTeamCorpsResume()
	{
		CorpsState state = CorpsLogic.GetState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			CorpsLogic.PrepareResume(
				() =>
				{
					StartTransition(typeof(CorpsScene));
				},
				(Metadata meta) =>
				{
					SystemMessageManager.Instance.HandleError(meta);
				});
		}
		else
		{
			CorpsLogic.Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickTeamCorpsResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickTeamCorpsResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					CorpsLogic.Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);
	}

	private void OnDuelResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickDuelResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickDuelResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickDuelResume()
	{
		DuelState state = DuelLogic.GetState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			DuelLogic.PrepareResume(
				() =>
				{
					StartTransition(typeof(DuelScene));
				},
				(Metadata meta) =>
				{
					SystemMessageManager.Instance.HandleError(meta);
				});
		}
		else
		{
			DuelLogic.Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickDuelResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickDuelResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					DuelLogic.Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);	
	}

	private void OnCyclingResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("practice_resume_title"), 
			Localization.instance.Get("cycling_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickCyclingResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickCyclingResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickCyclingResume()
	{
		CyclingState state = CyclingLogic.GetState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			CyclingLogic.PrepareResume(
				() =>
				{
					StartTransition(typeof(CyclingMainScene));
				},
				(Metadata meta) =>
				{
					SystemMessageManager.Instance.HandleError(meta);
				});
		}
		else
		{
			CyclingLogic.Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickCyclingResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("practice_resume_title"), 
			Localization.instance.Get("cycling_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickCyclingResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					CyclingLogic.Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);
	}

	private void OnDungeonResume()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.DontResume, OnClickDungeonResumeCancel, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteNameSub.Resume, OnClickDungeonResume, SeId.OK), 
			null,
			true);
	}

	private void OnClickDungeonResume()
	{
		DungeonState state = DungeonLogic.GetState();
		if(DateTimeUtil.Now < state.expiredAt)
		{
			DungeonLogic.PrepareResume(
				() =>
				{
					StartTransition(typeof(DungeonScene));
				},
				(Metadata meta) =>
				{
					SystemMessageManager.Instance.HandleError(meta);
				});
		}
		else
		{
			DungeonLogic.Clear();

			DialogWindow.Open(
				Localization.instance.Get("error_title"), 
				Localization.instance.Get("minigame_resume_timeover_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => ChangeWithLoadingScene(typeof(MyPageScene), true), SeId.Button),
				null,
				null,
				true);
		}
	}

	private void OnClickDungeonResumeCancel()
	{
		DialogWindow.Open(
			Localization.instance.Get("minigame_resume_title"), 
			Localization.instance.Get("minigame_resume_confirm_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => OnClickDungeonResume(), SeId.Cancel),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				() =>
				{
					DungeonLogic.Clear();
					ChangeWithLoadingScene(typeof(MyPageScene), true);
				},
				SeId.OK),
			null,
			true);	
	}
	
	#endregion // Start

	#region Service

	// --- Service ---
	private void OnSceneChange()
	{
		_startAnimation.Stop();
		
		_bikeTire.SetActive(false);
	}
	// --- Service ---

	#endregion // Service

    #region "Scene And Input"

    public override void Format()
    {
        base.Format();

        SceneManager.Instance.RemoveOnStartChangeScene(OnSceneChange);

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    public override void OnAndroidBackButton()
    {
        SystemMessageManager.Instance.ConfirmApplicationQuit();
    }

    #endregion // Scene And Input

    #region TapToStart

    private void StartShowingTapToStart()
	{
		_tapToStart.gameObject.SetActive(true);

		if(_tapToStartTweener != null)
		{
			_tapToStartTweener.Kill();
			_tapToStartTweener = null;
		}

		PlaySwitching();
	}

	private void StopShowingTapToStart()
	{
		_tapToStart.gameObject.SetActive(false);

		if(_tapToStartTweener != null)
		{
			_tapToStartTweener.Kill();
			_tapToStartTweener = null;
		}
	}

	private void PlaySwitching()
	{
		_tapToStartTweener = HOTween.To(_tapToStartSprite, 1.0f, new TweenParms().Prop("alpha", 0.5f).OnComplete(() =>
			{
				_tapToStartTweener = HOTween.To(_tapToStartSprite, 1.0f, new TweenParms().Prop("alpha", 1.0f).OnComplete(() =>
					{
						PlaySwitching();
					}));
			}));
	}

    #endregion // TapToStart

    #region "Galletec delegate"

    //galletec
    private void onAuthCallback(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            GalleTec.API.UserInfo info = GalleTec.API.GetUserInfo();

            GalleTec.Utilities.DebugLog("galletec login success");
            GalleTec.Utilities.DebugLog("galletec uid : " + info.uid);
            GalleTec.Utilities.DebugLog("galletec name : " + info.name);
            GalleTec.Utilities.DebugLog("galletec avatarURL : " + info.avatarURL);

            isGetAuthInfo = true;
            OnNext();
        }
        else
        {
            GalleTec.Utilities.DebugLog("galletec login fail");
        }
    }

    // 帳號互轉
    private void OnSwitchCallback(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            string switchAndBindMsg = string.Empty;

            if (API.GetSwitchAndBindInfo().type == "Binding")
            {
                switchAndBindMsg = Localization.instance.Get("binding_success_message");
            }
            else if (API.GetSwitchAndBindInfo().type == "Switch")
            {
                switchAndBindMsg = Localization.instance.Get("switch_success_message");
            }

           
            DialogWindow.Open(
                Localization.instance.Get("tip_title"),
                switchAndBindMsg,
          
                 new Button.ButtonParams(
                    Button.CommonButtonSpriteName.Ok,
                    () => API.RestartApp(),
                    SeId.Button));
        }
        else
        {
            GalleTec.Utilities.DebugLog("galletec Switch fail");
            if (!API.GetSwitchAndBindInfo().isCancelled)
                DialogWindow.Open(
                Localization.instance.Get("tip_title"),
                Localization.instance.Get("switch_fail_message")
            );
        }

    }

    #endregion


    #region Host Check

    private void CheckHost()
    {
        try
        {
            List<string> allset = null;
            if (File.Exists(Application.persistentDataPath + "/" + RedirectFile))
            {
                allset = TextFileUtil.ReadFromFile(RedirectFile);
                CheckHostList(allset, "Andriod");
                CheckHostSave();
            }
        }
        catch(Exception e)
        {
            Debug.LogError("CheckHost error:" + e.Message);
        }
    }

    private void CheckHostList(List<string> allset, string platform)
    {
        if(allset == null)
        {
            return;
        }

        var setting = new BuildPreference();
        for(int i = 1; i < allset.Count; i++)
        {
            string[] args = allset[i].Split(',');
            if(args[0] != platform || args[1] != setting.bundleVersion || args[2] != setting.bundleCheck)
            {
                continue;
            }

            if(args[3] != string.Empty)
            {
                Config.SetHost(args[3]);
            }

            break;
        }
    }

    private void CheckHostSave()
    {
        string host = PlayerPrefs.GetString(HostMark);
        if(host == string.Empty)
        {
            PlayerPrefs.SetString(HostMark, Config.HOST);
        }
        else if(host != Config.HOST)
        {
            PlayerPrefs.SetString(HostMark, Config.HOST);

            ApplicationLogic.ClearCache();

            Application.Quit();
        }
    }
    #endregion // Host Check
}
