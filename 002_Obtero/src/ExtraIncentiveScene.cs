/*
 * Fetches one incentive and shows its header and background, plays an optional story and then
 * ExtraIncentiveAnime, and leaves for the top scene on a tap. InitAsync loads the atlas, then,
 * under a white shield, requests either head-incentive info (Yellow) or a collaboration code
 * (Red). On success it stores the response and lets LoadAsset finish the initialization; on
 * failure it ends the initialization and reports the error. _isShielded both tracks the shield and
 * blocks the complete button while a transition runs.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Service;
using Obtero.Assets;
using Obtero;
using Beltelio.Util;
using Beltelio;
using Beltelio.Scene;

public class ExtraIncentiveScene : SceneRoot
{
	[SerializeField]
	private GameObject _completeButton;
	[SerializeField]
	private ExtraIncentiveAnime _extraAnime;
	[SerializeField]
	private Transform _headerRoot;
	/// <summary>
	/// Instance cloned from the loaded header prefab under _headerRoot; it stays null when the load
	/// returns nothing.
	/// </summary>
	private GameObject _header;
	[SerializeField]
	private GameObject _collabolationIncentiveRoot;
	[SerializeField]
	private ShirinkWidthLabel _incentiveDescriptionLabel;
	[SerializeField]
	private GameObject _intervalIncentiveRoot;
	[SerializeField]
	private AssetBundleSprite _background;
	private string _headerAssetName;
	private string _backgroundAssetName;
	private string _backgroundAtlasName;
	private string _backgroundSpriteName;

	private StoryData _standingStory;
	private string _incentiveDescription;
	private StoryData _story;
	private System.Collections.Generic.List<UserGiftDetailData> _gifts;
	/// <summary>
	/// True while a shield fade is in progress; CoPlayAnimation waits on it and OnTapComplete
	/// refuses taps while it is set.
	/// </summary>
	private bool _isShielded;
	private ExtraIncentiveAnime.BackgroundColor _backgroundColor;

	/// <summary>
	/// Held so the asynchronous service callbacks can finish InitAsync later.
	/// </summary>
	private System.Action _onCompleteAtInitAsync;

	public override void Awake()
	{
		// as the scene file wired
		UIButtonMessage m = _completeButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapComplete";
		base.Awake();
	}

	public override void Init()
	{
		base.Init();
		ResetAnimation();
	}

	public override void InitAsync(System.Action onComplete)
	{
		// If the atlas fails to load, the error is reported and the initialization is still
		// completed through the base class.
		LoadAssetBundleAtlas((bool success) =>
			{
				if (success)
				{
					InitAfterLoadAtlas(onComplete);
				}
				else
				{
					Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
					base.InitAsync(onComplete);
				}
			});
	}

	/// <summary>
	/// Registers the scene as reloadable and shows a white shield, then picks the request. A
	/// positive head incentive id takes precedence over a collaboration code, and when neither is
	/// present no request is sent.
	/// </summary>
	private void InitAfterLoadAtlas(System.Action onComplete)
	{
		Beltelio.Singleton<SceneManager>.Instance.AddReloadableScene<ExtraIncentiveScene>();

		_onCompleteAtInitAsync = onComplete;
		_isShielded = true;
		ShieldAlpha shield = Beltelio.Singleton<ShieldManager>.Instance.alphaShield;
		shield.colors = Color.white;
		Beltelio.Singleton<ShieldManager>.Instance.DisplayAlphaShield(1f, 0f, null);

		int headIncentiveId = MyUserData.Instance.headIncentiveId;
		if (headIncentiveId > 0)
		{
			UserServiceGenerated.New().IncentiveInfo(
				headIncentiveId,
				(IncentiveInfoResponse content) =>
				{
					// Marks the incentive as received before the response is processed.
					MyUserData.Instance.ReceivedIncentive(headIncentiveId);
					_backgroundColor = ExtraIncentiveAnime.BackgroundColor.Yellow;
					OnSuccessService(content);
				},
				onFailureService
			);
		}
		else if (MyUserData.Instance.collaborationCode != null)
		{
			InvitationServiceGenerated.New().CollaborationCode(
				MyUserData.Instance.collaborationCode,
				(CollaborationCodeResponse content) =>
				{
					// Clears the code, so the check in InitAfterLoadAtlas will not send it again.
					MyUserData.Instance.collaborationCode = null;
					_backgroundColor = ExtraIncentiveAnime.BackgroundColor.Red;
					OnSuccessService(content);
				},
				onFailureService
			);
		}
	}

	/// <summary>
	/// Copies the asset names, description, both stories and the gifts into fields, then finishes
	/// through LoadAsset with the stored completion callback.
	/// </summary>
	private void OnSuccessService(IncentiveInfoResponseData content)
	{
		_headerAssetName = content.headerAssetName;
		_backgroundAssetName = content.backgroundAssetName;
		_backgroundAtlasName = content.backgroundAtlasName;
		_backgroundSpriteName = content.backgroundSpriteName;
		_incentiveDescription = content.incentiveDescription;
		
		if(content.standingStory != null)
		{
			_standingStory = content.standingStory;
		}
		else
		{
			_standingStory = null;
		}
		_story = content.story;
		_gifts = content.userGifts;

		LoadAsset(_onCompleteAtInitAsync);
	}

	/// <summary>
	/// Completes the initialization and drops the shield before showing the error.
	/// </summary>
	private void onFailureService(Obtero.Models.Data.Metadata metadata)
	{
		base.InitAsync(_onCompleteAtInitAsync);
		_isShielded = false;
		Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(1f, null);
		HandleCollaborationCodeError(metadata);
	}

	/// <summary>
	/// Clears the collaboration code on any failure. The listed serial and collaboration code
	/// errors show their message and, on dismissal, start the top-scene change without a loading
	/// scene. IncentiveAlreadyReceived, any other error id and a null error all fall through to the
	/// generic handler.
	/// </summary>
	private void HandleCollaborationCodeError(Metadata metadata)
	{
		MyUserData.Instance.collaborationCode = null;
		if (metadata.error != null)
		{
			switch(metadata.error.errorId)
			{
				case ErrorData.ErrorId.IncentiveAlreadyReceived:
					break;
				case ErrorData.ErrorId.CommonSerialCampaignOutOfDate:
				case ErrorData.ErrorId.CommonSerialCampaignNotFoundCode:
				case ErrorData.ErrorId.CommonSerialCampaignOverMaxUsableCount:
				case ErrorData.ErrorId.CommonSerialCampaignUsedCode:
				case ErrorData.ErrorId.SerialCampaignNotFoundCode:
				case ErrorData.ErrorId.SerialCampaignOverMaxUsableCount:
				case ErrorData.ErrorId.SerialCampaignUsedCode:
				case ErrorData.ErrorId.CollaboCampaignUsedCode:
				case ErrorData.ErrorId.CollaboCampaignInvalidCode:
					Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata, ()=> {
						Debug.Log("StartProcessLoadingScene");
						TopSceneChangeProcess.StartProcess(ChangeWithOutLoadingScene, OnResumeWithOutGame);
					});
					return;
			}
		}
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
	}

	protected void ChangeWithOutLoadingScene(System.Type nextScene, bool isAddHistory, object sceneParam = null)
	{
		// Passes sceneParam before isAddHistory, which is the reverse of this method's own
		// parameter order.
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene(nextScene, sceneParam, isAddHistory);
	}

	/// <summary>
	/// Ignores resumeScene and always opens TopScene, adding it to history.
	/// </summary>
	private void OnResumeWithOutGame(TopSceneChangeProcess.ResumeScene resumeScene)
	{
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene(typeof(TopScene), null, true);
	}

	private void OnResumeGame(TopSceneChangeProcess.ResumeScene resumeScene)
	{
		ChangeWithLoadingScene(typeof(TopScene), true, null);
	}
		
	/// <summary>
	/// Applies the color and shows the collaboration root for Red or the interval root otherwise.
	/// Empty atlas or sprite names fall back to the asset name; for an asset "x" with both empty,
	/// the call uses "x" three times. Without a header name the initialization ends at once;
	/// otherwise it ends after the header load, whether or not that load produced an object.
	/// </summary>
	private void LoadAsset(System.Action onComplete)
	{
		_extraAnime.SetBackgroundColor(_backgroundColor);
		_collabolationIncentiveRoot.SetActive(_backgroundColor == ExtraIncentiveAnime.BackgroundColor.Red);
		_intervalIncentiveRoot.SetActive(_backgroundColor != ExtraIncentiveAnime.BackgroundColor.Red);
		if (string.IsNullOrEmpty(_backgroundAtlasName))
		{
			_backgroundAtlasName = _backgroundAssetName;
		}
		if (string.IsNullOrEmpty(_backgroundSpriteName))
		{
			_backgroundSpriteName = _backgroundAssetName;
		}
		_background.UpdateSpriteName(_backgroundAssetName, _backgroundAtlasName, _backgroundSpriteName);
		_incentiveDescriptionLabel.text = _incentiveDescription;
		_headerRoot.gameObject.SetActive(false);

		if (string.IsNullOrEmpty(_headerAssetName))
		{
			base.InitAsync(onComplete);
			return;
		}

		AssetInfo info = AssetInfo.ExtraIncentiveHeader(_headerAssetName);
		this.GetContext().BeginLoad<GameObject>(info.AssetBundleName, info.AssetName).ContinueWith(op => {
			GameObject result = op.Result;
			if (result != null)
			{
				// Clones the prefab under _headerRoot, resets its position and scale, then runs
				// the shared setup helpers on its children, passing this scene's object as the
				// button setup target.
				_header = result.CloneGameObject(_headerRoot);
				_header.transform.localPosition = Vector3.zero;
				_header.transform.localScale = Vector3.one;
				UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_header.gameObject, true);
				ComponentSetupper.FindAndAddComponentInChildren(_header.gameObject);
				ComponentSetupper.FindAndSetupButtonInChildren(_header.gameObject, gameObject);
				ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_header.gameObject, true);
				_header.gameObject.SetActive(true);
			}
			base.InitAsync(onComplete);
		});
	}

	/// <summary>
	/// Setup must come before Play, so the animation is configured before the base start and played
	/// after it.
	/// </summary>
	public override void StartScene()
	{
		InitAnimation();
		base.StartScene();
		PlayAnimation();
	}

	/// <summary>
	/// Both stay hidden until the animation runs and reports that it has finished.
	/// </summary>
	private void ResetAnimation()
	{
		_extraAnime.gameObject.SetActive(false);
		_completeButton.SetActive(false);
	}

	private void InitAnimation()
	{
		// No impact callback is passed; only completion is observed.
		_extraAnime.Setup(_gifts, _standingStory, null, OnAnimeComplete);
	}

	private void PlayAnimation()
	{
		StartCoroutine("CoPlayAnimation");
	}

	/// <summary>
	/// Waits for the shield fade to finish, pauses 0.5 s and runs the story in TalkScene until it
	/// closes. It then shows the header, if one was named, and starts the gift animation.
	/// </summary>
	private IEnumerator CoPlayAnimation()
	{
		Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(
			0.6f,
			delegate
			{
				_isShielded = false;
			}
		);
		while (_isShielded)
		{
			yield return 0;
		}

		yield return new WaitForSeconds(0.5f);

		bool isTalking = true;
		if (_story != null)
		{
			TalkScene.Open(_story,
				delegate
				{
					isTalking = false;
				});
			while (isTalking)
			{
				yield return 0;
			}
		}

		if (!string.IsNullOrEmpty(_headerAssetName))
		{
			_headerRoot.gameObject.SetActive(true);
			if (_header != null)
			{
				_header.gameObject.SetActive(true);
			}
		}

		_extraAnime.gameObject.SetActive(true);
		_extraAnime.Play();
	}

	private void OnAnimeComplete()
	{
		// The complete button appears only after the animation's completion callback.
		_completeButton.SetActive(true);
	}

	/// <summary>
	/// Ignores taps while shielded. Otherwise it fades in a white shield, and the shield's callback
	/// starts the top-scene change with a loading scene, then clears the flag and hides the shield.
	/// </summary>
	private void OnTapComplete()
	{
		if (_isShielded)
		{
			return;
		}

		_isShielded = true;
		ShieldAlpha shield = Beltelio.Singleton<ShieldManager>.Instance.alphaShield;
		shield.colors = Color.white;
		Beltelio.Singleton<ShieldManager>.Instance.DisplayAlphaShield(
			1f,
			1f,
			delegate
			{
				TopSceneChangeProcess.StartProcess(ChangeWithLoadingScene, OnResumeGame);
				_isShielded = false;
				Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(1f, null);
			}
		);
	}
}
