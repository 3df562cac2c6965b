// Stand-in for the Google Mobile Ads SDK (an ad service that can't be had here): no ad is ever filled, so a load reports failure and nothing is shown.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center,
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	/// <summary>
	/// The rewarded video: a load is answered on a later frame with OnAdFailedToLoad (no fill).
	/// </summary>
	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AndroidDevice.Phone.Later(() =>
			{
				var handler = OnAdFailedToLoad;
				if (handler != null)
				{
					handler(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				}
			});
		}

		public bool IsLoaded()
		{
			return false;
		}

		/// <summary>Nothing is loaded, so nothing is shown.</summary>
		public void Show()
		{
		}
	}
}
