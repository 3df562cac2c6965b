/*
 * Opens My Page by choosing which scene to stack first. InitAsync pushes the main page with an
 * unfilled response during the in-game tutorial, hands off to a reserved scene when a
 * collaboration code is set, or requests My Page data through CallMyPage. CallMyPage then pushes a
 * login-bonus scene, the extra-incentive scene or the main page, depending on the reply. Once the
 * tutorial is passed, Init subscribes OnPause to the app's pause event and Format unsubscribes it.
 * Each pause queues a resume task that fetches My Page again and rebuilds the stack by the same
 * rules.
 */
using UnityEngine;
using System;
using Beltelio;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Logic;
using static Obtero.Const;
using Obtero.Models.Data.Response;
using Obtero.Models.Data.Request;

public class MyPageScene : SceneRoot
{
	public MyPageScene () : base()
	{
	}

	public override void Awake ()
	{
		// The header and navigation come with My Page, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake ();
	}

	public override bool clearHistory {
		get {
			return true;
		}
	}
	override public void InitAsync (Action onComplete)
	{
		// ゲーム内チュートリアル出ている場合は割り込みにMyPage取りに行かずに続きから。
		if (MyUserData.Instance.IsInGameTutorial ()) {
			// The main page gets a new, unfilled MyPageResponse here, so no request is made while
			// the tutorial continues.
			SceneManager.Instance.AddScene<MyPageMainScene> (null, sceneParam: new MyPageResponse ());
			base.InitAsync (onComplete);
			return;
		}

		// 事前登録済みならもう事前登録終わったユーザーだと思われるのでそのままchangeにしまう
		if (!string.IsNullOrEmpty (MyUserData.Instance.collaborationCode)) {
			// Base init runs first so this scene finishes loading before the pending loading is
			// cancelled and control passes to the reserved scene.
			base.InitAsync (onComplete);
			SceneManager.Instance.CancelLoading ();
			LazySceneChanger.Instance.ChangeToReservedScene (false);
			return;
		}
		CallMyPage (onComplete);
	}

	private void CallMyPage (Action onComplete, bool isRetry = false)
	{
		// The second argument is true while today's news has not been shown yet.
		MyPageServiceGenerated.New ().MyPage (
			Obtero.Config.osType, !MyUserData.Instance.shownTodayNews,
			(MyPageResponse content) => {//on success
			// On the first reply, any current Duel event without duelGameInfo in the reply
			// triggers one more request with isRetry set. The retry skips this check, so at most
			// one extra request is made and its reply is used as is. Example: with two current
			// events, one of them Duel, a reply whose duelGameInfo is null causes a second
			// request.
			if (!isRetry) {
					// MyPageMainScene で使用する MasterData と MyPage のレスポンスで二重チェックする
					bool hasServerData = false;
					var games = MasterDataManager.GetCurrentEvents ();
					foreach (var game in games) {
						switch (game.type) {
						case EventType.Duel:
							if (content.duelGameInfo == null) {
								hasServerData = true;
							}

							break;
						}
					}
					if (hasServerData) {
						CallMyPage (onComplete, true);
						return;
					}
				}

				// A login bonus shows only when the first bonus entry holds at least one login
				// bonus. A null or empty bonuses list falls through to the incentive and main-page
				// checks.
				if (content.bonuses != null && content.bonuses.Count > 0 
				    && 0 < content.bonuses [0].loginBonuses.Count) {//login bonuse
				LoginCampaignLargeData campaignData = MasterDataManager.GetLoginCampaign (content.bonuses [0].userLogin.loginCampaignId);
					// A campaign not found in master data is handled like a Normal one. Normal
					// campaigns use the cumulative scene only when both the cumulative wrapper and
					// its inner data are present; any other campaign type gets the beginner scene.
					if (campaignData == null || campaignData.type == (int)LoginCampaignLargeData.LoginCampaignType.Normal) {
						if (content.cumulativeLoginBonus == null || content.cumulativeLoginBonus.cumulativeLoginBonus == null) {
							SceneManager.Instance.AddScene<LoginBonusScene> (null, sceneParam: content);
						} else {
							SceneManager.Instance.AddScene<CumulativeLoginBonusScene> (null, sceneParam: content);
						}
					} else {
						SceneManager.Instance.AddScene<BeginnerLoginBonusScene> (null, sceneParam: content);
					}
				} else  if (MyUserData.Instance.headIncentiveId > 0) {
					// The delegate handed to AddScene removes this My Page scene with
					// Remove(false).
					SceneManager.Instance.AddScene<ExtraIncentiveScene> (delegate {
						Remove (false);
					});
				} else {
					SceneManager.Instance.AddScene<MyPageMainScene> (null, sceneParam: content);
				}

				// Local notifications are scheduled from every successful reply, whichever scene
				// was chosen.
				ApplicationManager.Instance.ScheduleLocalNotification (content.localPushSchedule, content.refreshTime);
				base.InitAsync (onComplete);
			},
			(Obtero.Models.Data.Metadata metadata) => {//on failure
				// On failure the error is shown and base init still runs, so loading completes
				// with no sub-scene pushed.
				SystemMessageManager.Instance.HandleError (metadata);
				base.InitAsync (onComplete);
			});
	}

	override public void Init ()
	{
		base.Init ();
		ThumbnailAtlasManager.Instance.Clear ();

		// Users still in the tutorial get no pause handler, so leaving the app and coming back
		// never refetches My Page for them.
		if (!MyUserData.Instance.IsPassedTutorial ()) {
			return;
		}

		ApplicationManager.Instance.onPause += OnPause;
	}

	private void OnPause (bool isPause)
	{
			// Work is queued only on the pausing call; the call with isPause false does nothing
			// here.
			if (isPause) {
			// early return
			if (!MyUserData.Instance.IsPassedTutorial ()) {
				return;
			}

			// SceneStackからSceneのnullチェック
			MyPageMainScene mypageScene = SceneManager.Instance.GetActiveScene<MyPageMainScene> ();
			if (mypageScene == null) {
				Debug.Log ("還沒有MyPageMainScene");
				return;
			}

			// sceneがactiveか確認する
			if (!mypageScene.gameObject.activeSelf) {
				Debug.Log ("MyPageMainScene還不是active");
				return;
			}

			// sceneがchange中かどうかを確認
			if (SceneManager.Instance.isChanging) {
				Debug.Log ("事件轉移中");
				return;
			}

			// The task removes this handler while it runs and adds it back on each exit path, so
			// pauses during the refetch queue no second task. Every path also calls
			// callback.onFinish with a success result, including the request failure.
			ApplicationManager.Instance.AddResumeTask ((Task<int>.Callbacks callback, int lastResult) => {
				ApplicationManager.Instance.onPause -= OnPause;
				//loginBonuesScene中
				LoginBonusScene scene = SceneManager.Instance.GetActiveScene<LoginBonusScene> ();
				// If a login bonus scene is already open, the task finishes without a request, so
				// that bonus stays on screen.
				if (scene != null) {
					callback.onFinish (Metadata.CreateSuccess ());
					ApplicationManager.Instance.onPause += OnPause;
					return;
				}
				MyPageServiceGenerated.New ().MyPage (
					Obtero.Config.osType, !MyUserData.Instance.shownTodayNews,
					(MyPageResponse content) => {//on success
						// Loading stays visible until the delegate of the newly added scene hides
						// it. The old main page is removed first so only one copy is stacked.
						LoadingManager.Instance.DisplayLoading ();
						mypageScene = SceneManager.Instance.GetActiveScene<MyPageMainScene> ();
						if (mypageScene != null) {
							SceneManager.Instance.RemoveScene<MyPageMainScene> (false);
						}
						if (content.bonuses != null && content.bonuses.Count > 0 
						    && 0 < content.bonuses [0].loginBonuses.Count) {//login bonuse
							LoginCampaignLargeData campaignData = MasterDataManager.GetLoginCampaign (content.bonuses [0].userLogin.loginCampaignId);
							if (campaignData == null || campaignData.type == (int)LoginCampaignLargeData.LoginCampaignType.Normal) {
								if (content.cumulativeLoginBonus == null || content.cumulativeLoginBonus.cumulativeLoginBonus == null) {
									SceneManager.Instance.AddScene<LoginBonusScene> (delegate {
										LoadingManager.Instance.HideLoading ();
									}, sceneParam: content);
								} else {
									SceneManager.Instance.AddScene<CumulativeLoginBonusScene> (delegate {
										LoadingManager.Instance.HideLoading ();
									}, sceneParam: content);
								}
							} else {
								SceneManager.Instance.AddScene<BeginnerLoginBonusScene> (delegate {
									LoadingManager.Instance.HideLoading ();
								}, sceneParam: content);
							}
							callback.onFinish (Metadata.CreateSuccess ());
							ApplicationManager.Instance.onPause += OnPause;
						} else  if (MyUserData.Instance.headIncentiveId > 0) {
							SceneManager.Instance.AddScene<ExtraIncentiveScene> (delegate {
								LoadingManager.Instance.HideLoading ();
								Remove (false);
							});
							callback.onFinish (Metadata.CreateSuccess ());
							ApplicationManager.Instance.onPause += OnPause;
						} else {
						// When the social-service login flag is set, the resume goes to the
						// GalletecFB scene instead of rebuilding the main page.
						if (GalletecFb.Instance.ISFblogin) {
							Debug.Log ("GalletecFB resume " + GalletecFb.Instance.ISFblogin);
							// This path hides loading itself, because no AddScene delegate runs
							// here.
							LoadingManager.Instance.HideLoading ();	
							callback.onFinish (Metadata.CreateSuccess ());
							ApplicationManager.Instance.onPause += OnPause;
							SceneManager.Instance.ChangeScene<GalletecFBScene> ();
							return;
						}
							SceneManager.Instance.AddScene<MyPageMainScene> (delegate {
								LoadingManager.Instance.HideLoading ();
							}, sceneParam: content);
							callback.onFinish (Metadata.CreateSuccess ());
							ApplicationManager.Instance.onPause += OnPause;
						}
					},
					(Obtero.Models.Data.Metadata metadata) => {//on failure
						SystemMessageManager.Instance.HandleError (metadata);
						// On failure the old main page was never removed, so the existing stack
						// stays as it was.
						callback.onFinish (Metadata.CreateSuccess ());
						ApplicationManager.Instance.onPause += OnPause;
					});
			});
		}
	}

	public override void Format ()
	{
		base.Format ();

		// Mirrors the check in Init, so the handler is removed only when Init would have added it;
		// the pairing holds while the tutorial status is the same at both calls.
		if (!MyUserData.Instance.IsPassedTutorial ()) {
			return;
		}

		ApplicationManager.Instance.onPause -= OnPause;
	}

	override public bool triggerGC {
		get {
			return true;
		}
	}

	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.MyPage;
	}

	public override void OnAndroidBackButton ()
	{
		SystemMessageManager.Instance.ConfirmApplicationQuit ();
	}
}
