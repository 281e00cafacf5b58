/*
 * Wraps the Unity Ads API in a scene-wide singleton. Initialize starts the SDK where the platform
 * supports it, and GenerateAd shows an ad on every fifth call that passes its readiness checks.
 * Awake publishes the instance and OnDestroy clears it, so Instance is null before Awake and after
 * destruction.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
	#region constants
	const string APP_ID = "YOUR_UNITY_ADS_GAME_ID";		// App ID from Unity Ads
    const bool TEST_MODE = false;               // Test mode determines real ads or not
	#endregion
    

    #region Member Variables
    AdBase m_ad = null;
    
    // Counter for per X displays
    int m_adCounter = 0;

    #endregion


    #region getters

    // Instance
    static AdManager s_instance = null;
    public static AdManager Instance { get { return s_instance; } }
    #endregion

    #region Monobehvaiours

    void Awake()
    {
        s_instance = this;
    }

    void Update()
    {
        _Update();
    }

    void OnDestroy()
    {
        s_instance = null;
    }
    #endregion
    public void Initialize()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(APP_ID, TEST_MODE);
        }
        
        else
        {
            Debug.Log("Ads are not supported by this platform.");
        }
        
        m_adCounter = 1;


    }

    void _Update()
    {
    }

	public void GenerateAd()
	{
		if (!Advertisement.isInitialized) 
		{
			Debug.Log("Ad is not initialized.");
			return;
		}
		
		if (!Advertisement.isReady(null))
		{
			Debug.Log("Ad is not yet ready.");
			return;
		}

		if (Advertisement.isShowing) 
		{
			Debug.Log ("Ad is currently visible");
			return;
		}

		// Calls rejected by the checks above are not counted. Initialize sets the counter to 1,
		// four calls raise it to 5, and the fifth shows the ad and resets it to 1.
		if(m_adCounter >= 5)
		{
			Advertisement.Show(null, null);
			m_adCounter = 1;
		}
		else m_adCounter++;
	}


    public void HideAd()
    {
        
    }

    public bool IsAdVisible()
    {
        return Advertisement.isShowing;
    }
}
