/*
 * Runs one play session as a per-frame state machine: Start creates the input and cookie manager
 * objects and sets INITIALIZING, and Update then dispatches on m_state. Initialization loads one
 * dependency per frame and ends in _ResetGame, which enters TUTORIAL or COUNTDOWN; the countdown
 * leads to RUNNING, where a phase timer alternates normal and hell mode and the time score grows.
 * Other components drive every other transition through the public Notify and On methods:
 * level-up, stress music, golden cookies, pause, resume, reset, game over and exit. m_prevState
 * links a pause to the countdown that follows it. The monster is never created here and must be
 * supplied through MonsterInstance before initialization can finish.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
	public const int SFX_VISIBLE_LAYER	= 8;
	public const int SFX_INVISIBLE_LAYER = 9;
	public const int UI_LAYER			= 10;
	public const int INGAME_LAYER		= 11;
	public const int COOKIE_LAYER		= 12;
	public const int BACKGROUND_LAYER = 13;
	
	/// <summary>
	/// Names given to the GameObjects that _CreateResources creates to host the input and cookie
	/// manager components.
	/// </summary>
	private const string COOKIE_MANAGER_NAME = "CookieManager";
	private const string INPUT_MANAGER_NAME = "InputManager";
	/// <summary>
	/// Asset paths for Resources.Load, relative to a Resources folder; the loaders in this class
	/// try again on a later call while the loaded prefab is still null.
	/// </summary>
	private const string LEVEL_UP = "Menu/InGame/LevelUp";
	private const string PAUSE_BUTTON_PATH = "Menu/InGame/PauseButton";
	private const string PAUSE_DIALOG_PATH = "Menu/Pause/PauseDialog";
	private const string RESULTS_DIALOG_PATH = "Menu/Results/Results";
	/// <summary>
	/// Child paths that _DisplayHighScore looks up with FindChild under the instantiated results
	/// dialog.
	/// </summary>
	private const string RESULTS_SCORE_PATH = "Root/Score";
	private const string RESULTS_CHOCO_PATH = "Root/Choco";
	private const string RESULTS_FINAL_PATH = "Root/Final";
	private const string SCORE_DIALOG_PATH = "Menu/InGame/Score";
	private const string COUNTDOWN_TEXT_PATH = "Menu/InGame/CountDownSprite";
	/// <summary>
	/// Loaded with LoadAll&lt;Sprite&gt;, so every sprite in that asset becomes one countdown
	/// frame, picked by the elapsed second.
	/// </summary>
	private const string COUNTDOWN_SPRITE_PATH = "Graphics/Common/ui_countdown";
	
	/// <summary>
	/// After m_countdownTimer reaches this many seconds, the CountdownFinish sound plays and play
	/// resumes.
	/// </summary>
	private const float SECONDS_TO_START = 3.0f;
	/// <summary>
	/// Seconds between countdown ticks; m_soundCountdownTimer starts at this value, so the first
	/// tick plays on the first countdown frame.
	/// </summary>
	private const float SOUND_INTERVAL = 1.0f;
	/// <summary>
	/// Total level-up display time; _LevelingUp hides the overlay from 0.5 s to 1.0 s, shows it
	/// again and removes it at this mark.
	/// </summary>
	private const float SECONDS_OF_LEVELUP = 1.5f;
	
	/// <summary>
	/// Stress levels that NotifyStressAdvancement maps to music; any other level only plays the
	/// transition sound and is recorded.
	/// </summary>
	private const int STRESS_LEVEL1_INDEX	= 1;
	private const int STRESS_LEVEL2_INDEX	= 2;
	
	/// <summary>
	/// Per-frame work exists only for INITIALIZING, COUNTDOWN, RUNNING and LEVELUP; the other
	/// states change only through the public notification and button methods.
	/// </summary>
	private enum State
	{
		NONE,
		INITIALIZING,
		TUTORIAL,
		COUNTDOWN,
		RUNNING,
		LEVELUP,
		PAUSED,
		ENDING,
		STOPPED,
	};
	
	/// <summary>
	/// Only advanced while RUNNING: NORMAL counts up to m_levelTime, HELL_MODE counts up to
	/// HellModeDuration, and SUPER_COOKIE leaves the phase timer untouched until
	/// NotifyGoldenCookieDestroyed.
	/// </summary>
	private enum Phase
	{
		NORMAL,
		HELL_MODE,
		SUPER_COOKIE,
	};

	// Tutorial
	private bool m_isTutorial = false;
	
	private State		m_state = State.NONE;
	
	/// <summary>
	/// Created in _CreateResources when null, and Init is called on every INITIALIZING frame until
	/// loading completes; _Exit drops the reference.
	/// </summary>
	private GameParam m_gameParam = null;
	
	// Managers
	private GameObject m_cookieManagerObj = null;
	/// <summary>
	/// The component added to m_cookieManagerObj; _Exit destroys the object and clears both fields
	/// together.
	/// </summary>
	private CookieManager m_cookieManager = null;
	private GameObject m_monsterObj = null;
	/// <summary>
	/// Never created in this class; it is assigned through MonsterInstance, and
	/// _InitializeResources returns early each frame until it is.
	/// </summary>
	private Monster m_monster = null;
	private GameSoundManager m_gameSoundManager = null;
	private SFXManager m_sfxManager = null;
    private DataManager m_dataManager = null;
	private GameObject m_inputManagerObj = null;
	private InputManager m_inputManager = null;
	
	/// <summary>
	/// Track restored after a pause, a level-up or a countdown; stress changes overwrite it, so a
	/// later resume or level-up restarts the stress track.
	/// </summary>
	private GameSoundManager.GameSoundName m_curMainBGM
			= GameSoundManager.GameSoundName.GameplayNormal;
	/// <summary>
	/// GameObject returned by the last PlayBGM call that was stored; its AudioSource time lets
	/// stress music and hell mode pick up the current playback position.
	/// </summary>
	private GameObject m_curBGM = null;
	
	// Debug
	private DebugGUINode m_gameConfigNode = null;
	/// <summary>
	/// Debug tweak tree built once by _UpdateDebug and cleared by _Exit; m_gameConfigNode doubles
	/// as the guard against building it twice.
	/// </summary>
	private DebugGUINode m_cookieManagerNode = null;
	private DebugGUINode m_fallingNode = null;
	private DebugGUINode m_raisinNode = null;
	private DebugGUINode m_spawnTimeNode = null;
	private DebugGUINode m_spawningNode = null;
	private DebugGUINode m_cookiesNode = null;
	private DebugGUINode m_cookieStats = null;
	private DebugGUINode m_cookieStress = null;
	private DebugGUINode m_monsterNode = null;
	private DebugGUINode m_gameManagerNode = null;
	private DebugGUINode m_hellModeNode = null;
	private DebugGUINode m_mapManagerNode = null;
	private DebugGUINode m_pointsNode = null;
	
	// Countdown
	private float m_countdownTimer = 0.0f;
    /// <summary>
    /// Divisor that keeps the countdown sprite index within the first three frames.
    /// </summary>
    private int m_countFrames = 3;
	
	/// <summary>
	/// Starts at SOUND_INTERVAL rather than 0 so the first countdown frame ticks at once; reset to
	/// the same value after each countdown.
	/// </summary>
	private float m_soundCountdownTimer = SOUND_INTERVAL;
	
	// Level up
	private float m_levelupTimer = 0.0f;
	/// <summary>
	/// Level-up overlay instance; it is created on the first LEVELUP frame and destroyed when the
	/// level-up ends, or by a countdown, reset or exit.
	/// </summary>
	private GameObject m_levelupObj = null;
	private GameObject m_levelupPrefab = null;
	/// <summary>
	/// Incremented once per completed level-up.
	/// </summary>
	private int m_currLevel = 0;
	
	/// <summary>
	/// Last stress level handled by NotifyStressAdvancement, so a repeated level causes no music
	/// change; reset to 0 per game.
	/// </summary>
	private int m_curStressLevel = 0;
	
	// Phases
	private float m_timeEllapsed;
	/// <summary>
	/// Seconds of NORMAL phase before the next hell mode starts.
	/// </summary>
	private float m_levelTime;
	/// <summary>
	/// Part of LevelDurationMax that the last random draw left unused; it is added to the next
	/// level's length so each hell mode falls inside its own Max-length window.
	/// </summary>
	private float m_remnantTime;
	/// <summary>
	/// BGM playback position saved when NotifyHellMode switches to hell music.
	/// </summary>
	private float m_normalBGMStartTime = 0.0f;
	/// <summary>
	/// Toggled on each level-up; true restarts the main track from 0 s, false from 15.5 s.
	/// </summary>
	private bool m_prevBGMStartTime = false;
	private Phase m_phase = Phase.NORMAL;
	
	// Score
	private GameObject m_scoreDialogObj = null;
	private GameObject m_scoreDialogPrefab = null;
	private TextMesh m_scoreText = null;
	/// <summary>
	/// Time-based score: seconds in RUNNING multiplied by ScoreMultiplier.
	/// </summary>
	private float m_score = 0.0f;
	/// <summary>
	/// Count of consumed cookies outside the tutorial, held as a float and added straight into the
	/// final score.
	/// </summary>
	private float m_chocoCookiesConsumed = 0.0f;
	/// <summary>
	/// Set only at game over, as m_score plus m_chocoCookiesConsumed.
	/// </summary>
	private float m_finalScore = 0.0f;
	private Vector3 m_scoreWorldPos = Vector3.zero;
	
	// Countdown
	private GameObject m_countdownObj = null;
	private GameObject m_countdownPrefab = null;
	/// <summary>
	/// Cached from the countdown object by _Countdown or by the CountObj setter; its sprite changes
	/// each countdown frame.
	/// </summary>
	private SpriteRenderer m_countRenderer = null;
	private Sprite[] m_spriteResources = null;
	
	// Pause/Resume
	private GameObject m_pauseButtonPrefab = null;
	/// <summary>
	/// Null whenever the button is hidden; OnPauseButtonValueChange ignores presses while it is
	/// null.
	/// </summary>
	private GameObject m_pauseButtonObj = null;
	private Vector3 m_pauseWorldPos = Vector3.zero;
	/// <summary>
	/// State to return to after a countdown. LEVELUP is kept through pause and resume so a level-up
	/// that was interrupted continues; PAUSED marks a normal resume, and NONE or RUNNING mark a
	/// fresh start.
	/// </summary>
	private State m_prevState = State.NONE;
	
	// Pause Dialog
	private GameObject m_pauseDialogPrefab = null;
	private GameObject m_pauseDialogObj = null;
	private PauseDialog m_pauseDialog = null;
	
	// Results Dialog
	private GameObject m_resultsDialogPrefab = null;
	private GameObject m_resultsDialogObj = null;
	
	private float m_prevDT = 0.0f;
	
	// ============================================
	// Singleton design pattern.
	static private GameManager s_instance = null;
	
	/// <summary>
	/// Read in _CreateResources on Start and again on each reset, so a value set after Start
	/// changes only the later steps.
	/// </summary>
	public bool IsTutorial
	{
		get {return m_isTutorial;}
		set {m_isTutorial = value;}
	}
	
	public GameParam Param
	{
		get {return m_gameParam;}
	}
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; a second instance's Awake replaces the reference, and
	/// destroying either instance clears it.
	/// </summary>
	static public GameManager Instance
	{
		get {return GameManager.s_instance;}
	}
	
	// ============================================
	// Unity events.
	void Start()
	{
		this._CreateResources ();
	}
	
	//------------------------------------
	void Update()
	{
		this._UpdateGameState();
	} // End of Update.
	
	//-------------------------------
	void Awake()
	{
		// Awake runs before Start, so the instance is reachable before resource creation begins.
		s_instance = this;
	}
	
	//------------------------------------
	void OnDestroy()
	{
		s_instance = null;
	}
	
	//------------------------------------
	private void _CreateResources()
	{
		// Get the global instances.
		Main mainInst = Main.Instance;
		                       
		// Without Main, the sound, sfx and data managers stay null and _InitializeResources stops
		// at its sfx check every frame.
		if (mainInst != null) 
		{
			m_gameSoundManager = mainInst.SoundManager;
			m_sfxManager = mainInst.SfxManager;
            m_dataManager = mainInst.DataManager;
        }
		
		if( m_gameParam == null )
			m_gameParam = new GameParam();
		
		// Instantiate managers.
		if( m_inputManagerObj == null )
		{
			// The InputManager component is added only when its host object is newly created.
			m_inputManagerObj = new GameObject( INPUT_MANAGER_NAME );

			if( m_inputManagerObj != null && m_inputManager == null )
			{
				m_inputManager = m_inputManagerObj.AddComponent<InputManager>();
			}
		}
		
		if( m_cookieManagerObj == null )
		{
			m_cookieManagerObj = new GameObject( COOKIE_MANAGER_NAME );

			if( m_cookieManagerObj != null && m_cookieManager == null )
			{
				m_cookieManager = m_cookieManagerObj.AddComponent<CookieManager>();
				
				// The tutorial flag reaches the cookie manager only when it is created, besides
				// the Initialize and ResetParameters calls later.
				if( m_isTutorial )
					m_cookieManager.SetTutorial();
			}
		}

		// Set last, so the first Update starts the staged loading in _InitializeResources.
		m_state = State.INITIALIZING;
	}
	
	//------------------------------------
	public SFXManager SfxManager
	{
		get {return m_sfxManager;}
	}
	
	//------------------------------------
	private void _UpdateGameState()
	{
		// NONE and TUTORIAL have no case and fall through, and PAUSED, ENDING and STOPPED do
		// nothing.
		switch( m_state )
		{
		case State.INITIALIZING:
			{
				this._InitializeResources();

				break;
			}
		case State.COUNTDOWN:
			{
				this._Countdown();

				break;
			}
		case State.RUNNING:
			{
				this._UpdateGame();
			
				// Checked every running frame, so an ad left visible by the pause or results
				// screen is hidden once play resumes.
				if( Main.Instance != null 
			   		&& Main.Instance.AdManager != null
			   		&& Main.Instance.AdManager.IsAdVisible()) 
					Main.Instance.AdManager.HideAd();
				
				break;
			}
		case State.LEVELUP:
			{
				this._LevelingUp();

				break;
			}
		case State.PAUSED:
			{
				break;
			}
		case State.ENDING:
			{
				break;
			}
		case State.STOPPED:
			{
				break;
			}
		}
	} // End of _UpdateGameState.
	
	//------------------------------------
	private void _InitializeResources()
	{
		// Staged loading: each return ends this frame's work, and the next frame repeats the
		// earlier steps and continues. The order is params, sfx, input, cookie manager, monster,
		// level-up prefab, countdown prefab, score prefab, then reset. GameParam.Init and
		// InputManager.Initialize therefore run again on every frame until loading finishes.
		if( m_gameParam == null )
			return;
		
		m_gameParam.Init();
		
		if( m_sfxManager == null )
			return;
		
		// Loading sfxs.
		if( !m_sfxManager.IsFinishedLoading() )
		{
			// Called each frame until IsFinishedLoading reports true.
			m_sfxManager.Load();
			
			return;
		}
		
		if( m_inputManager == null )
			return;
		
		// Init input manager.
		m_inputManager.Initialize();
		
		if( m_cookieManager == null )
			return;
		
		if( !m_cookieManager.IsFinishedLoading() )
		{
			// Initialize Cookie Manager.
			m_cookieManager.Initialize(m_isTutorial);
			
			return;
		}
		
		// Load Monster.
		if( m_monster == null )
			return;
		
		if( !m_monster.IsFinishedLoading() )
		{
			// Initialize Monster.
			m_monster.LoadResources();
			
			return;
		}
		
		// Load Level Up prefab.
		if( m_levelupPrefab == null )
		{
			// A prefab supplied through LevelUpPrefab skips this load; if the load returns null,
			// the next frame tries again and the state stays INITIALIZING.
			m_levelupPrefab = Resources.Load( LEVEL_UP ) as GameObject;
			
			return;
		}
		
		// Loading Countdown resources.
		if( m_countdownPrefab == null )
		{
			m_countdownPrefab = Resources.Load( COUNTDOWN_TEXT_PATH ) as GameObject;

			return;
		}
		
		// Loading Score resources.
		if( m_scoreDialogPrefab == null )
		{
			m_scoreDialogPrefab = Resources.Load<GameObject>( SCORE_DIALOG_PATH );
			
			return;
		}
		
		//! Initiate game after finish initialzing.
		this._ResetGame();
	} // End of _InitializeResources.
	
	//------------------------------------
	private void _ResetGame()
	{
		// Begins a new game from the loaded resources: clears scores and timers, draws the first
		// level length and picks the tutorial or the countdown path. It is called at the end of
		// initialization, after the tutorial and by reset or retry.
		if( m_gameParam == null )
			return;
		
		m_phase = Phase.NORMAL;
		m_chocoCookiesConsumed = 0.0f;
		m_score = 0.0f;
		m_chocoCookiesConsumed = 0.0f;
		m_finalScore = 0.0f;
		m_timeEllapsed = 0.0f;
		m_curStressLevel = 0;

		// Uniform draw in [LevelDurationMin, LevelDurationMax]; for example, with min 20, max 30
		// and Random.value 0.2, the level lasts 22 s.
		m_levelTime = UnityEngine.Random.value
					* (m_gameParam.LevelDurationMax - m_gameParam.LevelDurationMin)
					+ m_gameParam.LevelDurationMin;

		// With the numbers above, 30 - 22 = 8 s is carried into the second level's length.
		m_remnantTime = m_gameParam.LevelDurationMax - m_levelTime;

		// Re-initiate score count.
		this._ShowScore();
		
		// Stop all sfx.
		m_sfxManager.StopAllSFX();
		// Stops and disposes every sfx left from the previous game before the new one starts.
		m_sfxManager.DisposeAllSFX();
		
		// Reset Monster.
		m_monster.Reset();
		
		// NONE sends the first countdown into the branch that shows the pause button and starts
		// the music.
		m_prevState = State.NONE;
		
		// The tutorial skips the countdown and its music starts at once; if no TutorialManager
		// exists, m_state is left unchanged.
		if( m_isTutorial )
		{
			if( TutorialManager.Instance != null )
			{
				TutorialManager.Instance.Reset();
			
				m_state = State.TUTORIAL;
			}
			this._ShowPauseButton();
			
			m_gameSoundManager.PlayBGM(GameSoundManager.GameSoundName.TutorialMusic, 
						0.0f, true);
			m_curMainBGM = GameSoundManager.GameSoundName.TutorialMusic;
		}
		else
		{
			m_inputManager.Run();
			
			// Initialize Monster.
			m_monster.Initialize();
			
			// Marking PrevBGM as normal gameplay keeps _Countdown out of its
			// switch-from-tutorial-music branch.
			m_gameSoundManager.PrevBGM = GameSoundManager.GameSoundName.GameplayNormal;
			m_curMainBGM = GameSoundManager.GameSoundName.GameplayNormal;
			
			m_state = State.COUNTDOWN;
		}
		
		// Cookie spawning parameters are reset on both paths, with the tutorial flag passed
		// through.
		if( CookieManager.Instance != null )
			CookieManager.Instance.ResetParameters(m_isTutorial);
		
		// Start running Monster.
		m_monster.Run();
	} // End of _ResetGame.
	
	//------------------------------------
	private void _UpdateDebug()
	{
		// Builds the debug tweak tree once. Each tweaker gets a ref to a GameParam field and a
		// range: 0 to 10000 for most values, 0 to 100 for raisin percentages and 0 to 1e9 for
		// point requirements. The cookie arrays are indexed by (int)CookieType for five types, and
		// PointRequirements by 0 to 9.
		if( m_gameConfigNode != null )
			return;
		
		// Instantiate Debug components.
		m_gameConfigNode = DebugGUINode.CreateChildNode( "GameConfig" );

		m_cookieManagerNode = DebugGUINode.CreateChildNode( m_gameConfigNode, "Cookie Manager" );
		m_fallingNode = DebugGUINode.CreateChildNode( m_cookieManagerNode, "Falling Speeds" );
		m_raisinNode = DebugGUINode.CreateChildNode( m_cookieManagerNode, "Raisin Cookies" );
		m_spawnTimeNode = DebugGUINode.CreateChildNode( m_cookieManagerNode, "Spawn Times" );
		m_spawningNode = DebugGUINode.CreateChildNode( m_cookieManagerNode, "Cookie Spawning" );

		m_cookiesNode = DebugGUINode.CreateChildNode( m_gameConfigNode, "Cookies" );
		m_cookieStats = DebugGUINode.CreateChildNode( m_cookiesNode, "Cookie Stats" );
		m_cookieStress = DebugGUINode.CreateChildNode( m_cookiesNode, "Cookie Stress" );

		m_monsterNode = DebugGUINode.CreateChildNode( m_gameConfigNode, "Monster" );

		m_gameManagerNode = DebugGUINode.CreateChildNode( m_gameConfigNode, "Game Manager" );
		m_hellModeNode = DebugGUINode.CreateChildNode( m_gameManagerNode, "Hell Mode" );
		m_mapManagerNode = DebugGUINode.CreateChildNode( m_gameManagerNode, "Map Manager" );
		m_pointsNode = DebugGUINode.CreateChildNode( m_gameManagerNode, "Point Requirements" );

		// Load Cookie Manager config.
		m_fallingNode.AddFloatTweaker( "Initial Fall Speed",
						ref m_gameParam.CookieInitialFallSpeed, 0f, 10000f );
		m_fallingNode.AddFloatTweaker( "Fall Speed Increments",
						ref m_gameParam.CookieFallSpeedIncrement, 0f, 10000f );
		m_fallingNode.AddFloatTweaker( "Max Fall Speed",
						ref m_gameParam.CookieFallSpeedLimit, 0f, 10000f );

		m_raisinNode.AddIntTweaker( "Initial Percentage",
						ref m_gameParam.InitialRaisinPercentage, 0, 100 );
		m_raisinNode.AddIntTweaker( "Percentage Increment",
						ref m_gameParam.RaisinPercentageIncrement, 0, 100 );
		m_raisinNode.AddIntTweaker( "Max Percentage",
						ref m_gameParam.RaisinPercentageLimit, 0, 100 );

		m_spawnTimeNode.AddFloatTweaker( "Min Spawn Time",
						ref m_gameParam.MinCookieSpawnTime, 0f, 10000f );
		m_spawnTimeNode.AddFloatTweaker( "Max Spawn Time",
						ref m_gameParam.MaxCookieSpawnTime, 0f, 10000f );
		m_spawnTimeNode.AddFloatTweaker( "Min Spawn Decrement",
						ref m_gameParam.MinCookieSpawnTimeDecrement, 0f, 10000f );
		m_spawnTimeNode.AddFloatTweaker( "Max Spawn Decrement",
						ref m_gameParam.MaxCookieSpawnTimeDecrement, 0f, 10000f );
		m_spawnTimeNode.AddFloatTweaker( "Min Spawn Floor",
						ref m_gameParam.MinCookieSpawnTimeFloor, 0f, 10000f );
		m_spawnTimeNode.AddFloatTweaker( "Max Spawn Floor",
						ref m_gameParam.MaxCookieSpawnTimeFloor, 0f, 10000f );

		m_spawningNode.AddFloatTweaker( "Spawn Height", ref m_gameParam.CookieSpawnHeight, 0f, 10000f );
		m_spawningNode.AddFloatTweaker( "Horizontal Extents",
						ref m_gameParam.CookieHorizontalExtents, 0f, 10000f );
		m_spawningNode.AddIntTweaker( "Max Cookie Count",
						ref m_gameParam.MaxCookieCount, 0, 10000 );
		m_spawningNode.AddIntTweaker( "Max Count Increment",
						ref m_gameParam.MaxCookieCountIncrement, 0, 10000 );
		m_spawningNode.AddIntTweaker( "Max Count Limit",
						ref m_gameParam.MaxCookieCountLimit, 0, 10000 );

		m_cookieStats.AddFloatTweaker( "Choco Chip Size",
						ref m_gameParam.CookieSize[(int)CookieType.CHOCO], 0f, 10000f );
		m_cookieStats.AddFloatTweaker( "Raisin Size",
						ref m_gameParam.CookieSize[(int)CookieType.RAISIN], 0f, 10000f );
		m_cookieStats.AddFloatTweaker( "Camo Size",
						ref m_gameParam.CookieSize[(int)CookieType.CAMO], 0f, 10000f );
		m_cookieStats.AddFloatTweaker( "Wrapped",
						ref m_gameParam.CookieSize[(int)CookieType.WRAPPED], 0f, 10000f );
		m_cookieStats.AddFloatTweaker( "Super Raisin Size",
						ref m_gameParam.CookieSize[(int)CookieType.GOLDEN], 0f, 10000f );
		m_cookieStats.AddIntTweaker( "Choco Chip HP",
						ref m_gameParam.CookieHP[(int)CookieType.CHOCO], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Raisin HP",
						ref m_gameParam.CookieHP[(int)CookieType.RAISIN], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Camo HP",
						ref m_gameParam.CookieHP[(int)CookieType.CAMO], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Wrapped HP",
						ref m_gameParam.CookieHP[(int)CookieType.WRAPPED], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Super Raisin HP",
						ref m_gameParam.CookieHP[(int)CookieType.GOLDEN], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Choco Chip Points",
						ref m_gameParam.CookiePoints[(int)CookieType.CHOCO], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Raisin Points",
						ref m_gameParam.CookiePoints[(int)CookieType.RAISIN], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Camo Points",
						ref m_gameParam.CookiePoints[(int)CookieType.CAMO], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Wrapped Points",
						ref m_gameParam.CookiePoints[(int)CookieType.WRAPPED], 0, 10000 );
		m_cookieStats.AddIntTweaker( "Super Raisin Points",
						ref m_gameParam.CookiePoints[(int)CookieType.GOLDEN], 0, 10000 );

		m_cookieStress.AddIntTweaker( "Choco Chip Break",
						ref m_gameParam.CookieStressOnBreak[(int)CookieType.CHOCO], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Raisin Break",
						ref m_gameParam.CookieStressOnBreak[(int)CookieType.RAISIN], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Camo Break",
						ref m_gameParam.CookieStressOnBreak[(int)CookieType.CAMO], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Wrapped Break",
						ref m_gameParam.CookieStressOnBreak[(int)CookieType.WRAPPED], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Super Raisin Break",
						ref m_gameParam.CookieStressOnBreak[(int)CookieType.GOLDEN], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Choco Chip Consume",
						ref m_gameParam.CookieStressOnConsume[(int)CookieType.CHOCO], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Raisin Consume",
						ref m_gameParam.CookieStressOnConsume[(int)CookieType.RAISIN], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Camo Consume",
						ref m_gameParam.CookieStressOnConsume[(int)CookieType.CAMO], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Wrapped Consume",
						ref m_gameParam.CookieStressOnConsume[(int)CookieType.WRAPPED], 0, 10000 );
		m_cookieStress.AddIntTweaker( "Super Raisin Consume",
						ref m_gameParam.CookieStressOnConsume[(int)CookieType.GOLDEN], 0, 10000 );

		m_monsterNode.AddFloatTweaker( "Monster Height", ref m_gameParam.MonsterMouthHeight, 0f, 10000f );
		m_monsterNode.AddIntTweaker( "Max Stress", ref m_gameParam.MaxStressLevel, 0, 10000 );

		m_gameManagerNode.AddFloatTweaker( "Gravity", ref m_gameParam.Gravity, 0f, 10000f );
		m_gameManagerNode.AddFloatTweaker( "Score Multiplier", ref m_gameParam.ScoreMultiplier, 0f, 10000f );
		// Only LevelDurationMin is exposed; LevelDurationMax has no tweaker.
		m_gameManagerNode.AddFloatTweaker( "Level Duration", ref m_gameParam.LevelDurationMin, 0f, 10000f );

		m_hellModeNode.AddFloatTweaker( "Duration", ref m_gameParam.HellModeDuration, 0f, 10000f );
		m_hellModeNode.AddFloatTweaker( "Min Spawn Rate", ref m_gameParam.HellModeMinSpawnRate, 0f, 10000f );
		m_hellModeNode.AddFloatTweaker( "Max Spawn Rate", ref m_gameParam.HellModeMaxSpawnRate, 0f, 10000f );
		m_hellModeNode.AddFloatTweaker( "Fall Speed", ref m_gameParam.HellModeFallSpeed, 0f, 10000f );
		m_hellModeNode.AddIntTweaker( "Max Cookies", ref m_gameParam.HellModeMaxCookieCount, 0, 10000 );

		m_mapManagerNode.AddFloatTweaker( "Switch Interval",
						ref m_gameParam.BackgroundSwitchInterval, 0f, 10000f );

		// Ten entries, so PointRequirements needs at least ten elements.
		m_pointsNode.AddIntTweaker( "Requirement 1", ref m_gameParam.PointRequirements[0], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 2", ref m_gameParam.PointRequirements[1], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 3", ref m_gameParam.PointRequirements[2], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 4", ref m_gameParam.PointRequirements[3], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 5", ref m_gameParam.PointRequirements[4], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 6", ref m_gameParam.PointRequirements[5], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 7", ref m_gameParam.PointRequirements[6], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 8", ref m_gameParam.PointRequirements[7], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 9", ref m_gameParam.PointRequirements[8], 0, 1000000000 );
		m_pointsNode.AddIntTweaker( "Requirement 10", ref m_gameParam.PointRequirements[9], 0, 1000000000 );
	} // End of _UpdateDebug.
	
	//------------------------------------
	private void _Countdown()
	{
		// The tutorial never uses the countdown; resuming in the tutorial goes straight to
		// TUTORIAL.
		if( m_isTutorial )
			return;
		
		// Create counting down object.
		if( m_countdownObj == null )
		{
			// A new instance is made for each countdown, at game start or after a resume, and
			// destroyed when it ends.
			m_countdownObj = GameObject.Instantiate(m_countdownPrefab) as GameObject;
			
			// Get sprite renderer
			m_countRenderer = m_countdownObj.GetComponent<SpriteRenderer>();
		}
		
		// Load sprite resources.
		if( m_spriteResources == null )
		{
			// Loaded on the first countdown and kept until _Exit.
			m_spriteResources = Resources.LoadAll<Sprite>( COUNTDOWN_SPRITE_PATH );
		}
		
		m_countdownTimer += Time.deltaTime;
		m_soundCountdownTimer += Time.deltaTime;
		
		// Because the timer starts at 1.0, ticks play at roughly 0, 1 and 2 seconds, and
		// CountdownFinish replaces the one at 3 seconds.
		if( m_soundCountdownTimer >= SOUND_INTERVAL )
		{
			m_gameSoundManager.PlaySoundOnce( GameSoundManager.GameSoundName.CountdownTick, 0.0f );
			
			m_soundCountdownTimer = 0f;
		}
		
		// The countdown has ended; which state follows depends on m_prevState.
		if( m_countdownTimer >= SECONDS_TO_START )
		{
			m_gameSoundManager.PlaySoundOnce( GameSoundManager.GameSoundName.CountdownFinish, 0.0f );
			
			// Start game.
			// Dispose countdown object.
			m_sfxManager.UnPause();
				
			// Input resumes here, after the countdown, instead of on the resume press.
			m_inputManager.Run();
			
			ResourceLib.SafeDestroy( ref m_countdownObj );
			m_countdownObj = null;
			
			// Both timers go back to their starting values so the next countdown replays the same
			// sequence.
			m_countdownTimer = 0.0f;
			m_soundCountdownTimer = SOUND_INTERVAL;

			// A pause taken during level-up returns to LEVELUP. PAUSED is left in m_prevState so
			// that _LevelUp also unpauses the cookie manager and shows the pause button again.
			if( m_prevState == State.LEVELUP )
			{
				m_state = State.LEVELUP;
				
				m_prevState = State.PAUSED;
			}
			else
			{
				// Resume from a normal pause: restores sounds and restarts the main BGM only if
				// the sound manager no longer holds a BGM object.
				if( m_prevState == State.PAUSED )
				{
					m_prevState = State.NONE;
			
					// Start running Cookie Manager.
					if( m_cookieManager != null )
					{
						m_cookieManager.ChangeStateUnpaused();
					}
					if( m_sfxManager != null )
					{
						m_sfxManager.UnPause();
					}
					m_gameSoundManager.ResumeAllSounds();
					
					if( m_gameSoundManager.BGMGameObject == null )
					{
						m_curBGM = m_gameSoundManager.PlayBGM(m_curMainBGM, 0.0f, true);
					}
				
					this._ShowPauseButton();
				}
				else if( m_prevState == State.NONE || m_prevState == State.RUNNING )
				{
					// Change state to running and proceed to do update game.
					this._ShowPauseButton();
					
					// The first game after the tutorial switches from tutorial music to normal
					// gameplay music.
					if( m_gameSoundManager.PrevBGM == GameSoundManager.GameSoundName.TutorialMusic )
					{
						m_curMainBGM = GameSoundManager.GameSoundName.GameplayNormal;
		
						m_curBGM = m_gameSoundManager.PlayBGM(m_curMainBGM, 0.0f, true);
					}
					else if( this.InHellMode )
					{
						// Hell music started here is not stored in m_curBGM.
						m_gameSoundManager.PlayBGM(GameSoundManager.GameSoundName.HellMode, 0.0f, true);
					}
					else
					{
						m_curBGM = m_gameSoundManager.PlayBGM(m_curMainBGM, 0.0f, true);
					}
				}
				
				// Start running Cookie Manager.
				m_cookieManager.Run();
				
				// Removes any level-up overlay left over from an interrupted level-up.
				if( m_levelupObj != null )
				{
					ResourceLib.SafeDestroy( ref m_levelupObj );
					m_levelupObj = null;
				}
				
				m_state = State.RUNNING;
			}
		}
		else
		{
			// Maps elapsed time to frames as ceil(t) - 1 mod 3: t = 0.4 gives frame 0, t = 1.3
			// gives frame 1, and t = 2.7 gives frame 2.
			m_countRenderer.sprite = this.m_spriteResources[
					(Mathf.CeilToInt(m_countdownTimer) - 1)%m_countFrames];
		}
	} // End of _Countdown.
	
	//------------------------------------
	private void _LevelingUp()
	{
		// Creates the overlay and plays the level-up sound once, on the first LEVELUP frame.
		if( m_levelupObj == null )
		{
			m_levelupObj = GameObject.Instantiate(m_levelupPrefab) as GameObject;
			
			m_gameSoundManager.PlaySoundOnce(
					GameSoundManager.GameSoundName.Levelup, 0.0f );
		}
		
		// Timeline: 0 to 0.5 s shows the overlay as instantiated, 0.5 to 1.0 s hides it, 1.0 to
		// 1.5 s shows it again, and from 1.5 s it is destroyed and _LevelUp resumes play.
		m_levelupTimer += Time.deltaTime;
		
		if( m_levelupTimer >= SECONDS_OF_LEVELUP )
		{
			ResourceLib.SafeDestroy( ref m_levelupObj );
			m_levelupObj = null;
			
			this._LevelUp();
		}
		else if( m_levelupTimer >= 1.0 )
		{
			m_levelupObj.SetActive(true);
		}
		else if( m_levelupTimer >= 0.5 )
		{
			m_levelupObj.SetActive(false);
		}
	} // End of _LevelingUp.
	
	//------------------------------------
	public bool IsRunning
	{
		// True in TUTORIAL and ENDING as well as RUNNING; false during the countdown, level-up and
		// pause.
		get { return m_state == State.RUNNING || m_state == State.ENDING || m_state == State.TUTORIAL; }
	}
	
	//------------------------------------
	private void _UpdateGame()
	{
		// One RUNNING frame: advances the phase timer, then the score.
		float deltaTime = Time.deltaTime;

		switch( m_phase )
		{
		case Phase.NORMAL:
			{
				m_timeEllapsed += deltaTime;
				
				// With m_remnantTime carried over, the nth hell mode begins (n-1) times
				// LevelDurationMax plus that level's draw into normal-phase time. For example,
				// with min 20 and max 30, draws of 22 and then 25 give level lengths of 22 and 25
				// + 8 = 33, so the second hell mode starts 55 = 30 + 25 s in.
				if( m_timeEllapsed >= m_levelTime )
				{
					this._StartHellMode();
					
					m_timeEllapsed = 0f;

					float temp = UnityEngine.Random.value
							* (m_gameParam.LevelDurationMax - m_gameParam.LevelDurationMin)
							+ m_gameParam.LevelDurationMin;

					// The new length is this draw plus the time left unused by the previous draw.
					m_levelTime = temp + m_remnantTime;

					m_remnantTime = m_gameParam.LevelDurationMax - temp;
				}

				break;
			}

		case Phase.HELL_MODE:
			{
				m_timeEllapsed += deltaTime;
				
				// Hell mode ends after HellModeDuration. ToggleModes is called on entry in
				// _StartHellMode and again here on exit.
				if( m_timeEllapsed >= m_gameParam.HellModeDuration )
				{
					this._StopHellMode();

					m_timeEllapsed = 0f;

					if( CookieManager.Instance != null )
					{
						CookieManager.Instance.ToggleModes();
					}
				}

				break;
			}

		// The phase timer is frozen while the golden cookie is active, but the score still grows
		// below.
		case Phase.SUPER_COOKIE:
			{

				break;
			}
		}

		// Runs for every phase, so the score grows through normal play, hell mode and golden
		// cookie time.
		this._UpdateScore(deltaTime);
	} // End of _UpdateGame.
	
	//------------------------------------
	public void NotifyLevelAdvancement()
	{
		// Halt all procedures by changing this game to LEVELUP state.
		m_state = State.LEVELUP;

		// Input and cookies stay paused until _LevelUp calls Run on both after the display time.
		m_inputManager.Pause();
		m_cookieManager.Pause();
	} // End of NotifyLevelAdvancement.
	
	//------------------------------------
	private void _LevelUp()
	{
		// Ends the level-up: counts the level, restarts input and cookies, returns to RUNNING and
		// restarts the main track at an alternating offset.
		m_currLevel += 1;
		
		// Alternates the BGM start: the first level-up restarts from 0 s, the second from 15.5 s,
		// and so on.
		m_prevBGMStartTime = !m_prevBGMStartTime;
		
		m_levelupTimer = 0f;
		
		m_inputManager.Run();
		m_cookieManager.Run();
		
		m_state = State.RUNNING;
		
		// Reached with PAUSED after a countdown that followed a pause during level-up. The cookie
		// manager then also leaves its paused state, and the pause button, hidden by the pause, is
		// shown again.
		if( m_prevState == State.PAUSED )
		{
			m_cookieManager.ChangeStateUnpaused();
		
			this._ShowPauseButton();
		}
		
		if( m_prevBGMStartTime )
			this.PlayBGMusic(m_curMainBGM, 0.0f, true);
		else
			this.PlayBGMusic(m_curMainBGM, 15.5f, true);
	} // End of _LevelUp.
	
	//------------------------------------
	public void NotifyStressAdvancement( int stressLevel )
	{		
		// Reads the current BGM's position so the stress track starts at the same playback time.
		float prevPlaytime = 0.0f;
		if( m_curBGM != null )
		{
			prevPlaytime = m_curBGM.GetComponent<AudioSource>().time;
		}
		
		// A repeated level is ignored, so the transition sound plays only on a change.
		if( m_curStressLevel != stressLevel )
		{
			m_gameSoundManager.PlaySoundOnce(
					GameSoundManager.GameSoundName.StressTransition, 0.0f );
			
			if( stressLevel == STRESS_LEVEL1_INDEX )
			{
				// Outside the NORMAL phase the stress track is only recorded as PrevBGM instead of
				// being played.
				if( m_phase == Phase.NORMAL )
				{
					this.PlayBGMusic(GameSoundManager.GameSoundName.GameplayStress1,
						prevPlaytime,
						true);
				}
				else
				{
					m_gameSoundManager.PrevBGM = GameSoundManager.GameSoundName.GameplayStress1;
				}

				// Set on both paths, so later resumes and level-ups use the stress track as the
				// main BGM.
				m_curMainBGM = GameSoundManager.GameSoundName.GameplayStress1;
			}
			else if( stressLevel == STRESS_LEVEL2_INDEX )
			{
				if( m_phase == Phase.NORMAL )
				{
					this.PlayBGMusic(GameSoundManager.GameSoundName.GameplayStress2,
						prevPlaytime,
						true);
				}
				else
				{
					m_gameSoundManager.PrevBGM = GameSoundManager.GameSoundName.GameplayStress2;
				}
				
				m_curMainBGM = GameSoundManager.GameSoundName.GameplayStress2;
			}

			// Recorded even for levels other than 1 and 2, which change no music.
			m_curStressLevel = stressLevel;
		}
	} // End of NotifyStressAdvancement.
	
	//------------------------------------
	public void NotifyGoldenCookieSpawn()
	{
		// SUPER_COOKIE stops the phase timer in _UpdateGame until the golden cookie is destroyed.
		m_phase = Phase.SUPER_COOKIE;
		
		// Stop BGM and play golden voice.
		m_gameSoundManager.StopBGM();
		
		// Change game mode.
		if( CookieManager.Instance != null )
		{
			CookieManager.Instance.ToggleModes();
		}
	} // End of NotifyGoldenCookieSpawn.
	
	//------------------------------------
	public void NotifyGoldenCookieDestroyed( bool fromTap )
	{
		// Returns to NORMAL whichever phase was active when the golden cookie spawned;
		// m_timeEllapsed is not reset.
		m_phase = Phase.NORMAL;
	} // End of NotifyGoldenCookieDestroyed.
	
	//------------------------------------
	public void NotifyTutorialGoldenCookieDestroyed( bool fromTap )
	{
		// Only a tap break counts toward tutorial progress.
		if( fromTap )
		{
			TutorialManager.Instance.OnGoldenCookieBreak();
		}
	} // End of NotifyTutorialGoldenCookieDestroyed.
	
	//------------------------------------
	public void PlayBGMusic( GameSoundManager.GameSoundName soundName,
						float timeToStart,
						bool isLooping )
	{
		// Every music change made through this method updates m_curBGM, which later position reads
		// depend on.
		m_curBGM = m_gameSoundManager.PlayBGM( soundName, timeToStart, isLooping );
	}
	
	//------------------------------------
	public void NotifyHellMode()
	{
		// Saves the playback position and plays hell music once without looping, but only when a
		// BGM object is tracked.
		if( m_curBGM != null )
		{
			m_normalBGMStartTime = m_curBGM.GetComponent<AudioSource>().time;
	
			this.PlayBGMusic( GameSoundManager.GameSoundName.HellMode, 0.0f, false );
		}
	} // End of NotifyHellMode.
	
	//------------------------------------
	public void NotifyFinishTutorial()
	{
		// Stop bgm.
		m_gameSoundManager.StopBGM();

		// TutorialManager.Instance is used without a null check here.
		TutorialManager.Instance.Exit();
		
		// _ResetGame reads m_isTutorial again, so IsTutorial must be cleared beforehand for the
		// next game to take the countdown path.
		this._HidePauseButton();
		
		// Reset game.
		this._ResetGame();
	} // End of NotifyFinishTutorial.
	
	//------------------------------------
	public bool InHellMode
	{
		get { return m_phase == Phase.HELL_MODE; }
	}
	
	//------------------------------------
	private void _StartHellMode()
	{
		// Entering hell mode tells the cookie manager to toggle its mode.
		m_phase = Phase.HELL_MODE;
		
		// Change game mode.
		if( CookieManager.Instance != null )
			CookieManager.Instance.ToggleModes();
	} // End of _StartHellMode.
	
	//------------------------------------
	private void _StopHellMode()
	{
		// Only the phase changes here; the caller in _UpdateGame resets the timer and toggles the
		// cookie mode.
		m_phase = Phase.NORMAL;
	} // End of _StopHellMode.
	
	//------------------------------------
	private void _ShowScore()
	{
		// Created once per session; later resets reuse the existing panel, and the reset and retry
		// handlers clear its text themselves.
		if( m_scoreDialogPrefab != null && m_scoreDialogObj == null )
		{
			m_scoreDialogObj = GameObject.Instantiate(m_scoreDialogPrefab) as GameObject;
			
			float cameraMiddleZ = m_scoreDialogObj.transform.position.z;
			
			// Viewport point (0.01, 0.99) is near the top-left corner; the prefab's own z then
			// replaces the depth.
			m_scoreWorldPos = Camera.main.ViewportToWorldPoint(
												new Vector3( 0.01f, 0.99f ) );
			m_scoreWorldPos.z = cameraMiddleZ;
			
			// The prefab needs a Background child; its half extents shift the panel so that its
			// top-left corner sits on the anchor.
			GameObject topLeftObj = m_scoreDialogObj.transform.FindChild("Background").gameObject;
			Vector3 halfDim = topLeftObj.renderer.bounds.extents;
			
			m_scoreDialogObj.transform.position = m_scoreWorldPos
								+ new Vector3( halfDim.x, -halfDim.y, 0 );
			
			if( m_scoreDialogObj != null )
			{
				m_scoreText = m_scoreDialogObj.transform.FindChild("ScoreText")
											.GetComponent<TextMesh>();
				m_scoreText.text = "0";
			}
		}
	} // End of _ShowScore.
	
	//------------------------------------
	private void _HideScore()
	{
		ResourceLib.SafeDestroy( ref m_scoreDialogObj );
	} // End of _HideScore.
	
	//------------------------------------
	private void _UpdateScore( float deltaTime )
	{
		// The tutorial never adds time score.
		if( m_isTutorial )
			return;
		
		// For example, with ScoreMultiplier 10, one second of 1/60 s frames adds 10 points; the
		// display shows the floor.
		m_score += deltaTime * m_gameParam.ScoreMultiplier;
		
		if( m_scoreText != null )
		{
			m_scoreText.text = Mathf.FloorToInt(m_score).ToString();
		}
	} // End of _UpdateScore.
	
	//------------------------------------
	public void OnChocoCookieConsume( CookieType cookieType )
	{
		// In the tutorial only CHOCO and WRAPPED are forwarded and other types are ignored;
		// otherwise every call counts one cookie. The heart sound plays in all cases.
		if( m_isTutorial && TutorialManager.Instance != null )
		{
			switch( cookieType )
			{
				case CookieType.CHOCO:
				{
					TutorialManager.Instance.OnChocoCookieConsume();

					break;
				}
				case CookieType.WRAPPED:
				{
					TutorialManager.Instance.OnWrappedCookieConsume();

					break;
				}
			}
		}
		else
		{
			m_chocoCookiesConsumed += 1;
		}
		
		m_gameSoundManager.PlaySoundOnce(
				GameSoundManager.GameSoundName.Heart, 0.0f );
	} // End of OnChocoCookieConsume.
	
	//------------------------------------
	private void _ShowPauseButton()
	{
		// The prefab is loaded on first use; if the button already exists, nothing changes.
		if( m_pauseButtonPrefab == null )
			m_pauseButtonPrefab = Resources.Load<GameObject>(PAUSE_BUTTON_PATH);
		
		if( m_pauseButtonPrefab != null && m_pauseButtonObj == null )
		{
			m_pauseButtonObj = GameObject.Instantiate(m_pauseButtonPrefab) as GameObject;
			
			float cameraMiddleZ = m_pauseButtonObj.transform.position.z;
			
			// Viewport point (0.99, 0.99) is near the top-right corner.
			m_pauseWorldPos = Camera.main.ViewportToWorldPoint(
												new Vector3( 0.99f, 0.99f ) );
			
			// Plus pause button size to m_pauseWorldPos
			Vector3 halfDim = m_pauseButtonObj.renderer.bounds.extents;
			
			// Moving left and down by half the button's size keeps the whole button on screen.
			m_pauseWorldPos -= new Vector3( halfDim.x, halfDim.y, 0 );
			
			m_pauseWorldPos.z = cameraMiddleZ;
			
			m_pauseButtonObj.transform.position = m_pauseWorldPos;
		}
	} // End of _ShowPauseButton.
	
	//------------------------------------
	private void _HidePauseButton()
	{
		ResourceLib.SafeDestroy( ref m_pauseButtonObj );
	} // End of _HidePauseButton.
	
	//------------------------------------
	public void OnPauseButtonValueChange()
	{
		// Hiding the button below makes a second press before resume do nothing.
		if( m_pauseButtonObj == null || !m_pauseButtonObj.activeSelf )
			return;
		
		// A pause during level-up keeps LEVELUP so the countdown after resume returns to it.
		if( m_prevState != State.LEVELUP )
			m_prevState = m_state;
		
		// Change game state to paused.
		m_state = State.PAUSED;
		
		// The tutorial pauses through TutorialManager; a normal game pauses the cookie manager and
		// input directly.
		if( m_isTutorial )
		{
			if( TutorialManager.Instance != null )
				TutorialManager.Instance.Pause();
		}
		else
		{
			// Pause Cookie Manger.
			m_cookieManager.ChangeStatePaused();
			
			m_inputManager.Pause();
		}
		
		this._HidePauseButton();
		this._ShowPauseDialog();
		
		// Pause all sounds.
		m_sfxManager.Pause();
		m_gameSoundManager.PauseAllSounds();
		
		// Pause Monster.
		if( m_monster != null )
			m_monster.Pause();
	} // End of OnPauseButtonValueChange.
	
	//------------------------------------
	private void _ShowPauseDialog()
	{
		// An ad is requested each time the pause dialog is shown.
		if( Main.Instance != null && Main.Instance.AdManager != null )
			Main.Instance.AdManager.GenerateAd();
		
		if( m_pauseDialogPrefab == null )
			m_pauseDialogPrefab = Resources.Load<GameObject>(PAUSE_DIALOG_PATH);
		
		if( m_pauseDialogPrefab != null && m_pauseDialogObj == null )
		{
			m_pauseDialogObj = GameObject.Instantiate(m_pauseDialogPrefab) as GameObject;

			if( m_pauseDialogObj != null )
			{
				// PauseDialog is added at runtime and initialized before it is shown.
				m_pauseDialog = m_pauseDialogObj.AddComponent<PauseDialog>();
				
				if( m_pauseDialog != null )
				{
					m_pauseDialog.Initialize();
				
					m_pauseDialog.ShowDialog();
				}
			}
		}
	} // End of _ShowPauseDialog.
	
	//------------------------------------
	private void _HidePauseDialog()
	{
		// Hiding the dialog also hides the ad requested by _ShowPauseDialog.
		if( Main.Instance != null && Main.Instance.AdManager != null )
			Main.Instance.AdManager.HideAd();
		
		ResourceLib.SafeDestroy( ref m_pauseDialogObj );
	} // End of _HidePauseDialog.
	
	//------------------------------------
	public void OnResumeButtonValueChange()
	{
		// A normal game resumes through the 3-second countdown, which finishes restoring sounds,
		// the pause button and the cookie manager state.
		m_state = State.COUNTDOWN;
		
		// Marks a normal resume for _Countdown unless a level-up is pending.
		if( m_prevState != State.LEVELUP )
			m_prevState = State.PAUSED;
		
		// Hide pause dialog.
		this._HidePauseDialog();
		
		if( m_isTutorial )
		{
			// The tutorial resumes at once, without a countdown.
			m_state = State.TUTORIAL;
			
			this._ShowPauseButton();
			
			m_sfxManager.UnPause();

			m_gameSoundManager.ResumeAllSounds();
			
			if( TutorialManager.Instance != null )
				TutorialManager.Instance.UnPause();
		}
		else
		{
			// Resume input manager, countdown.
			m_inputManager.Run();
			
			// Resume game.
			m_cookieManager.Run();
		}
		
		// Start running Monster.
		if( m_monster != null )
			m_monster.UnPause();
	} // End of OnResumeButtonValueChange.
	
	//------------------------------------
	public void OnResumeUsingExit()
	{
		// Routes an exit-style resume through the open PauseDialog's own resume handling; it does
		// nothing when no dialog is open.
		if( m_pauseDialogObj == null )
			return;
		
		PauseDialog dialog = m_pauseDialogObj.GetComponent<PauseDialog>();
		
		if( dialog == null )
			return;
		
		dialog.NotifyResumePress();
	} // End of OnResumeUsingExit.
	
	//------------------------------------
	public void OnTitleButtonValueChange()
	{
		// Hide pause dialog.
		this._HidePauseDialog();
		
		// Clear all sounds.
		m_gameSoundManager.ClearAllSounds();
		
		// Return to main menu.
		this._Exit();
	} // End of OnTitleButtonValueChange.
	
	//------------------------------------
	public void OnResetButtonValueChange()
	{
		// Restart current game level.
		// Restart game.
		
		// Reset Score.
		m_score = 0.0f;
		// The score panel is reused, so its text is cleared here; _ResetGame also zeroes the
		// score.
		if( m_scoreText != null )
		{
			m_scoreText.text = "0";
		}
		
		// Hide results.
		this._HideResultsDialog();
		
		// Hide pause dialog.
		this._HidePauseDialog();
		
		// Removes an overlay left by a level-up that was in progress when the pause happened.
		if( m_levelupObj != null )
		{
			ResourceLib.SafeDestroy( ref m_levelupObj );
			m_levelupObj = null;
		}
		
		// Clear all sounds.
		m_gameSoundManager.ClearAllSounds();
		
		// Keeps the current tutorial flag, so a reset during the tutorial restarts the tutorial.
		this._ResetGame();
		
		// Start running Monster.
		if( m_monster != null )
			m_monster.UnPause();
	} // End of OnResetButtonValueChange.
	
	//------------------------------------
	public void OnRetryButtonValueChange()
	{
		// Restart current game level.
		// Restart game.
		
		// Reset Score.
		m_score = 0.0f;
		// Same steps as OnResetButtonValueChange, starting from the results or pause screen.
		if( m_scoreText != null )
		{
			m_scoreText.text = "0";
		}
		
		// Hide results.
		this._HideResultsDialog();
		
		// Hide pause dialog.
		this._HidePauseDialog();
		
		if( m_levelupObj != null )
		{
			ResourceLib.SafeDestroy( ref m_levelupObj );
			m_levelupObj = null;
		}
		
		// Clear all sounds.
		m_gameSoundManager.ClearAllSounds();
		
		this._ResetGame();
		
		// Start running Monster.
		if( m_monster != null )
			m_monster.UnPause();
	} // End of OnRetryButtonValueChange.
	
	//------------------------------------
	private void _ShowResultsDialog()
	{
		// The dialog, its ResultsDialog component and the results music are set up only on first
		// creation; an ad is requested on every call.
		if( m_resultsDialogPrefab == null )
			m_resultsDialogPrefab = Resources.Load<GameObject>(RESULTS_DIALOG_PATH);
		
		if( m_resultsDialogPrefab != null && m_resultsDialogObj == null )
		{
			m_resultsDialogObj = GameObject.Instantiate(m_resultsDialogPrefab) as GameObject;
			
			// Display high scores.
			if( m_resultsDialogObj != null )
			{
				ResultsDialog dialog = m_resultsDialogObj.AddComponent<ResultsDialog>();
				
				if( dialog != null )
				{
					// Initialize dialog.
					dialog.Initialize();
				}
			}
			
			// Play Results Music.
			m_gameSoundManager.PlayBGM(GameSoundManager.GameSoundName.ResultsMusic, 0.0f, false);
		}
		
		// Generate Ad
		if( Main.Instance != null 
			   && Main.Instance.AdManager != null) 
		{
			Main.Instance.AdManager.GenerateAd();
		}
	} // End of _ShowResultsDialog.
	
	//------------------------------------
	private void _HideResultsDialog()
	{
		if( Main.Instance != null 
			   && Main.Instance.AdManager != null) 
		{
			Main.Instance.AdManager.HideAd();
		}
		
		ResourceLib.SafeDestroy( ref m_resultsDialogObj );
	} // End of _HideResultsDialog.
	
	//------------------------------------
	public float TimeScore
	{
		get {return m_score;}
	}
	
	//------------------------------------
	public float CookiesConsumed
	{
		get {return m_chocoCookiesConsumed;}
	}
	
	//------------------------------------
	public float TotalScore
	{
		get {return m_finalScore;}
	}
	
	//------------------------------------
	private void _DisplayHighScore()
	{
		// Writes the floored final score and the cookie count into the results text, and adds the
		// floored final score to the lifetime total in PlayerPrefs.
		if( m_resultsDialogObj == null )
			return;
		
		Transform scorePath = m_resultsDialogObj.transform.FindChild(RESULTS_SCORE_PATH);
		Transform chocoPath = m_resultsDialogObj.transform.FindChild(RESULTS_CHOCO_PATH);
		Transform finalPath = m_resultsDialogObj.transform.FindChild(RESULTS_FINAL_PATH);
		
		if( scorePath != null )
		{
			TextMesh scoreText = scorePath.GetComponent<TextMesh>();
			// Only scorePath is checked for null, so all three child paths need to exist.
			TextMesh chocoText = chocoPath.GetComponent<TextMesh>();
			TextMesh finalText = finalPath.GetComponent<TextMesh>();
			
			if( scoreText != null )
			{
				scoreText.text = Mathf.FloorToInt(m_finalScore).ToString();
				chocoText.text = m_chocoCookiesConsumed.ToString();
				finalText.text = Mathf.FloorToInt(m_finalScore).ToString();
				
				int totalScore = 0;
				// For example, a stored total of 500 and a final score of 123.7 save 623; each
				// call adds the score again.
				if( PlayerPrefs.HasKey("TotalScore") )
				{
					totalScore = PlayerPrefs.GetInt( "TotalScore" );
				}
				totalScore += Mathf.FloorToInt(m_finalScore);
				
				PlayerPrefs.SetInt( "TotalScore", totalScore );
			}
		}
	} // End of _DisplayHighScore.
	
	//------------------------------------
	private void _DisplayCookieScore()
	{
	}
	
	//------------------------------------
	private void _DisplayTotalScore()
	{
	}
	
	//------------------------------------
	public void OnCloseButtonValueChange()
	{
		// Return to main menu.
		this._Exit();
	} // End of OnCloseButtonValueChange.
	
	//------------------------------------
	public void NotifyGameOver()
	{
		// Freezes play: cookies paused, sfx stopped and disposed, music cleared, then the results
		// dialog is shown and the monster paused.
		if( m_cookieManager != null )
		{
			m_cookieManager.ChangeStatePaused();
		}

		if( m_sfxManager != null )
		{
			m_sfxManager.StopAllSFX();
			m_sfxManager.DisposeAllSFX();
		}

		if( m_gameSoundManager != null )
		{
			m_gameSoundManager.PauseAllSounds();
			m_gameSoundManager.ClearAllSounds();
		}
		
		// For example, a time score of 245.6 plus 12 cookies gives 257.6, shown as 257.
		m_finalScore = m_score + m_chocoCookiesConsumed;
		
		this._HidePauseButton();
		this._ShowResultsDialog();
		
		// Stop monster.
		if( m_monster != null )
		{
			// From death.
			m_monster.HideStressBar();
			
			m_monster.Pause();
		}
		
		// STOPPED has no per-frame work; only retry or close move on from here.
		m_state = State.STOPPED;
	} // End of NotifyGameOver.
	
	//------------------------------------
	private void _Exit()
	{
		// Dispose of debug nodes.
		m_gameConfigNode = null;
		// Drops every reference and destroys owned objects, then notifies the scene manager and
		// the tutorial and destroys this GameObject.
		m_cookieManagerNode = null;
		m_fallingNode = null;
		m_raisinNode = null;
		m_spawnTimeNode = null;
		m_spawningNode = null;
		m_cookiesNode = null;
		m_cookieStats = null;
		m_cookieStress = null;
		m_monsterNode = null;
		m_gameManagerNode = null;
		m_hellModeNode = null;
		m_mapManagerNode = null;
		m_pointsNode = null;
		
		// Hides the dialogs, button and score panel before their owners are released.
		this._HidePauseDialog();
		this._HidePauseButton();
		this._HideScore();
		this._HideResultsDialog();
		
		// Dispose of resources.
		if( m_gameParam != null )
			m_gameParam = null;
		
		// Clear sfx.
		if( m_sfxManager != null )
		{
			m_sfxManager.DisposeAllSFX();
			// The sfx manager comes from Main; this class only disposes its sfx and drops the
			// reference.
			m_sfxManager = null;
		}
		
		if( m_cookieManager != null )
		{
			// The cookie manager, input and monster objects are destroyed together with their
			// components.
			ResourceLib.SafeDestroy( ref m_cookieManagerObj );
			m_cookieManagerObj = null;
			m_cookieManager = null;
		}
		
		if( m_inputManager != null )
		{
			ResourceLib.SafeDestroy( ref m_inputManagerObj );
			m_inputManagerObj = null;
			m_inputManager = null;
		}
		
		if( m_monster != null )
		{
			ResourceLib.SafeDestroy( ref m_monsterObj );
			m_monsterObj = null;
			m_monster = null;
		}
		
		if( m_countdownPrefab != null )
			m_countdownPrefab = null;
		
		if( m_countdownObj != null )
		{
			ResourceLib.SafeDestroy( ref m_countdownObj );
			m_countdownObj = null;
		}
		
		if( m_spriteResources != null )
			m_spriteResources = null;

		if( m_levelupPrefab != null )
			m_levelupPrefab = null;

		if( m_levelupObj != null )
		{
			ResourceLib.SafeDestroy( ref m_levelupObj );
			m_levelupObj = null;
		}
		
		// The scene manager is notified before this object is destroyed.
		SceneManager sceneMgr = SceneManager.Instance;
		
		if( sceneMgr != null )
			sceneMgr.NotifyExit();

		if( TutorialManager.Instance != null )
		{
			TutorialManager.Instance.Exit();
		}

		// SafeDestroy takes a ref argument, and the gameObject property cannot be passed by ref,
		// hence the local copy.
		GameObject tempGameObj = gameObject;
		ResourceLib.SafeDestroy( ref tempGameObj );
	} // End of _Exit.
	
	//------------------------------------
	public void NotifyCookieBreak( CookieBase cookie )
	{
		// In the tutorial only RAISIN and CAMO breaks are forwarded; otherwise every break goes to
		// the monster.
		if( m_isTutorial && TutorialManager.Instance != null )
		{
			switch( cookie.Type )
			{
				case CookieType.RAISIN:
				{
					TutorialManager.Instance.OnRaisinCookieBreak();

					break;
				}
				case CookieType.CAMO:
				{
					TutorialManager.Instance.OnCamoCookieBreak();
			
					break;
				}
			}
		}
		else if( m_monster != null )
		{
			m_monster.NotifyCookieBreak( cookie );
		}
	} // End of NotifyCookieBreak.
	
	//------------------------------------
	public float PrevDT
	{
		get {return m_prevDT;}
	}
	
	//------------------------------------
	public GameSoundManager GameSoundManager
	{
		get {return m_gameSoundManager;}
	}
	
	//------------------------------------
	public Monster MonsterInstance
	{
		// Must be set before initialization can get past the monster step.
		get {return m_monster;}
		set {m_monster = value;}
	}
	
	//------------------------------------
	public GameObject MonsterObj
	{
		set {m_monsterObj = value;}
	}
	
	//------------------------------------
	public GameObject LevelUpPrefab
	{
		// Setting this before initialization skips the Resources.Load in _InitializeResources.
		set {m_levelupPrefab = value;}
	}
	
	//------------------------------------
	public GameObject ScorePrefab
	{
		set {m_scoreDialogPrefab = value;}
	}
	
	//------------------------------------
	public GameObject ScoreObj
	{
		// Setting an object here makes _ShowScore skip creating its own panel.
		set {m_scoreDialogObj = value;}
	}
	
	//------------------------------------
	public TextMesh ScoreText
	{
		set {m_scoreText = value;}
	}
	
	//------------------------------------
	public GameObject CountPrefab
	{
		set {m_countdownPrefab = value;}
	}
	
	//------------------------------------
	public GameObject CountObj
	{
		// The value must be non-null, because GetComponent is called on it to cache the renderer.
		set {m_countdownObj = value;
		m_countRenderer = m_countdownObj.GetComponent<SpriteRenderer>();}
	}
	
	//------------------------------------
	public GameObject PauseButtonPrefab
	{
		set {m_pauseButtonPrefab = value;}
	}
	
	//------------------------------------
	public GameObject PauseButtonObj
	{
		set {m_pauseButtonObj = value;}
	}

	public Sprite[] CountSpriteResource
	{
		// Supplying sprites here skips the LoadAll in _Countdown.
		set {m_spriteResources = value;}
	}
	
	//------------------------------------
	public bool IsPaused()
	{
		// False during the countdown after a resume, which uses the COUNTDOWN state.
		return ( m_state == State.PAUSED );
	}
	
} // End of GameManager.
