/*
 * Runs application start-up as one coroutine behind the loading screen. It reads the master data
 * text from streaming assets and hands it to ApplicationLogic to prepare, then refreshes the asset
 * bundle cache and runs the backend bootstrap. It reloads client data when the cached copy proved
 * inconsistent, and reads the advertising ID into MyUserData. Each asynchronous step reports back
 * through a callback that clears a local flag, and the coroutine polls that flag once per frame.
 * One of the caller's callbacks runs at the end, unless the run failed and no failure callback was
 * given.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Beltelio;
using Beltelio.Assets;
using Beltelio.Logic;
using Beltelio.Logic.Backend;
using Beltelio.Util;

using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class BootStrapper : MonoBehaviour
{
	public delegate void OnSuccessBootStrap();
	public delegate void OnFailureBootStrap(Metadata metadata);

	/// <summary>
	/// アプリケーション起動
	/// </summary>
	public Coroutine BootStrap(OnSuccessBootStrap onSuccess, OnFailureBootStrap onFailure = null)
	{
		// The returned Coroutine lets a caller yield on the whole start-up; it ends only after the
		// result callback has run and the loading screen has been hidden.
		return StartCoroutine(this.CoBootStrap(onSuccess, onFailure));
	}


	//================
	// Coroutine
	//================

	private IEnumerator CoBootStrap(OnSuccessBootStrap onSuccess, OnFailureBootStrap onFailure)
	{
		LoadingManager.Instance.DisplayLoading();

		MasterDataManager.ClearMaintenanceData();
		
		yield return 0;

		Debug.Log("loading master_data_json"); 
		WWW masterData = TextFileUtil.ReadFromStreamingAssets("master_data_json.txt");
		yield return masterData;
		
		Debug.Log("PrepareBootstrap");
		
		// PrepareBootstrap reports master data and client data separately; only master data is
		// awaited before the cache work, while client data is awaited together with the bootstrap
		// below.
		bool isLoadingMasterData = true;
		bool isLoadingClientData = true;
		ApplicationLogic.ClientDataCacheStatus clientDataCacheStatus = ApplicationLogic.ClientDataCacheStatus.NotUse;
		
		ApplicationLogic.Instance.PrepareBootstrap(
			masterData.text,
			() => { isLoadingMasterData = false; },
			(ApplicationLogic.ClientDataCacheStatus status) => {
				isLoadingClientData = false;
				clientDataCacheStatus = status;
			});

		while (isLoadingMasterData) { yield return 0; }

		AssetBundleDownloader.EvictExpiredCacheEntries();
		AssetBundleDownloader.SetupLifetimeServices();
		
		yield return 0;
		
		Debug.Log("Bootstrap");
		
		// bootstrap
		bool isRunningBootstrap = true;

		Metadata errorMetadata = null;

		ApplicationLogic
			.Instance
			.Bootstrap(
				() => { isRunningBootstrap = false; },
				(Metadata metadata) => {
					isRunningBootstrap = false;
					errorMetadata = metadata;
				},
				BackendOption.CanCancelRetrying);

		// Both must finish here, because the cache status checked next is only known once the
		// client data callback has run.
		while (isRunningBootstrap || isLoadingClientData) { yield return 0; }

		// クライアントデータのキャッシュを使ってみたものの、不整合が見つかった場合
		if (errorMetadata == null && clientDataCacheStatus == ApplicationLogic.ClientDataCacheStatus.FailedToUse)
		{
			Debug.LogError("failed to load client data from cache");

			isLoadingClientData = true;
			RootService
				.New()
				.ClientDataJson(
					ApplicationLogic.Instance.requiredClientDataVersion,
					onSuccess: () => { isLoadingClientData = false; },
					onFailure: (Metadata metadata) => {
						isLoadingClientData = false;
						errorMetadata = metadata;
					}
				);

			while (isLoadingClientData) { yield return 0; }
		}

		// This step runs even after an error, so the advertising fields are filled before either
		// result callback fires.
		bool isGettingAdvertisingId	= true;
		AdvertisingIdPlugin.GetAdvertisingIdInfo((string id, bool enabled) => {
			MyUserData.Instance.advertisingId			= id;
			MyUserData.Instance.advertisingTrackingEnabled	= enabled;
			isGettingAdvertisingId							= false;
		});
		while(isGettingAdvertisingId){ yield return 0; }

		if (errorMetadata == null)
		{
			onSuccess();
		}
		else
		{
			if (onFailure != null)
			{
				onFailure(errorMetadata);
			}
		}

		LoadingManager.Instance.HideLoading();
	}
}
