using System;
using UnityEngine;


/// <summary>
/// NONE is 0, so default(CookieType) is NONE. SIZE equals the number of entries before it (6),
/// which makes it usable as a count.
/// </summary>
public enum CookieType
{
    NONE,
    CHOCO, 
    RAISIN,
    CAMO, 
    WRAPPED,
    GOLDEN,
    SIZE
}
/// <summary>
/// Size equals the number of SFX entries (8), which makes it usable as an array length.
/// </summary>
public enum SFXID
{
    SfxCamoPoof = 0,
    SfxUnwrapPoof,
    SfxClickImproper,
    SfxClickProper,
    SfxGoldenClickProper,
    SfxClickMiss,
    SfxConsumeImproper,
    SfxConsumeProper,
    Size
}


namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Only two anchors are declared, and Top is 0.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Anchors the ad centered at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Anchors the ad on centered at the bottom of the screen.
        /// </summary>
        Bottom,
    }
}

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Unknown is 0, so it is the default value.
    /// </summary>
    public enum Gender {
      /// <summary>
      /// Unknown gender. Default value of publisher settings.
      /// </summary>
      Unknown,
  
      /// <summary>
      /// A male gender value.
      /// </summary>
      Male,
  
      /// <summary>
      /// A female gender value.
      /// </summary>
      Female,
    }
}



namespace GoogleMobileAds.Common
{
    // This is the ad callback event interface. When an ad event occurs the corresponding method will be
    // called. Typically, games will pause when an ad is shown and resume when it is closed.
    // Refer to the UnityPlayerActivity class for more details.
    internal interface IAdListener
    {
        // Called when an ad request has successfully loaded.
        void FireAdLoaded();
        
        // Called when an ad request failed to load.
        void FireAdFailedToLoad(string message);
        
        // Called when the user is about to return to the application after clicking on an ad.
        void FireAdClosed();
        
        // Called when an ad opens an overlay that covers the screen.
        void FireAdOpened();
        
        // Called when an ad is about to cause the user to leave the application.
        void FireAdLeftApplication();
        
        // Called when an Ad closed
        void FireAdClosing();
    }
    
    // This is the banner client interface. When a banner ad is desired, an instance
    // of an implementation of this interface will be created by the factory. The
    // methods of this interface map back to the native SDK methods.
    // Refer to the UnityAndroid class for more details.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Refer to UnityAndroid class.
        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize, GoogleMobileAds.Api.AdPosition position);

        // Refer to UnityAndroid class.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        // Refer to UnityAndroid class.
        void ShowBannerView();

        // Refer to UnityAndroid class.
        void HideBannerView();

        // Refer to UnityAndroid class.
        void DestroyBannerView();
    }
    
    // This is the interstitial client interface. When an interstitial ad is desired, an instance
    // of an implementation of this interface will be created by the factory. The methods of this
    // interface map back to the native SDK methods.
    // Refer to the UnityAndroid class for more details.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Refer to UnityAndroid class.
        void CreateInterstitialAd(string adUnitId);

        // Refer to UnityAndroid class.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        // Refer to UnityAndroid class.
        bool IsLoaded();

        // Refer to UnityAndroid class.
        void ShowInterstitial();

        // Refer to UnityAndroid class.
        void DestroyInterstitial();
    }
}

namespace GooglePlayGames.BasicApi {
    
	/// <summary>
	/// Buffer encrypter.
	/// </summary>
	/// 
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}

namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// Receives the invitation and whether it should be accepted without asking.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Callbacks for loading, conflict resolution and saving of a numbered state slot.
    /// </summary>
    public interface OnStateLoadedListener
    {
        // called to notify that the load attempt resolved the given result.
        void OnStateLoaded(bool success, int slot, byte[] data);
        /// <summary>
        /// Returns the data to keep when the local and server copies of a slot differ.
        /// </summary>
        byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);

        // called when a state was saved
        void OnStateSaved(bool success, int slot);
    }
}
