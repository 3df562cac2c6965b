/*
 * Loads an event's main page by checking that the event and its asset-bundle-view explanation
 * exist, fetching event details from the service, placing the asset bundle view on top and then
 * running the opening sequence. That sequence is a coroutine that chains a before-story cut-in,
 * the talk scene, the gift window and an after-story cut-in. It waits on the _isPlayingCutIn flag,
 * which ShowCutinAnimation sets and OnCutinAnimationFinish clears. Whether a story or cut-in
 * counts as read comes from MyUserData's event read data. Listeners learn the sequence has ended
 * through onPostPlayStory.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Obtero;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;

public class EventMainScene : EventSceneBase
{
	public delegate void PostPlayStory();
	/// <summary>
	/// Called when the opening sequence ends: right away if the story was already read, after the
	/// gift when there is no story, or once the after-story cut-in finishes or turns out to have no
	/// asset bundle.
	/// </summary>
	public PostPlayStory onPostPlayStory;

	/// <summary>
	/// Set true when an unread story or any cut-in is shown, and set false only when the story was
	/// already read; with no story and no cut-in it keeps its previous value.
	/// </summary>
	[NonSerialized] public bool hasStoryOrCutin = false;

	/// <summary>
	/// Stays null until the overlay scene has finished adding, so until then back presses fall
	/// through to the base behaviour.
	/// </summary>
	private System.Action _onBack = null;

	public override void InitAsync(Action onComplete)
	{
		Beltelio.Singleton<SceneManager>.Instance.AddReloadableScene<EventMainScene>();

		EventLargeData eventMaster = GetEventData();
		List<EventExplanationLargeData> explanations = GetEventExplanations();
		EventExplanationLargeData explanationMaster = 
			explanations.Find((EventExplanationLargeData e) => e.GetExplanationType() == EventExplanationLargeData.ExplanationType.AssetBundleView);

		// Both the event master and an explanation of the AssetBundleView type are required; if
		// either is missing, base init still runs so loading can end, then loading is cancelled
		// and an error dialog is shown.
		if (eventMaster == null || explanationMaster == null)
		{
			base.InitAsync(onComplete);

			Beltelio.Singleton<SceneManager>.Instance.CancelLoading(() => {
				OpenNonEventDataErrorDialog(() => {
					// After the dialog closes, the scene switches to My Page only when the global
					// navi isn't shown.
					if (!CommonScene.IsDisplayNavi())
					{
						Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>(null);	
					}
				});
			});

			return;
		}

		EventServiceGenerated.New().Detail(
			_eventId,
			(StoryData openingStory, List<UserGiftDetailData> userGifts) => {
				// The overlay scene gets the event id, and its completion callback is what arms
				// the back handler.
				Beltelio.Singleton<SceneManager>.Instance.AddScene<EventAssetBundleViewScene>(
					() =>
					{
						OnAddSceneComplete<EventAssetBundleViewScene>();
					}, _eventId);
				StartCoroutine(CoShowOpeningStory(openingStory, userGifts));


				// Base init runs after the coroutine has started, so the scene finishes loading
				// while the cut-in or story is still playing.
				base.InitAsync(onComplete);
			}, (Metadata metadata) => {
				// Base init runs on failure too, so the scene never stays half-initialized.
				base.InitAsync(onComplete);

				// A DialogAlert error shows the server message over a cancelled load and then
				// falls back to My Page unless the navi is shown; any other action type goes to
				// the shared error handler.
				if (metadata.error.actionType == ErrorData.ActionType.DialogAlert)
				{
					Beltelio.Singleton<SceneManager>.Instance.CancelLoading(() => {
						Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
							Localization.instance.Get("error_title"),
							metadata.message, SystemMessageManager.DialogButtonType.Ok,
							() => {
								if (!CommonScene.IsDisplayNavi())
								{
									Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>(null);	
								}
							});
					});
				}
				else
				{
					Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
				}
			}
		);
	}

	public override void Format()
	{
		// Drops any subscriber before the base reset, so a listener from an earlier use of this
		// scene isn't called again.
		onPostPlayStory = null;

		base.Format();
	}
	private IEnumerator CoShowOpeningStory(StoryData openingStory, List<UserGiftDetailData> userGifts){
		if(openingStory != null){
			// Unread story path: before-story cut-in, story, gift, then after-story cut-in.
			// Already read: no cut-in and no gift, only onPostPlayStory.
			if (!MyUserData.Instance.eventReadData.StoryHasRead(_eventId, openingStory.id))
			{
				hasStoryOrCutin = true;

				//if断って入るめんどいからここでカットインんいれる
				ShowCutinAnimation(true);

				while(_isPlayingCutIn)yield return null;

				//読み終わったらギフトアイテム見せる
				TalkScene.Open(openingStory,
					() => {
						// The first TalkScene callback shows the gift; the last one marks the
						// story read and starts the after-story cut-in, which then fires
						// onPostPlayStory itself.
						ShowGiftItem(userGifts);
					},TalkBase.CompleteType.Tap,   
					() => {
						MyUserData.Instance.eventReadData.StoryRead(_eventId, openingStory.id);

						ShowCutinAnimation(false);
					}
				);
			}
			else
			{
				// The gift window isn't opened in this branch.
				hasStoryOrCutin = false;

				if (onPostPlayStory != null)
				{
					onPostPlayStory();
				}
			}
		}else{
			// With no opening story, the before-story cut-in plays only if the event's cut-in
			// hasn't been read yet. Being a before-story cut-in, it never fires onPostPlayStory,
			// so the call below is the only one on this path.
			if(!MyUserData.Instance.eventReadData.CutInHasRead(_eventId)){
				ShowCutinAnimation(true);
			}
			while(_isPlayingCutIn)yield return null;
			Debug.Log("Gift");
			ShowGiftItem(userGifts);

			if (onPostPlayStory != null)
			{
				onPostPlayStory();
			}
		}
	}

	private void ShowGiftItem(List<UserGiftDetailData> userGifts){
		// A null or empty list shows nothing; otherwise only the first gift is passed to the
		// window.
		if(userGifts != null && userGifts.Count > 0){
			Beltelio.Singleton<SceneManager>.Instance.AddScene<EventGiftItemWindow>(null,new EventGiftItemWindow.WindowParams(userGifts[0]));
		}
	}

	// Back from this scene then closes the view that was added over it.
	private void OnAddSceneComplete<T>() where T : SceneRootBase
	{
		_onBack = () => Beltelio.Singleton<SceneManager>.Instance.RemoveScene<T>();
	}

	public override void OnGlobalNaviBack()
	{
		// Once the overlay exists, back removes that overlay scene instead of leaving this one.
		if (_onBack != null)
		{
			_onBack.Invoke();
		}
		else
		{
			base.OnGlobalNaviBack();
		}
	}

	/// <summary>
	/// Polled by CoShowOpeningStory each frame; true from the moment a cut-in scene is added until
	/// its finish callback runs.
	/// </summary>
	bool _isPlayingCutIn = false;
	/// <summary>
	/// beforeStory selects which cut-in asset bundle to look up and whether finishing should fire
	/// onPostPlayStory; only the after-story cut-in does.
	/// </summary>
	private void ShowCutinAnimation(bool beforeStory){
		EventAssetBundleBookData.AssetBundleType assetBundleType = 
			beforeStory ? EventAssetBundleBookData.AssetBundleType.EventPageCutInBeforeStory: EventAssetBundleBookData.AssetBundleType.EventPageCutInAfterStory;

		EventAssetBundleBookData eventAssetBundleBookData = MasterDataManager.GetEventAssetBundleBook(_eventId,assetBundleType);

		if(eventAssetBundleBookData != null){
			string assetbundleName = eventAssetBundleBookData.assetbundleName;

			EventCutInAnimationScene.EventCutInAnimParam param = new EventCutInAnimationScene.EventCutInAnimParam();
			hasStoryOrCutin = true;
			param.assetbundleName = assetbundleName;
			param.onPlayFinish = () => {
				// Marks the event's cut-in read for either kind, so a finished after-story cut-in
				// also stops the no-story path's before-story cut-in from playing later.
				MyUserData.Instance.eventReadData.CutInRead(_eventId);

				OnCutinAnimationFinish();

				if (!beforeStory)
				{
					if (onPostPlayStory != null)
					{
						onPostPlayStory();
					}
				}
			};

			// Set before AddScene returns, so the coroutine's wait loop sees it on the same frame
			// the cut-in starts.
			_isPlayingCutIn = true;
			Beltelio.Singleton<SceneManager>.Instance.AddScene<EventCutInAnimationScene>(null,param);
		}else{
			// No asset bundle for this cut-in type: the flag is cleared so the wait loop exits at
			// once, and an after-story request still fires onPostPlayStory so listeners aren't
			// left waiting.
			_isPlayingCutIn = false;

			if (!beforeStory)
			{
				if (onPostPlayStory != null)
				{
					onPostPlayStory();
				}
			}
		}
	}


	private void OnCutinAnimationFinish(){
		_isPlayingCutIn = false;
		// Clearing the flag lets the waiting coroutine move on to the story or gift on its next
		// frame.
		Beltelio.Singleton<SceneManager>.Instance.RemoveScene<EventCutInAnimationScene>(false);

	}
}
