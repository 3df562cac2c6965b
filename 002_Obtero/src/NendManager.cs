/*
 * Singleton that plays rewarded video ads through the ad plugin. Init must run first to create the
 * ad object. Show stores the caller's callbacks and starts a load, and the load handler shows the
 * ad at once. A reward calls onFinished, a load or play failure calls onFailed, and closing after
 * a stop calls onAborted.
 */
using System;

using UnityEngine;

using Beltelio;

public class NendManager : Singleton<NendManager>
{
	private string spotId = "000000";
	private string apiKey = "000000000000000000000000000000000";
	
	private NendUnityPlugin.AD.Video.NendAdRewardedVideo _adVideo;
	
	private Action _onFinished;
	private Action<bool> _onFailed;
	private Action _onAborted;
	private bool _isStopped;
	
	public override void Init ()
	{
		base.Init();
		
		CreateNendInstance();
	}
	
	private void CreateNendInstance ()
	{
		if (_adVideo != null) {
			_adVideo.Dispose ();
		}
		_adVideo = NendUnityPlugin.AD.Video.NendAdRewardedVideo.NewVideoAd (spotId, apiKey);
		_adVideo.AdLoaded += OnLoaded;
		_adVideo.AdStarted += OnStarted;
		_adVideo.AdStopped += OnStopped;
		_adVideo.AdClosed += OnClosed;
		_adVideo.Rewarded += OnRewarded;
		_adVideo.AdFailedToLoad += OnFailedToLoad;
		_adVideo.AdFailedToPlay += OnFailedToPlay;
	}
	
	public void Show(Action onFinished, Action<bool> onFailed, Action onAborted)
	{
		_onFinished = onFinished;
		_onFailed = onFailed;
		_onAborted = onAborted;
		_isStopped = false;

		Debug.Log ("NendManager.Show");
		// _adVideo is created only by Init, so Show before Init throws NullReferenceException.
		_adVideo.Load ();
	}

	private void OnLoaded (NendUnityPlugin.AD.Video.NendAdVideo instance)
	{
		Debug.Log ("NendManager.OnLoaded");
		_adVideo.Show ();
	}

	private void OnStarted (NendUnityPlugin.AD.Video.NendAdVideo instance)
	{
		_isStopped = false;
	}

	private void OnFailedToLoad (NendUnityPlugin.AD.Video.NendAdVideo instance, int errorCode)
	{
		Debug.Log ("NendManager.OnFailedToLoad");
		ReportError("nendSDKで動画のロードに失敗しました。");
		if(_onFailed != null)
		{
			// false marks a load failure, while true in OnFailedToPlay marks a play failure.
			_onFailed(false);
		}
		// All callbacks are cleared after any outcome, so later events of the same Show find
		// nothing to call and at most one callback runs per Show.
		_onFinished = null;
		_onFailed = null;
		_onAborted = null;
	}

	private void OnFailedToPlay (NendUnityPlugin.AD.Video.NendAdVideo instance)
	{
		Debug.Log ("NendManager.OnFailedToPlay");
		ReportError("nendSDKで動画の再生に失敗しました。");
		if(_onFailed != null)
		{
			_onFailed(true);
		}
		_onFinished = null;
		_onFailed = null;
		_onAborted = null;
	}

	private void OnStopped (NendUnityPlugin.AD.Video.NendAdVideo instance)
	{
		Debug.Log ("NendManager.OnStopped");
		_isStopped = true;
	}

	private void OnClosed (NendUnityPlugin.AD.Video.NendAdVideo instance)
	{
		Debug.Log ("NendManager.OnClosed");
		// Only a close that follows a stop counts as an abort. OnStarted resets the flag, and a
		// close without a stop leaves the callbacks in place for OnRewarded.
		if(_isStopped)
		{
			if(_onAborted != null)
			{
				_onAborted();
			}
			_onFinished = null;
			_onFailed = null;
			_onAborted = null;
		}
	}

	private void OnRewarded (NendUnityPlugin.AD.Video.NendAdVideo instance, NendUnityPlugin.AD.Video.NendAdRewardedItem item)
	{
		Debug.Log ("NendManager.OnRewarded");
		if(_onFinished != null)
		{
			_onFinished();
		}
		_onFinished = null;
		_onFailed = null;
		_onAborted = null;
	}
	
	private void ReportError(string detail)
	{
		// The user id stays null when no main player is loaded, and the report's callbacks ignore
		// the outcome.
		long? userId = null;
		if(Obtero.Models.Data.MyUserData.Instance.mainPlayer != null)
		{
			userId = Obtero.Models.Data.MyUserData.Instance.mainPlayer.userId;
		}
		
		Obtero.Service.ErrorServiceGenerated.New ().Report (
			"NendManager",
			null,
			detail,
			null,
			null,
			userId,
			() => {},
			metadata => {}
		);
	}
}
