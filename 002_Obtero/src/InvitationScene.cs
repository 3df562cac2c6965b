/*
 * Runs the invitation campaign screen: the player's own code, the count the service returns, and a
 * form for entering an inviter's code. Init shows the campaign's end time. After the atlas loads,
 * InitAfterLoadAtlas either leaves through a dialog, when the function is off or no campaign
 * exists, or fetches the count and hands it to Setup. Setup also gets whether a code was already
 * entered and lays out the screen from that. Submitting a code calls the service, and the form
 * slides away once the result dialog closes. Other buttons copy the code, show the campaign notes,
 * share through SocialShare or open the store page.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;

public class InvitationScene : SceneRoot
{
		/// <summary>
		/// ヘッダーバナー
		/// </summary>
		[SerializeField]
		private UISprite _headerBanner;

		/// <summary>
		/// 入力バナー
		/// </summary>
		[SerializeField]
		private UISprite _inputBanner;

		/// <summary>
		/// プレゼントバナー
		/// </summary>
		[SerializeField]
		private UISprite _presentBanner;

		/// <summary>
		/// 終了時間ラベル
		/// </summary>
		[SerializeField]
		private UILabel _endAtLabel;

		/// <summary>
		/// コード取得ボタンを押した回数テーブル
		/// </summary>
		[SerializeField]
		private UITable _invitationCountTable;

		/// <summary>
		/// コード取得ボタンを押した回数
		/// </summary>
		[SerializeField]
		private NumberImage _invitationCountNumber;

		/// <summary>
		/// ユーザーコード入力欄のルート
		/// </summary>
		[SerializeField]
		private GameObject _inputRoot;

		/// <summary>
		/// ユーザーコード入力欄
		/// </summary>
		[SerializeField]
		private UIInput _codeInput;

		/// <summary>
		/// 全体のルート
		/// </summary>
		[SerializeField]
		private Transform _flexRoot;

		/// <summary>
		/// 自分のユーザーコードラベル
		/// </summary>
		[SerializeField]
		private UILabel _myCodeLabel;

		/// <summary>
		/// 紹介コード入力フォームの表示時の高さ
		/// </summary>
		private float _flexRootUpPosY = 235f;

		/// <summary>
		/// 紹介コード入力フォームを消す際のイージング
		/// </summary>
		[SerializeField]
		private EaseType _flexRootEaseType = EaseType.EaseInOutBack;

		/// <summary>
		/// 紹介コード入力フォームを消すアニメの継続時間
		/// </summary>
		[SerializeField]
		private float _hideDuratoon = 0.25f;

		/// <summary>
		/// レビューボタンのルート
		/// </summary>
		[SerializeField]
		private GameObject _reviewButtonRoot;

		/// <summary>
		/// 紹介キャンペーン
		/// </summary>
		private InvitationCampaignLargeData _invitationCampaign;

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Awake()
		{
				// The header, navigation and footer come with this scene, as its scene file named them.
				relativeScenes = new string[] { "CommonScene" };
				base.Awake();
				// The scene file wired the code's submit button, the note, copy and share buttons, and the review button.
				WireTaps("OnTapSubmitUserCode", "OnTapNote", "OnTapCopy", "OnTapFacebook", "OnTapTwitter", "OnTapLine", "OnTapLobi");
				WireTaps(new GameObject[] { _reviewButtonRoot }, new string[] { "OnTapReview" });

				_reviewButtonRoot.gameObject.SetActive(true);
		}

		/// <summary>
		/// 同期的な初期化
		/// </summary>
		public override void Init()
		{
				base.Init();
				// 紹介キャンペーン情報取得
				_invitationCampaign = MasterDataManager.GetInvitationCampaign();
				// キャンペーン終了日時
				if (_invitationCampaign == null) {
						// With no campaign the label shows dashes. Otherwise the end time is
						// written with month and day without leading zeros and a 24-hour clock.
						_endAtLabel.text = "---";
				} else {
						_endAtLabel.text = _invitationCampaign.endAt.ToString("yyy/M/d HH:mm");
				}
		}

		/// <summary>
		/// 非同期な初期化
		/// </summary>
		/// <param name="onComplete">完了時のコールバック</param>
		public override void InitAsync(Action onComplete)
		{
				LoadAssetBundleAtlas(
						success => {
								if (success) {
										InitAfterLoadAtlas(onComplete);
								} else {
										SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
										base.InitAsync(onComplete);
								}
						}
				);
		}

		private void InitAfterLoadAtlas(Action onComplete)
		{
				var invitationCampaign = MasterDataManager.GetInvitationCampaign();
				// The function is on only when the app guard flag is off, the game function is
				// enabled and a campaign exists; if any of these fails, the screen is left.
				var isEnableFunction = !ApplicationLogic.Instance.isAppleGuard && ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Invitation_Campaign) && invitationCampaign != null;

				// AppleGuard中もしくは、キャンペーンが終了している場合
				if (!isEnableFunction) {
						SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("disable_function_access_title"),
						                                         Localization.instance.Get("disable_function_access_message"),
						                                         onCloseComplete: () => {
								// Loading is completed and then cancelled, and only once the
								// dialog has closed.
								base.InitAsync(onComplete);
								SceneManager.Instance.CancelLoading();
						});
						return;
				}

				// 招待情報を取得
				InvitationServiceGenerated.New().InvitedInfo(
						invitationCount => {
								// A non-empty inviter code in the user data means a code was
								// already entered, and Setup then hides the input form.
								var isAlreadyInput = !string.IsNullOrEmpty(MyUserData.Instance.inviterCode);
								Setup(invitationCount, isAlreadyInput);
								base.InitAsync(onComplete);
						},
						metadata => {
								SystemMessageManager.Instance.HandleError(metadata);
								// A failed request is reported and loading is cancelled, the same
								// way as for a disabled function.
								base.InitAsync(onComplete);
								SceneManager.Instance.CancelLoading();
						}
				);
		}

		/// <summary>
		/// シーン開始
		/// </summary>
		public override void StartScene()
		{
				base.StartScene();
				_myCodeLabel.text = MyUserData.Instance.userCode;
		}

		/// <summary>
		/// 表示設定する
		/// </summary>
		/// <param name="invitationCount">招待回数</param>
		/// <param name="isAlreadyInput">紹介コード入力済み</param>
		private void Setup(int invitationCount, bool isAlreadyInput)
		{
				// 招待回数
				_invitationCountNumber.SetNumber(invitationCount);
				// レイアウト更新
				_invitationCountTable.Reposition();
				_inputRoot.SetActive(!isAlreadyInput);
				// With the form hidden, the root sits 235 units up, the same spot
				// PlayHideInputRoot tweens it to, so both paths end in the same layout.
				_flexRoot.localPosition = isAlreadyInput ? Vector3.up * _flexRootUpPosY : Vector3.zero;
		}

		private void SubmitUserCode()
		{
				// An empty field shows a dialog, and no request is sent.
				if (string.IsNullOrEmpty(_codeInput.value)) {

						// コードを入力してください
						DialogWindow.Open(Localization.instance.Get("invitation_error_title"), Localization.instance.Get("invitation_error_message"));
				} else {
						// On success, the result dialog's close callback slides the form away, so
						// the form stays until the dialog closes. On failure the error is handled
						// and the form stays.
						InvitationServiceGenerated.New().ByUserCode(_codeInput.value, incentives => {

								// プレゼントボックスに報酬を付与しました
								DialogWindow.Open(Localization.instance.Get("invitation_input_result_title"), Localization.instance.Get("invitation_input_result_message"), null, null, PlayHideInputRoot);
						}, metadata => {
								SystemMessageManager.Instance.HandleError(metadata);
						});


				}
		}

		private void PlayHideInputRoot()
		{
				Debug.Log("PlayHideInputRoot");
				// The tween runs for _hideDuratoon (0.25 seconds) with the serialized ease. The
				// input root is deactivated only when the tween completes, so it stays visible
				// while sliding.
				HOTween.To(_flexRoot, _hideDuratoon, new TweenParms().Prop("localPosition", Vector3.up * _flexRootUpPosY).Ease(_flexRootEaseType).OnComplete(() => {
						_inputRoot.SetActive(false);
				}));
		}
		
		private void OnTapNote()
		{
				// Shows the campaign explanation that Init read from master data.
				DialogWindow.Open(Localization.instance.Get("invitation_note_title"), _invitationCampaign.explanation);
		}

		private void OnTapSubmitUserCode()
		{
				SubmitUserCode();
		}

		private void OnTapCopy()
		{
				// Copies the player's own user code, the same value StartScene puts in the label.
				UniPasteBoard.setClipBoardString(MyUserData.Instance.userCode);	
		}

		private void OnTapFacebook()
		{
				var url = Config.SITE_URL;
				var title = Localization.instance.Get("invitation_facebook_share_title");
				var message = Localization.instance.Get("invitation_facebook_share_message");
				// The dialog's share button puts the master-data share text on the clipboard. Only
				// the site URL goes to ShareFacebook, which takes no text.
				DialogWindow.Open(title, message, new Button.ButtonParams("btn_txt_facebook_share", () => {
						string text = GetShareText(SnsShareMessageLargeData.SnsType.Facebook);
						UniPasteBoard.setClipBoardString(text);
						SocialShare.ShareFacebook(url);
				}), null, null, true);
		}

		private void OnShareFacebookResult(string resultCode)
		{
				// Only the code "-1" is handled; any other code does nothing.
				if (resultCode == "-1") {
						// サーバーに報告せずダイアログだけ出してます
						var title = Localization.instance.Get("error_title");
						var message = Localization.instance.Get("facebook_not_supported_ios_error_message");
						DialogWindow.Open(title, message);
				}
		}

		private void OnTapTwitter()
		{
				string text = GetShareText(SnsShareMessageLargeData.SnsType.Twitter);
				SocialShare.ShareTwitter(text);
		}

		private void OnTapLine()
		{
				string text = GetShareText(SnsShareMessageLargeData.SnsType.Line);
				SocialShare.ShareLine(text);
		}

		private void OnTapLobi()
		{
				string text = GetShareText(SnsShareMessageLargeData.SnsType.Lobi);
				SocialShare.ShareLobi(text);
		}

		private void OnTapReview()
		{
				var url = Config.STORE_URL;

				Application.OpenURL(url);
		}
		
		private string GetShareText(SnsShareMessageLargeData.SnsType snsType)
		{
				string message = string.Empty;
				// A missing master-data entry gives an empty message, which is still passed
				// through SourceReplacer before returning.
				SnsShareMessageLargeData adata = MasterDataManager.GetSnsShareMessage(snsType);
				
				if (adata != null) {
						message = adata.message;
				}
		
				return SourceReplacer.GetInstance().Replace(message);
		}

		protected override CommonScene.NaviType GetNaviType()
		{
				return CommonScene.NaviType.NaviWithBack;
		}
		
		public override CommonScene.NaviTab GetNaviTab()
		{
				return CommonScene.NaviTab.MyPage;
		}
		
		/// <summary>
		/// ナビゲーションの戻るを押した際の処理
		/// </summary>
		public override void OnGlobalNaviBack()
		{
				SceneManager.Instance.BackScene();
		}
}
