/*
 * Wraps rewarded video ads from Google Mobile Ads in a Unity singleton that survives scene loads,
 * and passes each outcome to a callback supplied by the caller. Init creates the singleton,
 * requests one ad and subscribes the event handlers once. ShowVideoAd stores a callback under a
 * CallbackType, shows a loading indicator and requests another ad. The event handlers rebuild the
 * shared reward info and call the callback stored for the most recent CallbackType. A callback's
 * entry is removed before it runs, so later events for that type find nothing until it is
 * registered again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GalleTec
{
	public class ADAPI : MonoBehaviour
	{
		const string GAME_OBJECT_NAME = "_GalleTecADRuntime";

		public static ADAPI _instance = null;

        /// <summary>
        /// Static reference to the plugin's rewarded-video singleton; every load, show and event
        /// subscription goes through it.
        /// </summary>
        private static GoogleMobileAds.Api.RewardBasedVideoAd rewardVideoAd = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

        /// <summary>
        /// Guards RegisterAdEvent so the four handlers are subscribed at most once; a second
        /// subscription would make each event call the callback again.
        /// </summary>
        private static bool IsAdInitialized = false;
        /// <summary>
        /// True only from ShowVideoAd until the next loaded or failed event, so the indicator is
        /// hidden only if ShowVideoAd displayed it.
        /// </summary>
        private static bool isLoading = false;

        /// <summary>
        /// The first loaded event is treated as a preload and the ad is not shown; after any loaded
        /// or failed event this stays false.
        /// </summary>
        private bool isFirstAd = true;

        /// <summary>
        /// Result of the latest ad attempt; handlers replace the whole instance, so a reference
        /// obtained earlier keeps its old values.
        /// </summary>
        public class VideoAdRewardInfo
        {
            public bool hasReward;
            public string type;
            public double count;
            public string error;

            public VideoAdRewardInfo() 
            {
                hasReward = false;
                type = string.Empty;
                count = 0.0f;
                error = string.Empty;
            }
        }

        private VideoAdRewardInfo mVideoAdRewardInfo = new VideoAdRewardInfo();
        
        /// <summary>
        /// Unity's overloaded == treats a destroyed component as null, so a destroyed instance is
        /// recreated on the next call.
        /// </summary>
        public static ADAPI Instance() 
		{
			if(_instance == null) 
			{
				GameObject go = new GameObject(GAME_OBJECT_NAME);
				_instance = go.AddComponent<ADAPI>();
				DontDestroyOnLoad(go);
				Utilities.DebugLog("GalleTec ADAPI Initialized");
			}
			return _instance;
		}

        public static void Init()
        {
			_instance = Instance();

            // Init must run before ShowVideoAd, because the event handlers are subscribed only
            // here.
            _instance.RegisterAdEvent("YOUR_REWARDED_AD_UNIT_ID");
        }

        private void RegisterAdEvent(string id)
        {
            if (IsAdInitialized == false)
            {
                AdRequest request = new AdRequest.Builder().Build();
                rewardVideoAd.LoadAd(request, id);

                rewardVideoAd.OnAdLoaded += OnVideoAdLoaded;
                rewardVideoAd.OnAdFailedToLoad += OnVideoAdFailedToLoad;
                rewardVideoAd.OnAdRewarded += OnVideoAdRewarded;
                rewardVideoAd.OnAdClosed += OnVideoAdClosed;

                IsAdInitialized = true;
            }
        }

        public static void ShowVideoAd(string id, OnCallback callBack, CallbackType type, object userData = null) 
		{
			ListenPack p = Instance().createListenPack(callBack, type, userData);

            // Only one type is current. If Ad is shown and then GachaGroupPageContent before the
            // first finishes, every later event goes to the GachaGroupPageContent callback.
            _callbackType = type;

            isLoading = true;
            Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
            AdRequest request = new AdRequest.Builder().Build();
            // The ad is shown later by OnVideoAdLoaded, not here.
            rewardVideoAd.LoadAd(request, id);
        }

        // 報酬の情報は他からも参照されるかもしれないのでAd呼び出し以外でも使えるようにする
        public static VideoAdRewardInfo GetVideoAdRewardInfo()
        {
            return Instance().mVideoAdRewardInfo;
        }

        private void OnVideoAdLoaded(object sender, EventArgs args)
        {
            // A load that reports no ad calls the callback with failure and the error "No Ad".
            if (rewardVideoAd.IsLoaded() && !isFirstAd)
            {
                rewardVideoAd.Show();
            }
            else if(rewardVideoAd.IsLoaded() == false && !isFirstAd)
            {
                Utilities.DebugLog("OnVideoAdLoaded No AD");

                // Null when nothing is registered for the type or its callback has already run.
                ListenPack p = GetListenPack(_callbackType);
                object userData = p != null ? p.userData : null;
                mVideoAdRewardInfo = new VideoAdRewardInfo();
				mVideoAdRewardInfo.error = "No Ad";
				CallAction(p, false, userData);
            }

			if(isLoading)
			{
				Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
				isLoading = false;
			}

            isFirstAd = false;
        }

		private void OnVideoAdFailedToLoad(object sender, EventArgs args)
		{
			if(isLoading)
			{
				Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
				isLoading = false;
			}
			
			Utilities.DebugLog("OnVideoAdFailedToLoad No AD");

			isFirstAd = false;
			
			ListenPack p = GetListenPack(_callbackType);
			object userData = p != null ? p.userData : null;
            mVideoAdRewardInfo = new VideoAdRewardInfo();
            mVideoAdRewardInfo.error = "No Ad";
			CallAction(p, false, userData);
		}

        /// <summary>
        /// If OnVideoAdRewarded ran first, it removed the pack, so this does nothing; only a close
        /// without a reward reports failure with "Ad Close".
        /// </summary>
        private void OnVideoAdClosed(object sender, EventArgs args)
        {
            ListenPack p = GetListenPack(_callbackType);
            if (p != null)
            {
                mVideoAdRewardInfo = new VideoAdRewardInfo();
                mVideoAdRewardInfo.error = "Ad Close";
                CallAction(p, false, p.userData);
            }
        }

        private void OnVideoAdRewarded(object sender, Reward args)
        {
            Utilities.DebugLog("Video Ad Rewarded");

            ListenPack p = GetListenPack(_callbackType);
            object userData = p != null ? p.userData : null;

            mVideoAdRewardInfo = new VideoAdRewardInfo();
            mVideoAdRewardInfo.hasReward = true;
            // Copies the reward type and amount from the plugin's Reward.
            mVideoAdRewardInfo.type = args.Type;
            mVideoAdRewardInfo.count = args.Amount;

            CallAction(p, true, userData);
        }

		/// <summary>
		/// If you haven't declared to UserData, it would be Null.
		/// </summary>
		private ListenPack createListenPack(OnCallback callback, CallbackType type) 
		{
			return createListenPack(callback, type, null);
		}

		/// <summary>
		/// Keyed by the enum's integer value. An existing entry has its fields overwritten, so each
		/// type holds one pending callback. The returned pack is in the pool only when no entry
		/// existed.
		/// </summary>
		private ListenPack createListenPack(OnCallback callback, CallbackType type, object userData) 
		{
			ListenPack p = new ListenPack();

			if(GetListenPack(type) == null) 
			{
				p.packID = (int)type;
				p.callback = callback;
				p.userData = userData;

				// The pool is created on the first registration.
				if(Instance().listenPackPool == null) 
				{
                    Instance().listenPackPool = new Dictionary<int, ListenPack>();
				}
				Instance().listenPackPool.Add(p.packID, p);
			}
			else
			{
				Utilities.DebugLog("Listen Pack already existed");

				GetListenPack(type).packID = (int)type;
				GetListenPack(type).callback = callback;
				GetListenPack(type).userData = userData;
			}
			return p;
		}

		private ListenPack GetListenPack(CallbackType type) 
		{
			int packID = (int)type;
			if(Instance().listenPackPool == null || !Instance().listenPackPool.ContainsKey(packID)) 
			{
                return null;
			}
			return Instance().listenPackPool[packID];
		}

		/// <summary>
		/// A null pack is ignored, for example a load failure when no callback was stored for the
		/// current type.
		/// </summary>
		private void CallAction(ListenPack pack, bool isSuccess, object userData) 
		{
			if(pack != null) 
			{
				pack.callAction(isSuccess, userData);
			}
		}

		private class ListenPack
		{
			public int packID;
			public OnCallback callback;
			public object userData;

			public ListenPack() {
			}

			/// <summary>
			/// Removes the entry before calling the callback, so a callback that registers the same
			/// type again keeps its new entry.
			/// </summary>
			public void callAction(bool isSuccess, object userData) 
			{
				if(Instance().listenPackPool != null) 
				{
					Instance().listenPackPool.Remove(packID);
				}
				if(callback != null) 
				{
					callback(isSuccess, userData);
				}
			}

			/// <summary>
			/// Removes the entry without calling the callback.
			/// </summary>
			public void callNoAction() 
			{
				if(Instance().listenPackPool != null) 
				{
					Instance().listenPackPool.Remove(packID);
				}
			}
		}

		/// <summary>
		/// Each value's integer is the pool key.
		/// </summary>
		public enum CallbackType 
		{
			Ad = 1,
			ExternalRewardListItem = 2,
			RecoveryPhysicalWindow = 3,
			CoinGoldShortageWindow = 4,
			MyPageMainScene = 5,
			GachaGroupPageContent = 6,
		}
		/// <summary>
		/// isSuccess is true only when called from OnVideoAdRewarded.
		/// </summary>
		public delegate void OnCallback (bool isSuccess, object userData);
        private Dictionary<int, ListenPack> listenPackPool;

        private static CallbackType _callbackType;
	}
}
