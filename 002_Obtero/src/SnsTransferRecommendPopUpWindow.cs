/*
 * Popup that urges the player to link an SNS account so data can be transferred. The
 * external-login button opens the world's OAuth address and subscribes OnPause. When the app
 * returns, the token from the launch URL goes through SnstransferData either to SaveToken or to a
 * failure dialog. Result dialogs are stored in _onCloseCompleteAction and run from Format while
 * the window closes. _isRequesting and IsResuming block taps and closing while a request or
 * loading is underway. While the popup is open, the shared window shield is transparent; it is
 * restored when the shield finishes hiding or before an error is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Logic;

/// <summary>
/// 引継ぎ促す画面
/// </summary>
public class SnsTransferRecommendPopUpWindow : WindowSceneRoot
{
	//  ダイアログ表示用の onClose で呼びたいが、SceneRoot の _animator が nil になり、Update が動かない等いろいろふきとぶ
	//  なので、ここにデリゲートを一時とどめるかんじ。。
	private OnCloseCompleteDelegate _onCloseCompleteAction = null;
	/// <summary>
	/// Null when no Param was passed; the close and reset callbacks are then skipped.
	/// </summary>
	private Param _param = null;
	/// <summary>
	/// True from the start of SaveToken until its result begins closing the window or HandleError
	/// runs.
	/// </summary>
	private bool _isRequesting = false;
	[SerializeField]
	private Transform _lobiTransformButton = null;
	[SerializeField]
	private UITable _table;
	[SerializeField]
	private List<RelativeScale> _relativeScales = null;

	public delegate void OnCloseDelegate();

	public delegate void OnCloseCompleteDelegate();

	public delegate void OnCloseWindowDelegate();

	/// <summary>
	/// Callbacks supplied by the opener. onClose runs on every close; onCloseResetFlag runs from
	/// the close button, after a failed save, and from the result dialogs' callback.
	/// </summary>
	public class Param
	{
		public Param (OnCloseDelegate onClose, OnCloseResetFlagDelegate onCloseResetFlag)
		{
			this.onClose = onClose;
			this.onCloseResetFlag = onCloseResetFlag;
		}

		public delegate void OnCloseDelegate();

		public delegate void OnCloseResetFlagDelegate();

		public OnCloseDelegate onClose {
			set;
			get;
		}
		public OnCloseResetFlagDelegate onCloseResetFlag {
			set;
			get;
		}
	}

	/// <summary>
	/// Used if RestoreShield runs before ChangeShield has stored the real value.
	/// </summary>
	private float _originalShieldMaxAlpha = 0.5f;

	public override void Awake ()
	{
		base.Awake ();
		// as the prefab wired: the Lobi, LINE and close buttons
		WireTaps (new GameObject[] { _lobiTransformButton.gameObject }, new string[] { "OnTapLobiLoginButton" });
		WireTaps ("OnTapLineLoginButton", "OnTapCloseButton");
	}

	public override void InitWithParam (object sceneParam)
	{
		if (sceneParam != null) {
				// An object that is not a Param makes this cast throw InvalidCastException.
				_param = (SnsTransferRecommendPopUpWindow.Param)sceneParam;
			}

		if (ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Lobi_Auth)) {
			_lobiTransformButton.gameObject.SetActive (true);
		} else {
			_lobiTransformButton.gameObject.SetActive (false);
		}

		// 初めてLineでSNS連携ボタンをタップした後 説明文が伸びる時があるのでRepositionを呼ぶ
		_table.Reposition ();
		// 初回表示時にボタンの座標が少しズレることがあるのでスケールを計算し直す
		foreach (var rs in _relativeScales) {
			rs.enabled = true;
			rs.CalculateScale ();
		}

		base.InitWithParam (sceneParam);
	}


	// ==========================================================================
	// Calllbacks
	// ==========================================================================

	/// <summary>
	/// SNSであれば端末チェックをとった上でデータ送信する
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="hashedLocalUserId">Hashed local user identifier.</param>
	/// <param name="oldHashedLocalUserId">Old hashed local user identifier.</param>
	private void SnstransferData (SnsType type, string hashedLocalUserId, string oldHashedLocalUserId = "")
	{
		// ハッシュ値が取れていたら、サーバへトークンを送信する
		if (!string.IsNullOrEmpty (hashedLocalUserId)) {
			// A null or empty token skips the request; the failure dialog appears once the window
			// closes.
			SaveToken (type, hashedLocalUserId, oldHashedLocalUserId);
		} else {	// 送信できなかった場合にダイアログを表示する
			_onCloseCompleteAction = delegate {
				DialogWindow.Open (Localization.instance.Get ("sns_transfer_failure_title"),
					Localization.instance.Get ("sns_transfer_failure_body"), null, null,
					delegate {
						ResetShowingFlag ();
					});
			};
			Close ();
		}
	}

	/// <summary>
	/// サーバへトークンを送信する
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="hashedLocalUserId">Hashed local user identifier.</param>
	/// <param name="oldHashedLocalUserId">Old hashed local user identifier.</param>
	private void SaveToken (SnsType type, string hashedLocalUserId, string oldHashedLocalUserId = "")
	{
		_isRequesting = true;

		RegisterServiceGenerated.New ().SaveSnsToken (type, hashedLocalUserId,
			oldHashedLocalUserId,
			delegate {// OnSucess
			// With the feature on, the token is recorded per SNS type; otherwise one flag covers
			// all types.
			if (ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Lobi_Auth)) {
					MyUserData.Instance.ChangeSNSTokenPublishCondition (type, true);
				} else {
					MyUserData.Instance.hasSnsToken = true;
				}
				// ダイアログを表示後に、SnsTransferRecommendPopUpWindow を閉じる
				_onCloseCompleteAction = delegate {
					// The message key ends with the numeric SNS type; for example, type value 2
					// reads sns_save_token_message_2.
					DialogWindow.Open (Localization.instance.Get ("sns_save_token_title"),
						Localization.instance.Get ("sns_save_token_message_" + (int)type), null, null,
						delegate {
							ResetShowingFlag ();
						});
				};

				// Closing waits until resume tasks and loading end. _isRequesting clears only
				// then, so taps stay blocked until the close starts.
				StartCoroutine (CoCloseWindow (delegate {
					_isRequesting = false;
					Close ();
				}));
			},
			delegate (Metadata metadata) {// OnFailure
				_onCloseCompleteAction = delegate {
					HandleError (metadata);
				};

				StartCoroutine (CoCloseWindow (delegate {
					_isRequesting = false;
					// _isRequesting is cleared first so the guard in OnTapCloseButton lets the
					// close through; the stored action then shows the error from Format.
					OnTapCloseButton ();
				}));
			});
	}

	private void ResetShowingFlag ()
	{
		if (_param != null && _param.onCloseResetFlag != null) {
			_param.onCloseResetFlag ();
		}
	}

	private void OnTapLineLoginButton ()
	{
		if (_isRequesting || IsResuming ()) {
			return;
		}
	}

	// LIBI登録をする
	private void OnTapLobiLoginButton ()
	{
		if (_isRequesting || IsResuming ()) {
			return;
		}

		WorldData w = MyUserData.Instance.currentWorld;
		Application.OpenURL (w.lobiOauthUri);
		ApplicationManager.Instance.onPause += OnPause;
	}
		
	private void OnPause (bool isPause)
	{
			// Runs when the app returns to the foreground. The handler removes itself whether or
			// not a matching URL was found, so each external login needs a new tap.
			if (!isPause) {
				// LOBI から戻ってきたら、起動URLから token を取得する
	            string url = UrlSchemeReader.ReadUrlScheme();
	            // Only a launch URL containing the expected marker is read; its token parameter
	            // goes to SnstransferData.
	            if (!string.IsNullOrEmpty(url) && url.Contains("lobi.com.beltelio.koshien-pocket")) {
	               var lobiParameter  = UrlUtil.GetParametersFromUrl (url, UrlUtil.lobiParameters);
	               var lobiToken = lobiParameter ["token"]; 
	               SnstransferData (SnsType.Lobi, lobiToken, string.Empty);
	            }
				ApplicationManager.Instance.onPause -= OnPause;
			}
		}

	private void OnTapCloseButton ()
	{
		if (_isRequesting || IsResuming ()) {
			return;
		}
		ResetShowingFlag ();
		Close ();
	}

	protected override void OnClose ()
	{
		base.OnClose ();

		if (_param != null && _param.onClose != null) {
			_param.onClose ();
		}
	}

	// Sceneが終わる直前
	public override void Format ()
	{
		// Runs once and is cleared, so a later Format does not show the same dialog again.
		if (_onCloseCompleteAction != null) {
			_onCloseCompleteAction ();
			_onCloseCompleteAction = null;
		}
		base.Format ();
	}

	public override void OnAndroidBackButton ()
	{
		OnTapCloseButton ();
	}

	protected override void StartPopUp ()
	{
		// The shield changes before the base popup starts, so the popup opens over a transparent
		// shield.
		ChangeShield ();
		base.StartPopUp ();
	}

	/// <summary>
	/// 外部からtap backができるかどうかを返す
	/// </summary>
	/// <returns><c>true</c>, if close was tryed, <c>false</c> otherwise.</returns>
	public override bool TryClose ()
	{
		// Returning false while busy tells the caller the window stayed open.
		if (_isRequesting || IsResuming ()) {
			return false;
		}

		OnTapCloseButton ();
		return true;
	}

	protected override void HideWindowShieldComplete ()
	{
		base.HideWindowShieldComplete ();

		RestoreShield ();
	}

	private void ChangeShield ()
	{
		ShieldManager.Instance.windowShield.colors = Color.clear;
		// The current maxAlpha is saved before zeroing, so RestoreShield can put it back.
		_originalShieldMaxAlpha = ShieldManager.Instance.windowShield.maxAlpha;
		ShieldManager.Instance.windowShield.maxAlpha = 0.0f;
	}

	private void RestoreShield ()
	{
		ShieldManager.Instance.windowShield.RestoreColors ();
		ShieldManager.Instance.windowShield.maxAlpha = _originalShieldMaxAlpha;
	}

	private void HandleError (Metadata meta)
	{
		// The shield is restored for the error dialog. Afterwards the transparent shield returns,
		// unless the error has no data or leads to quitting or returning to the top.
		RestoreShield ();

		SystemMessageManager.Instance.HandleError (meta, delegate {
			if (meta.error != null
				&& meta.error.actionType != ErrorData.ActionType.Quit
				&& meta.error.actionType != ErrorData.ActionType.ReturnTop) {
				ChangeShield ();
			}
		});

		_isRequesting = false;
	}

	private bool IsResuming ()
	{
		// Same condition as the loop in CoCloseWindow; keep the two in step.
		return ApplicationManager.Instance.isWorkingResumeTask
		|| SceneManager.Instance.isLoading || LoadingManager.Instance.IsDisplayingLoadings ();
	}

	private IEnumerator CoCloseWindow (OnCloseWindowDelegate onColoseWindow)
	{
		while (ApplicationManager.Instance.isWorkingResumeTask
			|| SceneManager.Instance.isLoading || LoadingManager.Instance.IsDisplayingLoadings ()) {
			// Polls once per frame until the condition clears, then runs the close delegate.
			yield return new WaitForEndOfFrame ();
		}
		if (onColoseWindow != null) {
			onColoseWindow ();
		}
	}
}
