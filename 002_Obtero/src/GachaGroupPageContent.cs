/*
 * Drives one page of the gacha group pager. SetUp fills the labels, price and button visibility
 * from a GachaGroupInfo and shows the loading view. CoPrepare then loads the page's design prefab
 * and its optional button and overlay atlases, clones the prefab under the contents root, and
 * spawns a pooled avatar figure for each PlayerAvatarSetting in the clone. Each load run has its
 * own Guid in _lastLoadGuid, so Release or a newer run makes stale waits and callbacks bail out.
 * Release returns the pooled figures, destroys the clone, cancels pending loads and unloads the
 * asset context; ResetPrepare and OnPreDestroy both go through it. Tap handlers open the
 * selection, odds and detail scenes, or play a rewarded video whose server reward updates the
 * remaining ad count.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Assets;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Logic;
using GalleTec;

public class GachaGroupPageContent : BaseScript {
	private const string DECIDE_BUTTON_SPRITE_NAME = "btn_decide"; // ボタンアトラスのComponentがデザインミスってて名前指定出来ないので。。
	private const string OPTIONAL_IMAGE_SPRITE_NAME = "img_optional";
	private const string AD_UNIT_ID = "YOUR_AD_UNIT_ID";
	private const int REWARD_TYPE_GOLD = 1;
	/// <summary>
	/// Compared against the reward info's error text to tell a user-closed ad apart from other
	/// failures; both cases are only logged.
	/// </summary>
	private const string CLOSE_AD_ERROR_MESSAGE = "Ad Close";

	/// <summary>
	/// Pairs a pooled figure with the PlayAvatarAnimationSetting on the same object in the clone;
	/// setting may be null, and PlayAvatarAnimation then uses a front-left Stand.
	/// </summary>
	private class PlayerAvatarData {
		public PlayerAvatarAnimation playerAvatar;
		public PlayAvatarAnimationSetting setting;
	}

	/// <summary>
	/// CoPrepare invokes this on every exit path: early return, superseded run, error or success.
	/// </summary>
	public delegate void OnCompletePrepare();

	[System.NonSerialized]
	public GachaGroupPageManager pageManager = null;

	[SerializeField] private LoadActiveSwitcher _contentsActiveSwitcher = null;
	[SerializeField] private UILabel     _loadingTitle   = null;
	[SerializeField] private UILabel     _errorTitle     = null;
	[SerializeField] private Transform   _contentsRoot   = null;

	[SerializeField] private LoadSpriteActiveSwitcher     _decideButtonActiveSwitcher = null;
	[SerializeField] private UISprite                     _optionalImage = null;

	[SerializeField] private GameObject _oddsButton = null;
	[SerializeField] private GameObject _adButton = null;

	[SerializeField] private NumberImage _countNumber = null;

	[SerializeField] private GachaAmountIcon _priceIcon = null;
	[SerializeField] private UILabel _price = null;
	[SerializeField] private UILabel _endAtLabel = null;
	[SerializeField] private Transform _buttonsRoot = null;

	/// <summary>
	/// Identifies the latest CoPrepare run. Release resets it to Guid.Empty, so waits and avatar
	/// callbacks from an older run see a mismatch and stop.
	/// </summary>
	private Guid _lastLoadGuid = Guid.Empty;
	/// <summary>
	/// Set once a load fails and never cleared in this class, so every later ResetPrepare returns
	/// without doing anything.
	/// </summary>
	private bool _isError = false;
	/// <summary>
	/// Non-null from the start of CoPrepare until Release; CoPrepare reads non-null as already
	/// prepared or preparing and returns at once.
	/// </summary>
	private IContext _assetContext;
	private CancellationToken _cancellationToken = null;
	private GameObject _contents = null;
	private List<PlayerAvatarData> _playerAvatarDataList = new List<PlayerAvatarData>();
	private GachaGroupInfo _gachaGroupInfo;
	/// <summary>
	/// Time of the next end-at label refresh, filled by GetEndAtString; MinValue means no refresh
	/// is scheduled.
	/// </summary>
	private DateTime _nextUpdateAt = System.DateTime.MinValue;

	public GachaGroupInfo gachaGroupInfo { get { return _gachaGroupInfo; } }

	public GameObject GetDecideButtonObject() {
		return _decideButtonActiveSwitcher.gameObject;
	}

	public override void Awake() {
		// The prefab wired its decide, odds, detail and ad buttons to these; a clone has them already.
		if (_oddsButton.GetComponent<UIButtonMessage>() == null) {
			UIButtonMessage m = _decideButtonActiveSwitcher.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapDecide";
			m = _oddsButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapOdds";
			// The detail button is created as a new child of _buttonsRoot, so it moves with the
			// row when CoPrepare repositions _buttonsRoot.
			m = NGUITools.AddChild<UIButtonMessage>(_buttonsRoot.gameObject); m.name = "_detailButton"; m.target = gameObject; m.functionName = "OnTapDetail";
			WireTaps(new GameObject[] { _adButton }, new string[] { "OnTapAdClick" });
		}
		base.Awake();
	}

	public override void Init() {
		base.Init();

		// Replays the animations of figures that are already spawned; while the list is empty
		// nothing happens.
		this.PlayAvatarAnimation();
	}

	/// <summary>
	/// Must run before CoPrepare, which reads _gachaGroupInfo.gachaGroup without a null check.
	/// </summary>
	public virtual void SetUp(GachaGroupInfo gachaGroupInfo) {
		this._gachaGroupInfo = gachaGroupInfo;
		GachaGroupData gachaGroup = gachaGroupInfo.gachaGroup;
		this._loadingTitle.text = this._errorTitle.text = gachaGroup.name;
		this._priceIcon.Load(gachaGroup);
		this._price.text = gachaGroup.price.ToString();
		// At the draw limit the decide button is grayed, its parent's Animation is disabled and
		// its scale is reset to one. Taps still reach OnTapDecide, which then shows the draw-limit
		// dialog.
		if (this._gachaGroupInfo.IsDrawLimit()) {
			UIWidget[] widgets = this._decideButtonActiveSwitcher.GetComponentsInChildren<UIWidget>();
			Color color = Color.gray;
			foreach (var widget in widgets) {
				widget.color = color;
			}
			Animation animation = this._decideButtonActiveSwitcher.transform.parent.GetComponent<Animation>();
			animation.enabled = false;
			animation.transform.localScale = Vector3.one;
		}

		// The group says whether its odds button shows.
		_oddsButton.SetActive(!gachaGroup.hideOddsButton);

		// The ad button shows only when isAppleGuard is off, ads remain today and the group is a
		// Gold gacha. For example, a count of 3 on a non-Gold group still hides it.
		if (ApplicationLogic.Instance.isAppleGuard) {
			_adButton.SetActive(false);
		}
		else if (MyUserData.Instance.GetAdCount > 0) {
			_adButton.SetActive(gachaGroup.gachaType == GachaGroupData.GachaType.Gold);
		}
		else {
			_adButton.SetActive(false);
		}

		this.UpdateRemainTime();
		this.ShowLoading();
	}

	private void ShowLoading() {
		this._contentsActiveSwitcher   .SwitchLoading();
		this._decideButtonActiveSwitcher.SwitchLoading();
		this._optionalImage.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		// Refreshes the end-at label once the scheduled time has passed; each refresh sets a new
		// _nextUpdateAt.
		if (_nextUpdateAt != System.DateTime.MinValue
		    && _nextUpdateAt <= DateTimeUtil.Now) {
			UpdateRemainTime();
		}
		// Polls the ad count every frame. At zero or below the button is hidden; otherwise the
		// counter mirrors the count. Nothing here shows the button again once it is hidden.
		if (MyUserData.Instance.GetAdCount <= 0) {
			_adButton.SetActive(false);
		}
		else {
			_countNumber.SetNumber(MyUserData.Instance.GetAdCount);
		}
	}

	private void UpdateRemainTime() {
		if (_gachaGroupInfo != null) {
			// Wraps the text in NGUI color markup: [440000] opens the color and [-] pops it.
			_endAtLabel.text = "[440000]" + _gachaGroupInfo.GetEndAtString("ff4e00", out _nextUpdateAt) + "[-]";
		}
	}

	/// <summary>
	/// Frees the pooled figures and loaded assets before the page goes away, then drops the manager
	/// reference.
	/// </summary>
	public void OnPreDestroy() {
		this.Release();

		this.pageManager = null;
	}

	/// <summary>
	/// Returns the page to its loading view and frees its assets, so the next CoPrepare loads
	/// everything again.
	/// </summary>
	public void ResetPrepare() {
		if (this._isError) return;
		this.ShowLoading();
		this.Release();
	}

	public IEnumerator CoPrepare(Transform cachedRoot, OnCompletePrepare onComplete = null) {
		// A non-null context means an earlier run already prepared this page or is still preparing
		// it.
		if (this._assetContext != null) {
			if (onComplete != null) onComplete();
			yield break;
		}

		GachaGroupData gachaGroup = _gachaGroupInfo.gachaGroup;
		GameObject viewPrefab = null;
		UIAtlas buttonAtlas = null;
		UIAtlas optionalAtlas = null;
		var guid = Guid.NewGuid();
		this._lastLoadGuid = guid;
		// Counts the loads still in flight. Each BeginLoad adds one before it starts and its
		// callback subtracts one. With both image names set the count goes up to 3 and back down
		// to 0.
		var loadCount = 0;
		var isError = false;
		var assetContext = ObteroAssetBundleProxy.GetContext();
		var cancellationToken = new CancellationToken();
		// Stored before any load starts, so Release can cancel and unload this run's work even
		// mid-load.
		this._assetContext = assetContext;
		this._cancellationToken = cancellationToken;

		++loadCount;
		// A null prefab marks the run failed and cancels the shared token, which is also passed to
		// the other loads.
		assetContext.BeginLoad<GameObject>(gachaGroup.designName, gachaGroup.designName, cancellationToken).ContinueWith(o => {
			if (o.Result == null) {
				isError = true;
				cancellationToken.Cancel();
			}
			viewPrefab = o.Result;
			--loadCount;

			if(viewPrefab != null)
			{
				// A particle material whose shader is missing, unnamed or Unity's
				// Hidden/InternalErrorShader gets the Mobile/Particles/Additive shader, looked up
				// by name.
				ParticleSystemRenderer[] renderers = viewPrefab.GetComponentsInChildren<ParticleSystemRenderer>();
				foreach(var renderer in renderers)
				{
					var materials = renderer.sharedMaterials;
					if(materials != null && materials.Length > 0)
					{
						foreach(var material in materials)
						{
							if(material != null)
							{
								var shader = material.shader;
								if(shader == null || string.IsNullOrEmpty(shader.name) || shader.name.Equals("Hidden/InternalErrorShader"))
								{
									Debug.Log("Reassign Particle Renderer's Shader: " + renderer.name);
									material.shader = Shader.Find("Mobile/Particles/Additive");
								}
							}
						}
					}
				}
			}
		});

		if (!string.IsNullOrEmpty(gachaGroup.buttonImageName)) {
			++loadCount;
			assetContext.BeginLoad<UIAtlas>(gachaGroup.buttonImageName, gachaGroup.buttonImageName, cancellationToken).ContinueWith( o => {
				// An atlas also counts as a failure when it lacks the expected sprite, not only
				// when the load returns null.
				if (o.Result == null || o.Result.GetSprite(DECIDE_BUTTON_SPRITE_NAME) == null) {
					isError = true;
					cancellationToken.Cancel();
				}
				buttonAtlas = o.Result;
				--loadCount;
			} );
		}

		if (!string.IsNullOrEmpty(gachaGroup.optionalImageName)) {
			++loadCount;
			assetContext.BeginLoad<UIAtlas>(gachaGroup.optionalImageName, gachaGroup.optionalImageName, cancellationToken).ContinueWith( o => {
				if (o.Result == null || o.Result.GetSprite(OPTIONAL_IMAGE_SPRITE_NAME) == null) {
					isError = true;
					cancellationToken.Cancel();
				}
				optionalAtlas = o.Result;
				--loadCount;
			} );
		}


		// すべてのアセット読み込み待ち
		while (0 < loadCount && this._lastLoadGuid == guid) {
			// A changed Guid also ends the wait, so a Release or a newer run stops this loop even
			// while loads are pending.
			yield return new WaitForEndOfFrame();
		}

		// なんやかんやで後続リクエストがあった場合は中断
		if (this._lastLoadGuid != guid) {
			if (onComplete != null) onComplete();
			yield break;
		}

		// エラー終了
		if (isError) {
			// Release leaves _contentsActiveSwitcher alone, so the error view set just before it
			// stays on screen.
			this._isError = true;
			this._contentsActiveSwitcher.SwitchError();
			this.Release();
			if (onComplete != null) onComplete();
			yield break;
		}

		// The clone is built only after every requested asset has loaded; the three process calls
		// then set up replace functions and components in its children.
		GameObject contents = ObjectUtil.CloneGameObject( viewPrefab, this._contentsRoot );
		UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren( contents, true );
		ComponentSetupper.FindAndAddComponentInChildren( contents );
		ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren( contents, true );


		// Non-Gold pages move the button row and end-at label to fixed spots: -205/-295 when the
		// design has a LargeSizeContents child, -147/-255 without it. Gold pages keep their prefab
		// positions.
		if (gachaGroup.gachaType != GachaGroupData.GachaType.Gold) {
			if (contents.transform.Find("LargeSizeContents") != null) {
				_buttonsRoot.localPosition = new Vector3(0f, -205f);
				_endAtLabel.transform.localPosition = new Vector3(0f, -295f);
			}
			else {
				_buttonsRoot.localPosition = new Vector3(0f, -147f);
				_endAtLabel.transform.localPosition = new Vector3(0f, -255f);
			}
		}

		this._contentsActiveSwitcher.SwitchSuccess();

		// The decide button leaves its loading state only when a button atlas was loaded.
		if (buttonAtlas != null) {
			this._decideButtonActiveSwitcher.SwitchSuccess();
			this._decideButtonActiveSwitcher.atlas = buttonAtlas;
			this._decideButtonActiveSwitcher.MakePixelPerfect();
		}
		
		// ShowLoading disabled the overlay; only a loaded optional atlas turns it back on.
		if (optionalAtlas != null) {
			this._optionalImage.enabled = true;
			this._optionalImage.spriteName = OPTIONAL_IMAGE_SPRITE_NAME;
			this._optionalImage.atlas = optionalAtlas;
			this._optionalImage.MakePixelPerfect();
		}

		// The true argument includes inactive children, so hidden avatar slots also get figures.
		List<PlayerAvatarSetting> playerAvatarSettings = new List<PlayerAvatarSetting>((contents.GetComponentsInChildren<PlayerAvatarSetting>(true)));
		foreach(var setting in playerAvatarSettings) {
			// A null parent puts each figure at the scene root until its SetUp callback moves it
			// under its setting.
			PlayerAvatarData data = this.CreatePlayerAvatarData(null, setting, guid);
			if (data != null) {
				this._playerAvatarDataList.Add(data);
			}
		}
		// When the page is inactive, playback is left to a later Init call.
		if (this.gameObject.activeSelf) {
			this.PlayAvatarAnimation();
		}

		this._contents = contents;

		if (onComplete != null) onComplete();
	}

	/// <summary>
	/// Returns null, with nothing taken from the pool, when the avatar id is absent from master
	/// data. Otherwise it takes a pooled figure, sets ignoreRepooing while the page holds it, and
	/// builds the look from the setting's ids; a missing bat, glove or spike gives image number 0.
	/// </summary>
	private PlayerAvatarData CreatePlayerAvatarData(Transform cachedRoot, PlayerAvatarSetting setting, Guid guid) {
		// プレイヤーのアバター情報を生成
		AvatarData avatar = MasterDataManager.GetAvatar(setting.avatarId);
		if(avatar == null) {
			return null;
		}

		PlayerAvatarAnimation playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		Transform tran = playerAvatar.transform;
		tran.parent        = cachedRoot;
		tran.localPosition = Vector3.zero;
		tran.localRotation = Quaternion.identity;
		tran.localScale    = Vector3.one;

		PoolingObject pool = playerAvatar.GetComponent<PoolingObject>();
		pool.ignoreRepooing = true;

		PlayerAvatarAnimationData.CostumeType costume = setting.isSchoolUniform ? PlayerAvatarAnimationData.CostumeType.SchoolUniform : PlayerAvatarAnimationData.CostumeType.Normal;

		GameItemData bat = MasterDataManager.GetGameItem(setting.batId);
		GameItemData glove = MasterDataManager.GetGameItem(setting.gloveId);
		GameItemData spike = MasterDataManager.GetGameItem(setting.spikeId);

		PlayerAvatarAnimationData playerAvatarAnimationData = new PlayerAvatarAnimationData(
			avatar.id,
			avatar.gender,
			glove != null ? glove.imageNumber : 0,
			bat != null ? bat.imageNumber : 0,
			setting.uniformId,
			setting.faceId,
			setting.capId,
			setting.emblemId,
			0,                                                                                      // エンブレムのライティング番号なんて初期化時には使わんやろ！
			setting.beltId,
			spike != null ? spike.imageNumber : 0,
			(BaseAvatarAnimation.Figure)avatar.figure,
			costume
		);

		playerAvatar.renderQueueAdjuster.targetWidget = setting.targetWidget;
		playerAvatar.renderQueueAdjuster.ignoreFormat = true;
		// The callback moves the figure under its setting in the clone and resets its local
		// transform. It does nothing if the page was released or reloaded in the meantime, because
		// the Guid no longer matches.
		playerAvatar.SetUp(playerAvatarAnimationData, () => {
			if (this._lastLoadGuid != guid) return;
			playerAvatar.transform.parent        = setting.transform;
			tran.localPosition = Vector3.zero;
			tran.localRotation = Quaternion.identity;
			tran.localScale    = Vector3.one;
		});

		return new PlayerAvatarData() {
			playerAvatar = playerAvatar,
			setting      = setting.GetComponent<PlayAvatarAnimationSetting>(),
		};
	}

	/// <summary>
	/// For each figure, the back and right flags pick one of four directions; for example, back
	/// plus right gives BackRight. A face other than NoneFace is pinned as a static face.
	/// </summary>
	private void PlayAvatarAnimation() {
		foreach(PlayerAvatarData animData in this._playerAvatarDataList) {
			PlayerAvatarAnimation                               playerAvatar = animData.playerAvatar;
			PlayAvatarAnimationSetting setting = animData.setting;
			
			BaseAvatarAnimation.Direction direction     = BaseAvatarAnimation.Direction.FrontLeft;
			string                animationName = PlayerAvatarAnimation.AnimationName.Stand.ToString();
			if (setting != null) {
				if (setting.isDirectionBack) {
					direction = setting.isDirectionRight ? BaseAvatarAnimation.Direction.BackRight  : BaseAvatarAnimation.Direction.BackLeft;
				} else {
					direction = setting.isDirectionRight ? BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
				}
				animationName = setting.animationName;
				if (setting.face != PlayerAvatarAnimation.FaceComponent.NoneFace) {
					playerAvatar.isStaticFace = true;
					playerAvatar.face = (BaseAvatarAnimation.Face)setting.face;
				}
			}
			playerAvatar.direction = direction;
			playerAvatar.Play(animationName);			
		}
	}

	/// <summary>
	/// Resetting the Guid first makes CoPrepare's wait and pending avatar callbacks see a mismatch.
	/// Each figure has ignoreRepooing cleared before it returns to the pool. A second call finds
	/// the lists and fields already empty.
	/// </summary>
	private void Release() {
		this._lastLoadGuid = Guid.Empty;
		this._decideButtonActiveSwitcher.atlas = null;
		this._optionalImage.atlas              = null;
		foreach(var animData in this._playerAvatarDataList) {
			PlayerAvatarAnimation playerAvatar = animData.playerAvatar;
			PoolingObject pool = playerAvatar.GetComponent<PoolingObject>();
			pool.ignoreRepooing = false;
			playerAvatar.Release();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(playerAvatar);
		}
		this._playerAvatarDataList.Clear();
		if (this._contents != null) {
			Destroy(this._contents);
			this._contents = null;
		}
		// Cancels loads still in flight before the context unloads its assets.
		if (this._cancellationToken != null) {
			this._cancellationToken.Cancel();
		}
		this._cancellationToken = null;
		if (this._assetContext != null) {
			this._assetContext.UnloadAssets();
		}
		this._assetContext = null;
	}

	private void OnTapDecide() {
        if (MyUserData.Instance.IsInGachaTutorial())
        {
            //		チュートリアルではクリック可能なので、
            //		チュートリアルだったらスポットライト制御関係のすべてを解除して、ガチャ選択画面へ飛ばす
            Singleton<TutorialManager>.Instance.spotlight.Hide(null);

            Singleton<TutorialManager>.Instance.RevertLayer();

            Singleton<SceneManager>.Instance.ChangeScene<GachaSelectScene>(this._gachaGroupInfo);
            return;
        }

        // Outside the tutorial, a closed group is checked before the draw limit; either one shows
        // an error dialog and the scene stays.
        if (!this._gachaGroupInfo.IsOpen())
        {
			DialogWindow.Open(Localization.instance.Get("gacha_error_dialog_title"), Localization.instance.Get("gacha_error_out_of_date_dialog_message"));
			return;
		}
		if (this._gachaGroupInfo.IsDrawLimit())
        {
			DialogWindow.Open(Localization.instance.Get("gacha_error_dialog_title"), Localization.instance.Get("gacha_error_draw_limit_dialog_message"));
			return;
		}
		Singleton<SceneManager>.Instance.ChangeScene<GachaSelectScene>(_gachaGroupInfo);
	}

	private void OnTapOdds() {
		GachaProcess.Instanse.OpenGachaOddsWindow(this._gachaGroupInfo);
	}

	private void OnTapDetail() {
		Singleton<SceneManager>.Instance.ChangeScene<GachaDetailScene>(this._gachaGroupInfo);
	}

	public void OnTapAdClick() {
		Debug.Log("Click AD Btn");
		// The result arrives later in OnAdCallBack.
		ADAPI.ShowVideoAd(AD_UNIT_ID, OnAdCallBack, ADAPI.CallbackType.GachaGroupPageContent);
	}

	private void OnAdCallBack(bool isSuccess, object userdata) {
		if (isSuccess) {
			Utilities.DebugLog("Show AdVideo Success");
			// The server reply gives the ads left today, which is written to MyUserData and the
			// counter. With 2 left, the dialog shows the message plus a count line; with 0 left it
			// shows the message alone, and OK hides the ad button.
			AdServiceGenerated.New().SendReward(REWARD_TYPE_GOLD, (message, todayRemainingTimes) => {
				MyUserData.Instance.GetAdCount = todayRemainingTimes;
				_countNumber.SetNumber(todayRemainingTimes);

				// ダイアログを表示する
				string openMessage = string.Empty;
				if (todayRemainingTimes > 0) {
					openMessage = message + "\n" + string.Format(Localization.instance.Get("ad_reward_message"), todayRemainingTimes.ToString());
				}
				else {
					openMessage = message;
				}
				DialogWindow.Open(Localization.instance.Get("ad_reward_title"), openMessage, new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, ()=> {
					if (todayRemainingTimes <= 0) {
						_adButton.SetActive(false);
					}
				}));
			},
			(meta) => {
				// A failed reward request shows a generic failure dialog and leaves the stored ad
				// count unchanged.
				DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_fail_message"));
				return;
			});
		}
		else {
			// Neither a user-closed ad nor any other failure opens a dialog; both are only logged.
			if (ADAPI.GetVideoAdRewardInfo().error == CLOSE_AD_ERROR_MESSAGE) {
				Utilities.DebugLog("Close Ad By MySelf");
			}
			else {
				Utilities.DebugLog("Show AdVideo failed");
			}
		}
	}
}
