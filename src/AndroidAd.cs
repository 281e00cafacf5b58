/*
 * Shows a Google Mobile Ads smart banner at the top of the screen by overriding AdBase's virtual
 * methods. The constructor calls Initialize, which creates the banner once, subscribes to its load
 * event and sends a load request. Generate and Hide record the wanted visibility in m_bIsVisible,
 * which starts true. _OnAdLoaded applies that flag when an ad arrives, so a Hide issued before
 * loading still holds.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Security.Cryptography;

/*===================================================
| Purpose: To define specific features to the Google
|          Mobile Ads platforms (iOS, Android).
|          Inherit from AdBase class.
====================================================*/
public class AndroidAd : AdBase {     
    private const string AD_ID = "YOUR_ADMOB_AD_UNIT_ID";

    private BannerView m_adBanner;
    
    private bool m_bIsVisible = true;
    
    public AndroidAd()
    {
        Initialize();
    }
    
    public override void Initialize() {
        if (m_adBanner == null)
        {
            m_adBanner = new BannerView (AD_ID, AdSize.SmartBanner, AdPosition.Top);
            m_adBanner.AdLoaded += this._OnAdLoaded;
            
            _RequestAd (m_adBanner);
        }
    }
    
    public override void Generate() {
        if( m_adBanner != null)
        {
                m_adBanner.Show ();
                m_bIsVisible = true;
        }
    }
    
    public override void Hide() {      
            if( m_adBanner != null)
            {
                    m_adBanner.Hide ();
                    m_bIsVisible = false;
            }
    }
    
    public override void Dispose() {
            if( m_adBanner != null)
            {
                    m_adBanner.Destroy();
            }
    }
    
    /// <summary>
    /// Reports false while no banner exists, whatever the flag says.
    /// </summary>
    public override bool IsVisible() 
    {
        if (m_adBanner != null)
            return m_bIsVisible;
        return false;
    }

    /// <summary>
    /// Runs on each AdLoaded event and applies the most recent Show or Hide request to the newly
    /// loaded ad.
    /// </summary>
    void _OnAdLoaded (object sender, EventArgs args)
    {
        if (m_bIsVisible)
            m_adBanner.Show ();
        else m_adBanner.Hide ();
    }
    
    void _RequestAd(BannerView banner)
    {
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        banner.LoadAd(request);
    }
}
