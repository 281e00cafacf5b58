using UnityEngine;

/// <summary>
/// Boot object for the game: Start only arms INIT, and Update then creates every manager, waits
/// until each required one exists, and opens the splash scene.
/// </summary>
public class Main : MonoBehaviour 
{
	#region Constants

	/// <summary>
	/// Passed straight to Application.targetFrameRate in _Initialize.
	/// </summary>
	private const int TARGET_FRAME_RATE = 61;

	private const string DEBUG_MANAGER_NAME		= "DebugManager";
	private const string AD_MANAGER_NAME 		= "AdManager";
	private const string SFX_MANAGER_NAME 		= "SfxManager";
	private const string SOUND_BASE_NAME	  	= "SoundBase";
	private const string DATA_MANAGER_NAME 		= "DataManager"; 
	private const string UI_MANAGER_NAME 		= "UIManager";
	private const string FACEBOOK_MANAGER_NAME	= "FacebookManager";

	private const float FRAME_CHECK_INTERVAL	= 1f;
	#endregion

	#region States
	/// <summary>
	/// Moves forward only: NONE, then INIT on Start, WAIT_INIT after the managers are created, and
	/// RUNNING once the splash scene is set.
	/// </summary>
	private enum State
	{
		NONE,
		INIT,
		WAIT_INIT,
		RUNNING,
	}
	
	private State m_state;
	
	#endregion

	#region Preload & Unload
	/// <summary>
	/// Short-lived instances made only so their assets load early; _Preload destroys them again.
	/// </summary>
	private GameObject chocolate;
	private GameObject raisin;
	private GameObject camo;
	private GameObject wrapped;
	private GameObject golden;

	private bool hasPreloaded; 
	private bool isDone = false;
	#endregion

	#region Manager
	// Singleton:
	private static Main s_instance = null;
	public static Main Instance
	{
		get
		{
			return s_instance;
		}
	}

	// Debug Manager:
	private DebugManager m_debugManager;		// Cached main debug manager
	private GameObject m_debugManagerObj;		// Cached debug manager prefab

	// Ad Manager:
	private GameObject m_adManagerObj;
	private AdManager m_adManager;

	// Sfx Manager:
	private SFXManager m_sfxManager;
	private GameObject m_sfxManagerObj;

	/// <summary>
	/// BGM manager
	/// </summary>
	private GameSoundManager m_soundManager;

	/// <summary>
	/// Sfx manager
	/// </summary>
	private SoundBase m_soundBase;
	private GameObject m_soundBaseObj;

	// Scene Manager:
	private SceneManager m_sceneManager;
	
	// Input Handler:
	private InputHandler m_inputHandler;
	
	// Data Manager:
	private GameObject m_dataManagerObj;
	private DataManager m_dataManager;

	// UI Manager:
	private GameObject m_uiManagerObj;
	private UIManager m_uiManager;
	
	// FBManager
	private GameObject m_facebookManagerObj;
	private FacebookManager m_facebookManager;
	#endregion
	
	#region Stats
	private int m_frameCount;
	private float m_timeCount;
	private float m_aveFPS;
	#endregion
		

	
	private void Start()
	{
		m_state = State.INIT;
	}
	
	private void Update()
	{
		// Escape pauses or resumes the game, but only while a GameManager instance exists.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GameManager.Instance != null)
			{
				if(GameManager.Instance.IsPaused())
				{
					GameManager.Instance.OnResumeUsingExit();
				}
				else
				{
					GameManager.Instance.OnPauseButtonValueChange();
				}
			}
		}
		// With no GameManager, any visible ad is hidden, and this check runs every frame.
		if(GameManager.Instance == null)
		{
			if(m_adManager != null)
			{
				if(m_adManager.IsAdVisible())
				{
					m_adManager.HideAd();
				}
			}
		}

		// Runs before the state switch on every frame until isDone is set.
		_Preload();
	
		float deltaTime = Time.deltaTime;
		
		switch(m_state)
		{
		case State.INIT:
			_Initialize();
			break;
			
		case State.WAIT_INIT:
			_WaitInitialize();
			break;
			
		case State.RUNNING:
			_Update(deltaTime);
			break;
		}
		
		_CheckFPS(deltaTime);
	}

	private void _Preload()
	{
		
		// Once isDone is true this method is never run again, so the warm-up happens once per Main
		// instance.
		if(isDone) return;
		
		// Waits until a quarter second of game time has passed, then spawns the objects, fires
		// one-shot sounds for SFXIDs 0 to 7 and warms up all shaders in one frame.
		if(!this.hasPreloaded && Time.time > 0.25f)
		{
			this.chocolate = Instantiate(Resources.Load("Graphics/Game/Object/Chocolate")) as GameObject;
			this.raisin = Instantiate(Resources.Load("Graphics/Game/Object/Raisin")) as GameObject;
			this.camo = Instantiate(Resources.Load("Graphics/Game/Object/Camo")) as GameObject;
			this.wrapped = Instantiate(Resources.Load("Graphics/Game/Object/Wrapped")) as GameObject;
			this.golden = Instantiate(Resources.Load("Graphics/Game/Object/Golden")) as GameObject;

			// Uses the SfxManager property, which _Initialize fills; without an SFX manager the
			// effects are skipped.
			for(int i = 0; SfxManager != null && i < (int)SFXID.Size; i++)
			{
				SfxManager.PlaySFXOneShot((SFXID)i, new Vector3(0f, 0f, 3f), Space.World);
			}

			Shader.WarmupAllShaders();

			this.hasPreloaded = true;
		}

		// The instances exist from after 0.25 s until after 0.5 s, which gives them at least one
		// rendered frame.
		if(Time.time > 0.5f && hasPreloaded)
		{
			Destroy(this.chocolate);
			Destroy(this.raisin);
			Destroy(this.camo);
			Destroy(this.wrapped);
			Destroy(this.golden);
			this.isDone = true;
		}
	}
	
	// This function is called when the script instance is being loaded.
	private void Awake()
	{
		// The last Main to wake wins the singleton; OnDestroy clears it to null, even if another
		// instance took over.
		s_instance = this;
	}
	
	// This function is called when the behaviour is destroyed.
	private void OnDestroy()
	{
		s_instance = null;
	}
	
	private void _Initialize()
	{
		// Put main initialization code here:
		Application.targetFrameRate = TARGET_FRAME_RATE;
		// Turning off all four autorotate flags and forcing Portrait keeps the game in portrait.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;
		
		// Try creating managers here:
		_CreateDataManager();
		_CreateDebugManager();
		_CreateSoundManager();
		_CreateSfxManager();
		_CreateAdManager();
		_CreateSceneManager();
		_CreateInputHandler();
		_CreateUIManager();
		_CreateFacebookManager();
		
		// Change state to loading:
		m_state = State.WAIT_INIT;
	}
	
	/// <summary>
	/// Called every frame until everything is ready; each failed check logs and returns, so a
	/// missing manager stays in WAIT_INIT and logs every frame.
	/// </summary>
	private void _WaitInitialize()
	{
		// Data Manager must exist and be initialized
		if(m_dataManager == null)
		{
			Debug.Log ("Data Error");
			return;
		}
		
		// Debug Manager only mandatory if used (can be configured in prefab):
		if(m_debugManagerObj != null && m_debugManager == null)
		{
			Debug.Log ("Debug Error");
			return;
		}

		// Sound Base must exist and be initialized:	
		if(m_soundBase == null)
		{
			Debug.Log ("Sound Base Error");
			return;
		}
		
		if(m_soundManager == null)
		{
			Debug.Log ("Sound Error");
			return;
		}
		
		// Sound Manager must exist and be initialized:
		if(!m_soundManager.IsInitialized)
		{
			Debug.Log ("Sound Manager is initializing");
			return;
		}
		
		// Ad Manager only mandatory if used (can be configured in prefab):
		if(m_adManagerObj != null && m_adManager == null)
		{
			Debug.Log ("Ad Error");
			return;
		}
		
		// Sfx Manager only mandatory if used (can be configured in prefab):
		if(m_sfxManagerObj != null && m_sfxManager == null)
		{
			Debug.Log ("Sfx Error");
			return;
		}
		
		// Scene Manager must exist and be initialized:
		if(m_sceneManager == null)
		{
			Debug.Log ("Scene Error");
			return;
		}
		
		// Input Handler must exist and be initialized:
		if(m_inputHandler == null)
		{
			Debug.Log ("Input Error");
			return;
		}
				
		// ui Manager must exists and be initialized, too:	
		if(m_uiManager == null)
		{
			Debug.Log ("UI Error");
			return;
		}	
		
		if(m_facebookManager == null) 
		{
			Debug.Log ("Facebook Error");
			return;
		}

		// The splash scene is set only once; after this the state is RUNNING and this method never
		// runs again.
		m_sceneManager.SetCurrentSceneChild(new SplashScene());
		m_state = State.RUNNING;
	}
	
	private void _Update(float deltaTime)
	{
		// Process scene-based logic:
		_UpdateSceneManager(deltaTime);
	}
	
	//======================================================================
	// Manager Creation / Destruction
	//======================================================================
	private void _CreateDebugManager()
	{
		if(ResourceLib.CreateManager<DebugManager>(ref m_debugManagerObj, DEBUG_MANAGER_NAME))
		{
			m_debugManager = m_debugManagerObj.GetComponent<DebugManager>();
		}
	}

	private void _CreateAdManager()
	{
		if(ResourceLib.CreateManager<AdManager>(ref m_adManagerObj, AD_MANAGER_NAME))
		{
			m_adManager = m_adManagerObj.GetComponent<AdManager>();
			m_adManager.Initialize();
		}
	}
	
	// Sfx Manager:
	private void _CreateSfxManager()
	{
		if(ResourceLib.CreateManager<SFXManager>(ref m_sfxManagerObj, SFX_MANAGER_NAME))
		{
			m_sfxManager = m_sfxManagerObj.GetComponent<SFXManager>();
			m_sfxManager.Reset();
		}
	}

	// Sound Manager:
	private void _CreateSoundManager()
	{
		if(ResourceLib.CreateManager<SoundBase>(ref m_soundBaseObj, SOUND_BASE_NAME))
		{
			m_soundBase = m_soundBaseObj.GetComponent<SoundBase>();
		}
		
		// GameSoundManager is a plain object created here, and WAIT_INIT polls its IsInitialized
		// flag.
		if(m_soundManager == null)
		{
			m_soundManager = new GameSoundManager();
			m_soundManager.Initialize();
		}
		
	}
	
	// Scene Manager:
	private void _CreateSceneManager()
	{
		SceneManager.CreateInstance();
		m_sceneManager = SceneManager.Instance;			
	}
	
	// Scene Manager Update:
	private void _UpdateSceneManager(float deltaTime)
	{
		if(m_sceneManager != null)
		{
			m_sceneManager.Update(deltaTime);
		}
	}
	
	// Input Handler:
	private void _CreateInputHandler()
	{
		// The input handler is added to this same GameObject, so it lives as long as Main.
		m_inputHandler = gameObject.AddComponent<InputHandler>();
	}

	// Data Manager:
	private void _CreateDataManager()
	{
		if(ResourceLib.CreateManager<DataManager>(ref m_dataManagerObj, DATA_MANAGER_NAME))
		{
			m_dataManager = m_dataManagerObj.GetComponent<DataManager>();
			m_dataManager.Initialize();
			m_dataManager.Load();
		}
	}
	// UI Manager:
	private void _CreateUIManager()
	{
		if(ResourceLib.CreateManager<UIManager>(ref m_uiManagerObj, UI_MANAGER_NAME))
		{
			m_uiManager = m_uiManagerObj.GetComponent<UIManager>();
			m_uiManager.Initialize();
		}
	}
	
	// Facebook Manager:
	private void _CreateFacebookManager()
	{
		if(ResourceLib.CreateManager<FacebookManager>(ref m_facebookManagerObj, FACEBOOK_MANAGER_NAME))
		{
			m_facebookManager = m_facebookManagerObj.GetComponent<FacebookManager>();
			m_facebookManager.Initialize();
		}
	}
	//======================================================================
	// FPS Stat
	//======================================================================
	
	private void _CheckFPS(float deltaTime)
	{
		// Frames with zero delta, such as a paused time scale, are not counted.
		if(deltaTime > 0)
		{
			++m_frameCount;
			m_timeCount += deltaTime;
			
			if(m_timeCount >= FRAME_CHECK_INTERVAL)
			{
				// With a 1 s interval, 58 frames gives 58 fps, and averaging with a previous 60
				// gives 59.
				float fps = m_frameCount / FRAME_CHECK_INTERVAL;
				
				// Lazy exponential moving average:
				m_aveFPS = (m_aveFPS + fps) * 0.5f;
				
				m_frameCount = 0;
				// The leftover time above one second carries over, so 1.02 s leaves 0.02 s for the
				// next window.
				--m_timeCount; // <= Subtracts one second (only matches FRAME_CHECK_INTERVAL while it's 1!)
			}
		}
	}
	
	public SFXManager SfxManager
	{
		get { return m_sfxManager; }
	}
	
	public AdManager AdManager
	{
		get { return m_adManager; }
	}
	
	public GameSoundManager SoundManager
	{
		get { return m_soundManager; }
	}
	
	public SoundBase SoundBase
	{
		get { return m_soundBase; }
	}
	
	public DebugManager DebugMngr
	{
		get { return m_debugManager; }
	}
	
	public DataManager DataManager
	{
		get { return m_dataManager; }
	}
}
