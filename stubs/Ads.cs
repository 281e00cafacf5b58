// Stand-in for the ad services (not rebuilt): Unity Ads 1.x (UnityEngine.Advertisements) and Google Mobile Ads
// (GoogleMobileAds.Api). No ad is fetched or shown: the stand-in is ready at once, prints what it is asked to show,
// and the ad closes at once. Written from the calls in src/; not the SDKs' own code.
using System;

namespace UnityEngine.Advertisements
{
	/// <summary>The game passes none.</summary>
	public class ShowOptions { }

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return false; } }

		public static void Initialize(string appId, bool testMode) { isInitialized = true; }
		public static bool isReady(string zoneId) { return isInitialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("Advertisement.Show");
		}
	}
}

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded;

		/// <summary>The position is the game's own AdPosition (GlobalDefinitions.cs), which this project cannot name.</summary>
		public BannerView(string adUnitId, AdSize adSize, Enum position) { }
		public void LoadAd(AdRequest request) { if(AdLoaded != null) AdLoaded(this, EventArgs.Empty); }
		public void Show() { Console.WriteLine("BannerView.Show"); }
		public void Hide() { Console.WriteLine("BannerView.Hide"); }
		public void Destroy() { Console.WriteLine("BannerView.Destroy"); }
	}
}
