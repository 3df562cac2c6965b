/*
 * A base class for UI scenes that handles their lifecycle on top of SceneRootBase. It hides the
 * scene in Init and, in StartScene, sets up the shared header, footer, navigation and background
 * before showing it again. It also slides SlideObjects in and out and can defer removal until a
 * slide-out has completed. Before base initialisation it warms up animations and sounds, and it
 * can swap atlases in from asset bundles. It turns link text into a chain of Task steps. Scene
 * changes can go directly through SceneManager or through LoadingScene, which carries the target
 * scene, its parameter and whether to add it to history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Assets;
using Beltelio.Util;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class SceneRoot : SceneRootBase
{
	
	/// <summary>
	/// Type names resolved with Type.GetType in GetRelativeScenes. Names that do not resolve are
	/// logged and left out.
	/// </summary>
	public string[] relativeScenes;
	/// <summary>
	/// Type names resolved the same way by GetLinkedScenes. Unlike the relative list, nothing is
	/// added by default.
	/// </summary>
	public string[] linkedScenes;
	/// <summary>
	/// Slid out by Remove and slid in by OnTransitionFinished, in both cases only while
	/// SlideObject.isSliding is set. Null entries are skipped.
	/// </summary>
	public SlideObject[] slideObjects;
	/// <summary>
	/// Passed unchanged to CommonScene.SetupBackground, together with the border flag and
	/// commonBackgroundBorderY.
	/// </summary>
	[SerializeField]
	public CommonScene.BackgroundType commonBackgroundType;
	[SerializeField]
	public bool useCommonBackgroundBorder;

	//For iOS Optimization
	[SerializeField]
	private Animation[] preInitAnimations;
	/// <summary>
	/// Sound effects that PreLoadSounds loads during InitAsync. OnValidate resets a subId to 0 in
	/// the editor when no matching resource exists.
	/// </summary>
	[SerializeField]
	private SEIdContainer[] preLoadSENames;
	
	/// <summary>
	/// A class, not a struct, so OnValidate's change to subId is written into the array element
	/// itself.
	/// </summary>
	[Serializable]
	public class SEIdContainer
	{
		public SeId	seId;
		public int	subId;
	}
	/// <summary>
	/// Merged ahead of any extra settings in LoadAssetBundleAtlas. Each entry needs a bundle name,
	/// an atlas name and a target atlas to be loaded.
	/// </summary>
	[SerializeField]
	private AssetBundleAtlasSetting[] _assetBundleAtlasSettings;
	/// <summary>
	/// Activated once atlas loading completes and deactivated by OnSave.
	/// </summary>
	[SerializeField]
	private GameObject[] _assetBundleAtlasObjects;

	public bool needsLogin = true;
	/// <summary>
	/// Reset to true on every Init. While it is true, Remove may wait for the slide-out before
	/// removing the scene.
	/// </summary>
	private bool _isSlideOut = true;
	public bool isSlideOut
	{
		get { return _isSlideOut; }
		set { _isSlideOut = value; }
	}

	/// <summary>
	/// A default of 134 that CommonScene.SetupBackground receives when useCommonBackgroundBorder is
	/// set.
	/// </summary>
	[SerializeField]
	public float commonBackgroundBorderY = 134;
	/// <summary>
	/// Init parks the scene at this fixed position, and ShowScene puts it back at originalPosition.
	/// </summary>
	private static readonly Vector3 _sceneHidePosition = new Vector3(0, 1000, -5000);
	/// <summary>
	/// Recorded in Awake, before Init can move the transform to the hide position, so that
	/// ShowScene restores the position set in the scene.
	/// </summary>
	protected Vector3 originalPosition;

	/// <summary>
	/// Set while a removal is waiting for the slide-out, so repeated Remove calls neither stack up
	/// callbacks nor remove the scene twice.
	/// </summary>
	private bool isRemoving;

	#region property

	/// <summary>
	/// Passed to CommonScene.SetHeader by ChangeHeader.
	/// </summary>
	public virtual bool isShowHeaderView
	{
		get { return false; }
	}

	/// <summary>
	/// When true, Init resets every active UIScrollView below this object.
	/// </summary>
	public virtual bool isResetScrollViewer
	{
		get { return true; }
	}

	/// <summary>
	/// Used both to preload BGM in PreLoadSounds and to play it in StartScene. BgmId.Same is the
	/// default.
	/// </summary>
	public virtual BgmId bgmId
	{
		get { return BgmId.Same; }
	}

	#endregion


	/// <summary>
	/// Builds the list as BaseScene and RenderScene first, followed by every name in relativeScenes
	/// that resolves to a type.
	/// </summary>
	public override List<Type> GetRelativeScenes ()
	{
		List<Type> list = new List<Type>() { typeof(BaseScene), typeof(RenderScene)};

		foreach (string sceneName in relativeScenes)
		{
			// Without an assembly qualifier, Type.GetType looks only in the calling assembly and
			// the core library, so other names return null and are logged.
			Type sceneType = Type.GetType(sceneName);
			if (sceneType != null)
			{
				list.Add(sceneType);
			}
			else
			{
				Debug.LogError(sceneName + " not found");
			}
		}

		return list;
	}

	/// <summary>
	/// Same resolution as GetRelativeScenes, but with no scenes added by default.
	/// </summary>
	public override List<Type> GetLinkedScenes ()
	{
		List<Type> list = new List<Type>();

		foreach (string sceneName in linkedScenes)
		{
			Type sceneType = Type.GetType(sceneName);
			if (sceneType != null)
			{
				list.Add(sceneType);
			}
			else
			{
				Debug.LogError(sceneName + " not found");
			}
		}

		return list;
	}

	public override void Awake ()
	{
		originalPosition = transform.localPosition;
		base.Awake();
	}

	/// <summary>
	/// Clears the removal and slide flags from any earlier use, then hides the scene until
	/// StartScene shows it.
	/// </summary>
	public override void Init()
	{
		isRemoving = false;
		_isSlideOut = true;
		HideScene();

		if (isResetScrollViewer)
		{
			UIScrollView[] scrollViewers = ObjectUtil.GetActiveComponentsInChildren<UIScrollView>(gameObject);
			foreach (UIScrollView scroll in scrollViewers)
			{
				scroll.ResetPosition();
			}
		}

		base.Init();
	}

	/// <summary>
	/// Header, footer, navigation and background are set up while the scene is still hidden, and
	/// only then is it moved back into place.
	/// </summary>
	public override void StartScene()
	{
		ChangeHeader();
		SetupFooter();
		SetupGlobalNavi();
		SetupBackground();

		ShowScene();
		
		SoundManager.Instance.PlayBGM(bgmId);
		SoundManager.Instance.StopCharacterVoice();

		base.StartScene();

		// During a short transition, sliding in waits for the transition to finish. Otherwise it
		// runs at once.
		if (LoadingManager.Instance.IsDisplayingShortTransition())
		{
			LoadingManager.Instance.AddOnFinishShortTransition(OnTransitionFinished);
		}
		else
		{
			OnTransitionFinished();
		}
	}

	/// <summary>
	/// Removes the scene at once, unless sliding is active and slide objects exist. In that case it
	/// slides them out and calls base.Remove from a one-shot completion callback.
	/// </summary>
	public override void Remove (bool isChangeScene = false)
	{
		// A second call while a slide-out is pending is ignored.
		if (isRemoving)
			return;

		if (isSlideOut && SlideObject.isSliding && slideObjects.Length > 0)
		{
			isRemoving = true;

			// The callback is registered before SlideOut starts, so a slide that completes at once
			// still reaches it.
			SlideObject.onCompleteOnce += () =>
			{
				base.Remove(isChangeScene);

				isRemoving = false;
			};

			foreach (SlideObject slide in slideObjects)
			{
				if (slide != null)
					slide.SlideOut();
			}
		}
		else
		{
			base.Remove(isChangeScene);
		}
	}

	protected void HideScene()
	{
		transform.localPosition = _sceneHidePosition;
	}

	protected void ShowScene()
	{
		transform.localPosition = originalPosition;
	}

	/// <summary>
	/// Does nothing if a scene of type T is already active. Otherwise it readies the slide in the
	/// given direction, then either changes the main scene or adds T on top of this one.
	/// </summary>
	public virtual void SlideToScene<T>(SlideObject.SlideDirection direction = SlideObject.SlideDirection.Left, object sceneParam = null, bool isSceneChange = false, bool isAddHistory = true) where T : SceneRoot
	{
		T existScene = SceneManager.Instance.GetActiveScene<T>();
		if (existScene != null)
		{
			// 生存中ならスキップ
			return;
		}

		SlideObject.Ready(direction);
		
		if (isSceneChange)
		{
			SceneManager.Instance.ChangeScene<T>(sceneParam, isAddHistory);
		}
		else
		{
			// Passes Remove as the callback, so this scene removes itself when AddScene invokes
			// it.
			SceneManager.Instance.AddScene<T>(() => Remove(), sceneParam);
		}
	}

	public delegate void OnCompleteLoadAssetBundleAtlas(bool success);
	public delegate void OnCompleteWaitForFPS();

	/// <summary>
	/// Loads each atlas asynchronously and places it as the replacement of its target atlas.
	/// onComplete is called once, after every setting has finished or been rejected.
	/// </summary>
	protected void LoadAssetBundleAtlas(OnCompleteLoadAssetBundleAtlas onComplete, AssetBundleAtlasSetting[] addSettings = null)
	{
		List<AssetBundleAtlasSetting> settings = new List<AssetBundleAtlasSetting>();

		if (_assetBundleAtlasSettings != null && 0 < _assetBundleAtlasSettings.Length)
		{
			settings.AddRange(_assetBundleAtlasSettings);
		}

		if (addSettings != null && 0 < addSettings.Length)
		{
			settings.AddRange(addSettings);
		}

		// With no settings it still activates the atlas objects and reports success.
		if (settings.Count == 0)
		{
			UnityEngine.Debug.LogWarning("no AssetBundleAtlasSetting");
			CompleteLoadAssetBundleAtlas(onComplete, true);
			return;
		}

		// A shared counter that rejected entries and load callbacks both increment. For example,
		// with 3 settings of which 1 is invalid, the invalid one brings the count to 1 and the two
		// loads bring it to 3, which calls completion.
		int allAtlasCount = settings.Count;
		int completedAtlasCount = 0;
		bool success = true;

		IContext loadContext = this.GetContext();

		for (int i = 0; i < allAtlasCount; ++i)
		{
			var setting = settings[i];

			//Validate
			if (string.IsNullOrEmpty(setting.assetBundleName) ||
			    string.IsNullOrEmpty(setting.atlasName) ||
			    setting.targetAtlas == null)
			{
				// An invalid entry counts as finished but leaves success unchanged. Only a failed
				// load sets it to false.
				Debug.LogError("invalid AssetBundleAtlasSetting");
				
				if (++completedAtlasCount == allAtlasCount)
				{
					CompleteLoadAssetBundleAtlas(onComplete, success);
				}
				
				continue;
			}

			loadContext
				.BeginLoad<UIAtlas>(setting.assetBundleName, setting.atlasName)
				.OnCompleted(op => {
					if (op.Success)
					{
						// Unity's overloaded null check skips the assignment if this scene has
						// been destroyed before the load returned.
						if (this != null && setting.targetAtlas != null)
						{
							setting.targetAtlas.replacement = op.Result;
						}
					}
					else
					{
						success = false;
					}
					
					// The last callback to finish, in whatever order they arrive, triggers
					// completion.
					if (++completedAtlasCount == allAtlasCount)
					{
						CompleteLoadAssetBundleAtlas(onComplete, success);
					}
				});
		}
	}

	/// <summary>
	/// Activates the atlas objects first, so they are live before onComplete runs.
	/// </summary>
	private void CompleteLoadAssetBundleAtlas(OnCompleteLoadAssetBundleAtlas onComplete, bool success)
	{
		if (_assetBundleAtlasObjects != null)
		{
			foreach (var atlasObject in _assetBundleAtlasObjects)
			{
				if (atlasObject != null) atlasObject.SetActive(true);
			}
		}

		if (onComplete != null) onComplete(success);
	}

	/// <summary>
	/// One asset-bundle atlas to load and the UIAtlas whose replacement it becomes.
	/// </summary>
	[Serializable]
	public struct AssetBundleAtlasSetting
	{
		public string assetBundleName;
		public string atlasName;
		public UIAtlas targetAtlas;
	}

	/// <summary>
	/// リンクを発動する
	/// </summary>
	/// <param name="linkText">リンク文字列</param>
	protected void OpenLink(string linkText)
	{
		// Link text that does not parse ends the call without doing anything.
		LinkData link = LinkData.CreateFromLinkText(linkText);
		if (link == null)
		{
			return;
		}
		
		OpenLink(link);
	}
	
	/// <summary>
	/// リンクを発動する
	/// </summary>
	/// <param name="linkData">リンクデータ</param>
	private void OpenLink(LinkData linkData)
	{
		// Adds one step for each flag set on the link, in a fixed order: report, dialog, URL,
		// wall, scene. Each step signals the task through callbacks.onFinish.
		Task<object> task = new Task<object>();

		// レポート
		if (linkData.isReport)
		{
			// A failed report passes its metadata on, and the OnFinish handler below can then see
			// it as the last result.
			task.Add((callbacks, lastResult) =>
			{
				OpenLinkService.New().Report(
					linkData.reportType.Value,
					linkData.reportValue,
					() => callbacks.onFinish(Metadata.CreateSuccess()),
					(metadata) => callbacks.onFinish(metadata)
				);
			});
		}

		// ダイアログ
		if (linkData.isDialog)
		{
			task.Add((callbacks, lastResult) =>
			{
				// This step finishes only when the user closes the dialog, so any later step waits
				// for that.
				SystemMessageManager.Instance.OpenDialog(linkData.dialogTitle, linkData.dialogBody, SystemMessageManager.DialogButtonType.Close, () =>
				{
					callbacks.onFinish (Metadata.CreateSuccess ());
				});
			});
		}

		// URL
		if (linkData.isURL)
		{
			task.Add((callbacks, lastResult) => 
			{				
				// Placeholders in the URL are replaced by SourceReplacer before it is opened.
				Application.OpenURL(SourceReplacer.GetInstance().Replace(linkData.url));
				callbacks.onFinish(Metadata.CreateSuccess());
			});
		}

		// WALL
		if (linkData.isWall)
		{
			task.Add((callbacks, lastResult) => 
			{
				// Both wall types only log when the user check passes. The step succeeds in every
				// case.
				switch (linkData.wall.Value)
				{
					case LinkData.WallType.CAR:
						// なんだか特殊な制約がある
						if (ExternalRewardManager.IsUserShownCAR())
						{
							Debug.Log("OpenCARWall");
						}
						break;
					case LinkData.WallType.AppDriver:
						// なんだか特殊な制約がある
						if (ExternalRewardManager.IsUserShownAppDriver())
						{
							Debug.Log("OpenAppDriverWall");
						}
						break;
					default:
						break;
				}
				callbacks.onFinish(Metadata.CreateSuccess());
			});
		}

		// Scene
		if (linkData.isScene)
		{
			task.Add((callbacks, lastResult) => 
			{
				OpenScene(linkData.sceneType, linkData.sceneParam);
				callbacks.onFinish(Metadata.CreateSuccess());
			});
		}

		// Shows an error only when the last step's metadata is present and not successful.
		task.OnFinish(() => 
		{
			if (task.LastMetadata != null && !task.LastMetadata.isSuccess)
			{
				SystemMessageManager.Instance.HandleError(task.LastMetadata);
			}
		});
			
		task.Start();
		
	}

	/// <summary>
	/// 外部サービス連携を行う
	/// </summary>
	/// <param name="connectText">ConnectText.</param>
	protected void ConnectZenvono(string connectText)
	{
		// The link may be null here, and the private overload checks for that before each step.
		LinkData link = LinkData.CreateFromLinkText(connectText);
		// Resolves the campaign code placeholder through SourceReplacer.
		string campaignCode = SourceReplacer.GetInstance().Replace("<:campaign_code:>");
		ConnectZenvono(link, campaignCode);
	}

	/// <summary>
	/// 外部サービス連携を行う
	/// </summary>
	/// <param name="linkData">Link data.</param>
	/// <param name="campaignCode">Campaign code.</param>
	private void ConnectZenvono(LinkData linkData, string campaignCode)
	{
		// Like OpenLink, without dialog or wall steps. It also adds a step that refreshes the
		// event screen whenever no scene link is present.
		Task<object> task = new Task<object>();

		// レポート
		if (linkData != null && linkData.isReport)
		{
			task.Add((callbacks, lastResult) =>
			{
				OpenLinkService.New().Report(
					linkData.reportType.Value,
					linkData.reportValue,
					() => callbacks.onFinish(Metadata.CreateSuccess()),
					(metadata) => callbacks.onFinish(metadata)
				);
			});
		}

		// URL
		if (linkData != null && linkData.isURL)
		{
			task.Add((callbacks, lastResult) => 
			{				
				Application.OpenURL(SourceReplacer.GetInstance().Replace(linkData.url));
				callbacks.onFinish(Metadata.CreateSuccess());
			});
		}

		// Scene
		if (linkData != null && linkData.isScene)
		{
			task.Add((callbacks, lastResult) => 
			{
				this.OpenScene(linkData.sceneType, linkData.sceneParam);
				callbacks.onFinish(Metadata.CreateSuccess());
			});
		}

		// 連携バナーの場合はイベントシーンに戻るようにしておく
		if (linkData == null || linkData.isScene == false)
		{
			// The refresh applies only while EventMainScene is the current main scene.
			if (SceneManager.Instance.currentMainScene == typeof(EventMainScene))
			{
				task.Add((callbacks, lastResult) => 
				{
					EventState eventState = EventService.New().GetState();
					// A clear shield is shown for the length of the Detail request and hidden on
					// both success and error.
					ShieldManager.Instance.DisplayClearShield();
					EventService.New().Detail(eventState.lastShowEventId, (openingStory, userGifts) => 
					{
						GameObject gameObj = SceneManager.Instance.GetSceneObject (typeof(EventAssetBundleViewScene));
						// After Detail succeeds, the children of the EventAssetBundleViewScene
						// object are reprocessed with ActiveSwitcherConditionProcess.
						ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren (gameObj, true);
						ShieldManager.Instance.HideClearShield();
						callbacks.onFinish(Metadata.CreateSuccess());
					}, (meta) => 
					{
						// The error is handled here and its metadata is then passed to onFinish,
						// so the task's last result is the failure.
						SystemMessageManager.Instance.HandleError(meta);
						ShieldManager.Instance.HideClearShield();
						callbacks.onFinish(meta);
					});
				});
			}
		}

		task.OnFinish(() => 
		{
			if (task.LastMetadata != null && !task.LastMetadata.isSuccess)
			{
				SystemMessageManager.Instance.HandleError(task.LastMetadata);
			}
		});
		task.Start();
	}

	/// <summary>
	/// Window scenes are added over the current one. A link to the current main scene goes through
	/// ChangeSameScene with history. Any other scene becomes the new main scene.
	/// </summary>
	private void OpenScene (Type sceneType, object sceneParam)
	{
		// スキンの中で使用しているシーンは基本的に WindowSceneRoot としたので、WindowSceneRoot に依存する
		if (sceneType.IsSubclassOf(typeof(WindowSceneRoot)))
		{
			SceneManager.Instance.AddScene(sceneType, null, sceneParam);
		}
		else if (SceneManager.Instance.currentMainScene == sceneType)
		{
			ChangeSameScene(sceneType, sceneParam, true);
		}
		else
		{
			SceneManager.Instance.ChangeScene(sceneType, sceneParam);
		}
	}

	/// <summary>
	/// 自殺シーンでも成功できるSceneRoot.ChangeSameSceneのコピー
	/// </summary>
	/// <param name="sceneParam"></param>
	/// <param name="addHistory"></param>
	protected void ChangeSameScene(object sceneParam, bool addHistory)
	{
		// Re-enters this scene's own runtime type.
		this.ChangeSameScene(this.GetType(), sceneParam, addHistory);
	}
	
	/// <summary>
	/// Changes to LoadingScene, which carries sceneType, instead of changing to sceneType directly.
	/// The short transition loading shown here is hidden by onChangeSceneFinished.
	/// </summary>
	protected void ChangeSameScene(Type sceneType, object sceneParam, bool addHistory)
	{
	    LoadingManager.Instance.DisplayShortTransitionLoading();
	    LoadingSceneParam param = new LoadingSceneParam(sceneType, sceneParam, addHistory);
	    param.onChangeSceneFinished = LoadingManager.Instance.HideShortTransitionLoading;
	    // The false keeps LoadingScene out of history. addHistory applies to the target through
	    // the param.
	    SceneManager.Instance.ChangeScene<LoadingScene>(param, false);
	}

	public virtual string GetHeader()
	{
		return string.Empty;
	}

	public virtual CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	/// <summary>
	/// GetHeader returns an empty string in this class, so the header changes only if a subclass
	/// returns text.
	/// </summary>
	protected virtual void ChangeHeader(bool isShowSubHeader = false, string subHeaderText = "")
	{
		string header = GetHeader();
		var headerType = GetHeaderType();

		if (!String.IsNullOrEmpty (header) && CommonScene.Instance != null)
		{
			CommonScene.Instance.SetHeader(header, headerType, isShowHeaderView, isShowSubHeader, subHeaderText);
		}

	}

	protected virtual CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.None;
	}
	
	/// <summary>
	/// The navi type and selected tab both come from virtual getters, which by default are None.
	/// </summary>
	protected void SetupGlobalNavi()
	{
		if (CommonScene.Instance != null)
		{
			CommonScene.Instance.SetupNavi(GetNaviType(), GetNaviTab());
		}
	}

	/// <summary>
	/// 下部メニューの選択中タブ
	/// NCでは仮に実装が残っている。SceneがNaviTabを持つのを廃止したいので。
	/// </summary>
	/// <returns></returns>
	public virtual CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.None;
	}

	/// <summary>
	/// Describes the footer for SetupFooter. If GetFooterParam returns null, the footer is left as
	/// it is.
	/// </summary>
	public class FooterParam
	{
		public CommonScene.FooterType footerType;
		public bool isScroll;
		public bool useLine;
		public object[] args;
		/// <summary>
		/// Sets useLine to true. A call whose third argument is a bool binds to the other
		/// constructor, because bool matches bool more closely than boxing into params object[].
		/// </summary>
		public FooterParam(CommonScene.FooterType footerType, bool isScroll = false, params object[] args)
		{
			this.footerType = footerType;
			this.isScroll = isScroll;
			this.args = args;
			this.useLine = true;
		}
		public FooterParam(CommonScene.FooterType footerType, bool isScroll, bool useLine, params object[] args)
		{
			this.footerType = footerType;
			this.isScroll = isScroll;
			this.args = args;
			this.useLine = useLine;
		}
	}
	protected virtual FooterParam GetFooterParam()
	{
		return null;
	}
	/// <summary>
	/// Runs only when CommonScene exists and a subclass supplies a FooterParam.
	/// </summary>
	protected virtual void SetupFooter()
	{
		if (CommonScene.Instance != null)
		{
			FooterParam param = GetFooterParam();
			if (param != null)
			{
				CommonScene.Instance.SetupFooter(param.footerType, param.isScroll, param.useLine, param.args);
			}
		}
	}

	protected void SetupBackground()
	{
		if (CommonScene.Instance != null)
		{
			CommonScene.Instance.SetupBackground(commonBackgroundType, useCommonBackgroundBorder, commonBackgroundBorderY);
		}
	}

	public virtual void OnGlobalNaviBack()
	{
	}

	/// <summary>
	/// Handles the Android back button the same way as the navi back button unless overridden.
	/// </summary>
	public virtual void OnAndroidBackButton()
	{
		OnGlobalNaviBack();
	}

	/// <summary>
	/// ブラウザバック的に前のシーンに遷移する
	/// </summary>
	/// <returns><c>true</c> if this instance back scene; otherwise, <c>false</c>.</returns>
	public bool BackScene(object sceneParam = null)
	{
		// Without a parameter, the previous main scene's parameter is reused.
		if (sceneParam == null)
		{
			sceneParam = SceneManager.Instance.previousMainSceneParam;
		}
		
		// 残骸に依存するガチャ系シーン
		if (SceneManager.Instance.currentMainScene == SceneManager.Instance.previousMainScene)
		{
			// When the previous main scene has the same type as the current one, the change goes
			// through LoadingScene without history. The last history entry is then removed when
			// the change finishes, and true is returned.
			LoadingManager.Instance.DisplayShortTransitionLoading();
			LoadingSceneParam param = new LoadingSceneParam(SceneManager.Instance.previousMainScene, sceneParam, false);
			param.onChangeSceneFinished = () =>
			{
				SceneManager.Instance.RemoveLastHistory();
				LoadingManager.Instance.HideShortTransitionLoading();
			};
			SceneManager.Instance.ChangeScene<LoadingScene>(param, false);
			return true;
		}
		
		// In every other case SceneManager.BackScene decides the result.
		return SceneManager.Instance.BackScene(sceneParam);
	}

	public virtual SpriteNameUtil.ColorType GetSystemMessageDialogColor()
	{
		return SpriteNameUtil.ColorType.Default;
	}

	/// <summary>
	/// Unregisters itself first, so a callback added in StartScene runs only once per registration.
	/// </summary>
	public virtual void OnTransitionFinished()
	{
		LoadingManager.Instance.RemoveOnFinishShortTransition(OnTransitionFinished);

		if (SlideObject.isSliding)
		{
			foreach (SlideObject slide in slideObjects)
			{
				if (slide != null)
					slide.SlideIn();
			}
		}
	}

	/// <summary>
	/// キューティーが話すトークを再生
	/// </summary>
	/// <param name="serif">Serif.</param>
	/// <param name="expression">Expression.</param>
	protected bool PlayTalkByCutie(string serif, CharacterExpression expression = CharacterExpression.Normal)
	{
		// 再生中に追加はできない
		if (TalkLargeScene.inTalk)
		{
			return false;
		}

		// Returns false without opening anything while a talk is already running. Otherwise the
		// current cutie's id speaks from the left.
		TalkLargeScene.Open(
		                    StoryData.CreateStory(
		                                          serif, 
		                                          MyUserData.Instance.GetCurrentCutieData().id, 
		                                          CharacterType.Cutie, 
		                                          CharacterStanding.Left, 
		                                          expression
		)
		);

		return true;
	}

	/// <summary>
	/// NPCが話すトークを再生
	/// </summary>
	/// <param name="npcId">Npc id.</param>
	/// <param name="serif">Serif.</param>
	protected bool PlayTalkByNpc(int npcId, string serif)
	{
		// 再生中に追加はできない
		if (TalkLargeScene.inTalk)
		{
			return false;
		}

		TalkLargeScene.Open(
		                    StoryData.CreateStory(
		                                          serif, 
                                                  npcId, 
		                                          CharacterType.Npc, 
		                                          CharacterStanding.Left, 
		                                          CharacterExpression.Normal
		)
		);

		return true;
	}

	protected void OpenProductDetailWindow(ProductEntity product, Button.ButtonParams actionButtonParams = null)
	{
		ProductProcess.OpenProductDetailWindow(product, actionButtonParams);
	}

	/// <summary>
	/// Starts CoWaitForFPS as a coroutine of this scene.
	/// </summary>
	protected void WaitForFPS(int fps = 20, int maxFrames = 5, int minFrames = 1, OnCompleteWaitForFPS callback = null)
	{
		StartCoroutine(CoWaitForFPS(fps, maxFrames, minFrames, callback));
	}

	/// <summary>
	/// Waits at least minFrames frames, then stops at the first frame faster than the target, and
	/// waits at most maxFrames frames in total. With the defaults the threshold is 1/20 = 0.05 s:
	/// frame 0 always waits, and from frame 1 a deltaTime below 0.05 ends the wait.
	/// </summary>
	protected IEnumerator CoWaitForFPS(int fps = 20, int maxFrames = 5, int minFrames = 1, OnCompleteWaitForFPS callback = null)
	{
		for(int i=0;i<maxFrames;++i)
		{
			if(i >= minFrames && Time.deltaTime < (1.0f / fps))
			{
				break;
			}
			yield return null;
		}
		if(callback != null)
			callback();
	}
	
	/// <summary>
	/// Runs the warm-up coroutine, and base.InitAsync receives onComplete only after it has
	/// finished.
	/// </summary>
	public override void InitAsync(System.Action onComplete){
		StartCoroutine (preInitResources (onComplete));
	}

	private IEnumerator preInitResources (System.Action onComplete)
	{
		// Animations are warmed up first. Sounds follow only after that coroutine has ended.
		yield return StartCoroutine(PreInitAnimations());
		yield return StartCoroutine(PreLoadSounds());

		base.InitAsync(onComplete);
	}

	/// <summary>
	/// Adds a shared dummy clip to each listed Animation and samples it. The work is spread over
	/// frames.
	/// </summary>
	private IEnumerator PreInitAnimations()
	{
		if (preInitAnimations != null)
		{
			var DummyClip = new AnimationClip();
			// A budget of 10 ms per frame: once realtime passes the mark, the coroutine yields a
			// frame and starts a new mark.
			var goNextFrameAt = Time.realtimeSinceStartup + 0.01f;
			foreach (var animation in preInitAnimations)
			{
				// 一定時間経過したら次のフレームまで待機
				if (Time.realtimeSinceStartup >= goNextFrameAt)
				{
					yield return null;
					goNextFrameAt = Time.realtimeSinceStartup + 0.01f;
				}
				// サンプリング実行
				if(animation == null)
				{
					Debug.LogWarning("animations list for pre-init has null element.");
				}
				else
				{
					animation.AddClip(DummyClip, "DummyClip");
					animation.Sample();
				}
			}
		}
	}

	/// <summary>
	/// 効果音とBGMをプリロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator PreLoadSounds()
	{
		//BGM
		bool isLoadingBGM = true;
		// Starts the BGM load before the SE loop. Its callback clears the flag that the final loop
		// waits on.
		SoundManager.Instance.LoadBGM(bgmId, (audioClip) => isLoadingBGM = false);

		//SE
		if (preLoadSENames != null)
		{
			// SE loads are spread with the same 10 ms per frame budget as the animations.
			var goNextFrameAt = Time.realtimeSinceStartup + 0.01f;
			foreach (var seId in preLoadSENames)
			{
				// 一定時間経過したら次のフレームまで待機
				if (Time.realtimeSinceStartup >= goNextFrameAt)
				{
					yield return null;
					goNextFrameAt = Time.realtimeSinceStartup + 0.01f;
				}
				// プリロード実行
				SoundManager.Instance.LoadSE(seId.seId, seId.subId);
			}
		}

		//BGMロード完了待ち
		while(isLoadingBGM)
		{
			yield return null;
		}
	}

	/// <summary>
	/// デフォルトではNext画面が Dog or Comic
	/// </summary>
	/// <param name="onChangeToTargetScene"></param>
	public void StartTransition(LoadingScene.ChangeSceneDelegate onChangeToTargetScene)
	{ 
		this.StartTransition(null, true, null, onChangeToTargetScene);
	}

	/// <summary>
	/// Shows a clear shield and plays the transition animation. Only in its callback does it show
	/// the loading overlay and change to LoadingScene.
	/// </summary>
	public void StartTransition(Type nextScene, bool isAddHistory = true, object sceneParam = null, LoadingScene.ChangeSceneDelegate onChangeToTargetScene = null)
	{
		ShieldManager.Instance.DisplayClearShield();
		LoadingManager.Instance.PlayTransitionAnimation(() =>
		                                                {
            // The game, result and register scenes listed here get the Dog animation. Every other
            // scene, including a null nextScene, gets Comic.
            LoadingManager.TransitionAnimationType transitionType = LoadingManager.TransitionAnimationType.Comic;
			if (nextScene == typeof(GameStartingMemberScene) 
				|| nextScene == typeof(GameMainScene) 
				|| nextScene == typeof(GameTopScene)
				|| nextScene == typeof(GameResultProgressScene)
				|| nextScene == typeof(KoshienResultScene)
				|| nextScene == typeof(GameResultScene)
				|| nextScene == typeof(RegisterTopScene)) {
				transitionType = LoadingManager.TransitionAnimationType.Dog;
			}
			LoadingManager.Instance.DisplayTransitionLoading(transitionType, 0.4f);
			ShieldManager.Instance.DisplayAlphaShield(1.0f, 0.0f);

			//画面を黒くしてからNextSceneへ遷移させる
			ChangeToLoadingScene(nextScene, sceneParam, isAddHistory, onChangeToTargetScene);
		});
	}

	/// <summary>
	/// Scene遷移と同時にDog or Comic
	/// </summary>
	/// <param name="nextScene"></param>
	/// <param name="isAddHistory"></param>
	/// <param name="sceneParam"></param>
	protected void ChangeWithLoadingScene(Type nextScene, bool isAddHistory, object sceneParam = null)
	{
		// Same choice of animation as StartTransition, but everything is shown at once, without
		// waiting for the transition animation.
		LoadingManager.TransitionAnimationType transitionType = LoadingManager.TransitionAnimationType.Comic;
		if (nextScene == typeof(GameStartingMemberScene) 
			|| nextScene == typeof(GameMainScene) 
			|| nextScene == typeof(GameTopScene)
			|| nextScene == typeof(GameResultProgressScene)
			|| nextScene == typeof(KoshienResultScene)
			|| nextScene == typeof(GameResultScene)
			|| nextScene == typeof(RegisterTopScene)) {
			transitionType = LoadingManager.TransitionAnimationType.Dog;
		}
		LoadingManager.Instance.DisplayTransitionLoading(transitionType, 0.4f);
		ShieldManager.Instance.DisplayAlphaShield(1.0f, 0.0f);
		ShieldManager.Instance.DisplayClearShield();
		ChangeToLoadingScene(nextScene, sceneParam, isAddHistory);
	}

	//Common
	//======================================

	private void ChangeToLoadingScene(Type nextScene, object sceneParam, bool isAddHistory, 
		LoadingScene.ChangeSceneDelegate onChangeToTargetScene = null)
	{
		// 頑張ってくれるのはここまでよ
		LoadingSceneParam param = new LoadingSceneParam(nextScene, sceneParam, isAddHistory);
		// The shields and loading overlays shown by both transition methods are all hidden
		// together when the scene change finishes.
		param.onChangeToTargetScene = onChangeToTargetScene;
		param.onChangeSceneFinished = () =>
		{
			ShieldManager.Instance.HideClearShield();
			ShieldManager.Instance.HideAlphaShield();
			LoadingManager.Instance.HideTransitionLoading(0.4f);
			LoadingManager.Instance.HideTransitionAnimation();
		};
		// The loading scene itself takes no history entry (isAddHistory is the next scene's), so back leaves the next scene for the one before.
		SceneManager.Instance.ChangeScene<LoadingScene>(param, false);
	}
	
	/// <summary>
	/// An editor callback that checks each positive subId against Resources at Sound/SE.
	/// </summary>
	void OnValidate(){
		if (preLoadSENames != null)
		{
			foreach (var seId in preLoadSENames)
			{
				if (seId.subId <= 0)
				{
					continue;
				}
				// For example, an seId of 5 with subId 2 becomes "SE_005_2": the id is zero-padded
				// to three digits and the subId appended.
				string name = string.Format("SE_{0:D3}_", (int)seId.seId) + seId.subId;
				if (UnityEngine.Resources.Load("Sound/SE/" + name) == null)
				{
					seId.subId = 0;
					UnityEngine.Debug.LogWarning("could not find :" + name + " so the subId you specified is revised to 0.");
				}
			}
		}
	}
	
	/// <summary>
	/// The opposite of CompleteLoadAssetBundleAtlas: it deactivates the atlas objects and logs null
	/// entries, which the activation side skips silently.
	/// </summary>
	protected virtual void OnSave()
	{
		if (_assetBundleAtlasObjects != null)
		{
			foreach (var atlasObject in _assetBundleAtlasObjects)
			{
				if (atlasObject != null)
				{
					atlasObject.SetActive(false);
				}
				else
				{
					Debug.LogError("_assetBundleAtlasObjects contains null");
				}
			}
		}
	}
}
