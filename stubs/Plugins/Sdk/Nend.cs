// Stand-in for the nend ad SDK (an ad service that can't be had here): a video loads blank, shows nothing and reports closed without a reward.
using System;

namespace NendUnityPlugin.AD.Native
{
	public interface INativeAd
	{
	}
}

namespace NendUnityPlugin.AD.Video
{
	public class NendAdVideo : IDisposable
	{
		public event Action<NendAdVideo> AdLoaded;
		public event Action<NendAdVideo, int> AdFailedToLoad;
		public event Action<NendAdVideo> AdFailedToPlay;
		public event Action<NendAdVideo> AdStarted;
		public event Action<NendAdVideo> AdStopped;
		public event Action<NendAdVideo> AdClosed;

		bool loaded;
		bool disposed;

		protected NendAdVideo()
		{
		}

		public void Load()
		{
			AndroidDevice.Phone.Later(() =>
			{
				if (disposed)
				{
					return;
				}
				loaded = true;
				Raise(AdLoaded);
			});
		}

		/// <summary>The blank video is stopped and closed at once.</summary>
		public void Show()
		{
			if (!loaded || disposed)
			{
				Raise(AdFailedToPlay);
				return;
			}
			loaded = false;
			AndroidDevice.Phone.Later(() =>
			{
				if (disposed)
				{
					return;
				}
				Raise(AdStopped);
				Raise(AdClosed);
			});
		}

		public void Dispose()
		{
			disposed = true;
		}

		void Raise(Action<NendAdVideo> handler)
		{
			if (handler != null)
			{
				handler(this);
			}
		}
	}

	public class NendAdRewardedItem
	{
	}

	public class NendAdRewardedVideo : NendAdVideo
	{
		public event Action<NendAdVideo, NendAdRewardedItem> Rewarded;

		NendAdRewardedVideo()
		{
		}

		public static NendAdRewardedVideo NewVideoAd(string spotId, string apiKey)
		{
			return new NendAdRewardedVideo();
		}
	}
}
