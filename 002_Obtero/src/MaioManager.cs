/*
 * Singleton exposing an ad-video surface: start, finish and failure events, a show call and
 * availability checks. As written, canShow and CanViewAdVideo always return false, and the show,
 * start and callback methods take no action.
 */
using System;
using System.Collections;

using UnityEngine;

using Beltelio;

public class MaioManager : Singleton<MaioManager>
{
	// public
	public const string DEFAULT_ZONE_ID = "000000000000000000000000000000000";

	public delegate void HandleOnStartAd();
	public delegate void HandleOnFinishedAd();
	public delegate void HandleOnFailed();

	public event HandleOnStartAd handleOnStartAd;
	public event HandleOnFinishedAd handleOnFinishedAd;
	public event HandleOnFailed handleOnFailed;

	public bool canShow
	{
		get
		{
			return false;
		}
	}

	public override void Init()
	{
		base.Init();
	}

	public void ShowAdVideo(Action onFinished = null, Action<bool> onFailed = null, string zoneId = DEFAULT_ZONE_ID)
	{
	}

	public void StartMaio()
	{
	}

	public bool CanViewAdVideo(DateTime adVideoAvailableAt, string zoneId = "")
	{
		return false;
	}


	#region delegate of maio
	void OnInitialized()
	{
	}

	void OnStartAd(string zoneId)
	{
	}

	void OnFinishedAd(string zoneId, int playtime, bool skipped, string rewardParam)
	{
	}
	/// <summary>
	/// Yields once, so as a Unity coroutine it ends one frame after it starts.
	/// </summary>
	IEnumerator CoOnFinishedAd(string zoneId, int playtime, bool skipped, string rewardParam)
	{
	    yield return null;
	}

	void OnSyncTimeSuccess()
	{
	}

	IEnumerator CoOnSyncTimeSuccess()
	{
	    yield return null;
	}

	void OnPause(bool isPause)
	{

	}
	#endregion
}
