/*
 * Drives a three-page title menu by sliding the main camera sideways: a start page in the middle,
 * a settings page to its left and a status page to its right. Initialize gets the managers,
 * measures the camera and creates an evolution manager, then _ShowTitleScreen instantiates the
 * title prefab, measures the backgrounds to find the camera's left and right stops, and wires each
 * page's buttons to a start delegate and an end delegate. Each Update handles Escape and touch
 * input, which set m_nextPage from buttons or swipes, and then steps the camera until m_currPage
 * catches up. m_state gates input while a dialog is open, and OnDeactivate and OnReactivate
 * destroy and rebuild the whole hierarchy.
 */
using UnityEngine;

public class TitleScene : Scene 
{
	///////////////////////////// PRIVATE ENUMS /////////////////////////////
	private enum State
	{
		/// <summary>
		/// NONE holds until the first _ShowTitleScreen, which is what IsInitialized checks. Update
		/// handles input, paging and page updates only in ACTIVE. CREDITS lets Escape close the
		/// credits dialog. INACTIVE is set while the clear-data dialog is open and while the scene
		/// is deactivated.
		/// </summary>
		NONE = 0,
		ACTIVE,
		CREDITS,
		INACTIVE,
	}

	/// <summary>
	/// The pages sit side by side in world space. The camera is at x 0 for START, at m_leftExtent
	/// for SETTINGS and at m_rightExtent for STATUS; _UpdatePages picks a scroll direction from
	/// this layout.
	/// </summary>
	private enum Page
	{
		START = 0,
		SETTINGS,
		STATUS
	}

	///////////////////////////// PRIVATE CONSTANTS /////////////////////////////
	private const float SCROLL_SPEED = 1.0f;

	// Title Object Path(s)
	private const string TITLE_PATH = "Menu/Title/TitleScreen";
	/// <summary>
	/// Name of the GameObject created in Initialize to carry the EvolutionManager component. It is
	/// created only while m_evoManagerObj is null, so each TitleScene makes one.
	/// </summary>
	private const string EVO_MANAGER_NAME = "Evolution Manager";

	// Background Object Path(s)
	private const string LEFT_BG_PATH = "Background1";
	/// <summary>
	/// Names of the two background children whose renderer bounds give the camera its left and
	/// right stops in _InitializeBackground.
	/// </summary>
	private const string RIGHT_BG_PATH = "Background2";

	// Logo Animation Path(s)
	private const string LOGO_ANIMATION = "Start/TitleAnim";
	private const string LOGO_ANIM_PATH = "Menu/Title/Source/Start/spritesheet_logo_";
	private const float LOGO_ANIM_FPS = 10.0f;
	/// <summary>
	/// Number of logo frames loaded. _GetLogoAnimPath numbers them 01 to 08 with two-digit padding.
	/// </summary>
	private const int LOGO_ANIM_FRAME_COUNT = 8;

	// Start Page Object Path(s) (LEFT)
	private const string MONSTER_CHILD_PATH = "Start/Monster";
	private const string PLAY_BUTTON_PATH = "Start/Play";
	private const string SETTINGS_BUTTON_PATH = "Start/Settings";
	private const string STATUS_BUTTON_PATH = "Start/Status";

	// Settings Page Object Path(s) (RIGHT -> LEFT)
	private const string SETTINGS_PATH = "Settings";
	private const string RIGHT_START_BUTTON_PATH = "Settings/Start";
	private const string CREDITS_BUTTON_PATH = "Settings/Credits";
	/// <summary>
	/// The PREFAB_PATH constant is a Resources path loaded once. The other constant names the child
	/// of the title object that each instantiated dialog is parented to. The clear-data pair below
	/// splits the same way.
	/// </summary>
	private const string CREDITS_DIALOG_PREFAB_PATH = "Menu/Title/CreditsDialog";
	private const string CREDITS_DIALOG_PATH = "Settings/CreditsDialog";

	/// <summary>
	/// Each toggle setting has an enable sprite and a disable sprite loaded from Resources, plus
	/// the child path of its button; both sprites are handed to ToggleButton.Initialize.
	/// </summary>
	private const string CLEAR_DATA_ENABLE_PATH = "Menu/Title/Source/Settings/settings_cleardata_enable";
	private const string CLEAR_DATA_DISABLE_PATH = "Menu/Title/Source/Settings/settings_cleardata_disable";
	private const string CLEAR_DATA_BUTTON_PATH = "Settings/Clear Data";
	private const string CLEAR_DATA_PREFAB_PATH = "Menu/Title/ClearDialog";
	private const string CLEAR_DATA_DIALOG_PATH = "Settings/ClearDialog";

	private const string BGM_ENABLE_PATH = "Menu/Title/Source/Settings/settings_bgm_enable";
	private const string BGM_DISABLE_PATH = "Menu/Title/Source/Settings/settings_bgm_disable";
	private const string BGM_BUTTON_PATH = "Settings/BG Music";

	private const string SFX_ENABLE_PATH = "Menu/Title/Source/Settings/settings_sfx_enable";
	private const string SFX_DISABLE_PATH = "Menu/Title/Source/Settings/settings_sfx_disable";
	private const string SFX_BUTTON_PATH = "Settings/SFX Music";

	private const string TUTORIAL_ENABLE_PATH = "Menu/Title/Source/Settings/settings_tutorial_enable";
	private const string TUTORIAL_DISABLE_PATH = "Menu/Title/Source/Settings/settings_tutorial_disable";
	private const string TUTORIAL_BUTTON_PATH = "Settings/Tutorial";

	private const string EULA_URL = "studio.example/legal/mobile_eula.php";
	private const string EULA_BUTTON_PATH = "EULA";

	private const string PRIVACY_POLICY_URL = "studio.example/legal/mobile_privacy_policy.php";
	private const string PRIVACY_BUTTON_PATH = "Privacy Policy";

	// Status Page Object Path(s) (RIGHT)
	private const float ARROW_BUTTON_OFFSET = 0.95f;
	private const string LEFT_START_BUTTON_PATH = "Status/Start";
	private const string HIGH_SCORE_BUTTON_PATH = "Status/HighScore";
	private const string HIGH_SCORE_POP_UP_PATH = "Status/HighScore/PopUp";
	private const string HIGH_SCORE_TEXT_PATH = "Status/HighScore/PopUp/Text";
	private const string TOTAL_COOKIE_BUTTON_PATH = "Status/Cookie";
	private const string TOTAL_COOKIE_POP_UP_PATH = "Status/Cookie/PopUp";
	private const string TOTAL_COOKIE_TEXT_PATH = "Status/Cookie/PopUp/Text";

	private const string SPARKLE_PATH = "Menu/Title/Source/Status/Sparkle";
	private const float SPARKLE_FPS = 30.0f;
	private const string COOKIE_SPARKLE_LARGE = "Status/Cookie/SparkleLarge";
	private const string COOKIE_SPARKLE_SMALL = "Status/Cookie/SparkleSmall";
	private const string TROPHY_SPARKLE_LARGE = "Status/HighScore/SparkleLarge";
	private const string TROPHY_SPARKLE_SMALL = "Status/HighScore/SparkleSmall";

	private const string STATUS_BAR_PATH = "Status/StatusBar";
	private const string MONSTER_EXP_BAR_PATH = "Status/StatusBar/Foreground";
	private const string MONSTER_EXP_TEXT = "Status/StatusBar/Text";
	private const string MONSTER_TITLE_TEXT = "Status/StatusBar/Title";
	/// <summary>
	/// Compared with the difference of two touch x positions, so it is in screen pixels, not world
	/// units.
	/// </summary>
	private const float SWIPE_DISTANCE = 100.0f;

	///////////////////////////// PRIVATE MEMBERS /////////////////////////////
	// Flags and Status
	private State m_state = State.NONE;
	/// <summary>
	/// m_currPage is the page the camera rests on and m_nextPage is the page requested. They differ
	/// only while a slide is running; _MovePageLeft and _MovePageRight copy m_nextPage into
	/// m_currPage once the camera reaches its stop.
	/// </summary>
	private Page m_currPage = Page.START;
	private Page m_nextPage = Page.START;

	// Framework Managers
	private SceneManager m_sceneManager = null;
	private GameSoundManager m_soundManager = null;
	private DataManager m_dataManager = null;
	private UIManager m_uiManager = null;

	// Title Members
	private GameObject m_titlePrefab = null;
	private GameObject m_titleGameObj = null;
	private GameObject m_evoManagerObj = null;
	private EvolutionManager m_evoManager = null;

	// Camera Members
	private Camera m_camera = null;
	private Vector3 m_camInitPos = Vector3.zero;
	/// <summary>
	/// World x of the viewport's right edge, measured once in Initialize from the camera's starting
	/// position. With the camera centred on x 0 this is half the visible width, and button
	/// placement uses it as its unit.
	/// </summary>
	private float m_screenX = 0.0f;
	/// <summary>
	/// Camera x stops for the settings page (left) and the status page (right), set in
	/// _InitializeBackground so that the view ends exactly at the outer edge of each background.
	/// </summary>
	private float m_leftExtent = 0.0f;
	private float m_rightExtent = 0.0f;

	// Start Members
	private SpriteAnimator m_logoAnim = null;
	private Sprite[] m_arrLogoAnimSprite = null;
	private Transform m_monsterParent = null;
	private Evolution m_mosterEvolution = null;

	// Start Page Buttons
	private TapButton m_playButton = null;
	private PulsingTapButton m_settingsButton = null;
	private PulsingTapButton m_statusButton = null;

	// Settings Members
	private PulsingTapButton m_rightStartButton = null;
	// Credits
	private TapButton m_creditsButton = null;
	private GameObject m_creditsDialogPrefab = null;
	private GameObject m_creditsDialogObj = null;
	private CreditsDialog m_creditsDialog = null;
	private Transform m_creditsParent = null;
	// Clear Data
	private Sprite m_clearDataEnable = null;
	private Sprite m_clearDataDisable = null;
	private ToggleButton m_clearDataButton = null;
	private GameObject m_clearDataPrefab = null;
	private GameObject m_clearDataObj = null;
	private ClearDataDialog m_clearDataDialog = null;
	private Transform m_clearDataParent = null;
	// BGM
	private Sprite m_bgmEnable = null;
	private Sprite m_bgmDisable = null;
	private ToggleButton m_bgmButton = null;
	// SFX
	private Sprite m_sfxEnable = null;
	private Sprite m_sfxDisable = null;
	private ToggleButton m_sfxButton = null;
	// Tutorial
	private Sprite m_tutorialEnable = null;
	private Sprite m_tutorialDisable = null;
	private ToggleButton m_tutorialButton = null;
	// EULA
	private URLOpener m_urlOpener = null;
	private TapButton m_eulaButton = null;
	// Privacy
	private TapButton m_privacyButton = null;

	// Status Members
	private PulsingTapButton m_leftStartButton = null;
	private ToggleButton m_highScoreButton = null;
	private PopUp m_highScorePopUp = null;
	private TextMesh m_highScoreText = null;
	private ToggleButton m_totalCookieButton = null;
	private PopUp m_totalCookiePopUp = null;
	private TextMesh m_totalCookieText = null;
	private Sprite[] m_arrSparkleSprite = null;
	private SpriteAnimator m_cookieSparkleLarge = null;
	private SpriteAnimator m_cookieSparkleSmall = null;
	private SpriteAnimator m_trophySparkleLarge = null;
	private SpriteAnimator m_trophySparkleSmall = null;
	private ProgressBar m_monsterExpBar = null;
	private TextMesh m_monsterExpText = null;
	private TextMesh m_monsterTitleText = null;
	
	// Input State
	private Button m_startButton = null;
	/// <summary>
	/// Touch tracking across frames. m_pressed marks a touch in progress. m_startTap and m_endTap
	/// hold the first and latest touch x in screen pixels, and the two button fields hold the
	/// buttons under those points.
	/// </summary>
	private Button m_endButton = null;
	private bool m_pressed = false;
	private float m_startTap = 0.0f;
	private float m_endTap = 0.0f;

	/// CONSTRUCTOR
	public TitleScene() : base()
	{
	}

	/// <summary>
	/// Advances the camera one step toward m_nextPage. For START the direction depends on where the
	/// camera is coming from: from SETTINGS it moves right to x 0, from STATUS it moves left to x
	/// 0. Each call moves a fixed SCROLL_SPEED, so a slide lasts a number of calls. From 0 to a
	/// stop at -15 it takes 15 calls.
	/// </summary>
	private void _UpdatePages(float deltaTime)
	{
		if (m_currPage != m_nextPage)
		{
			switch (m_nextPage)
			{
			case Page.START:
			{
				switch (m_currPage)
				{
				case Page.SETTINGS:
					_MovePageRight(0.0f);
					break;
				case Page.STATUS:
					_MovePageLeft(0.0f);
					break;
				}
			}
				break;

			case Page.SETTINGS:
				_MovePageLeft(m_leftExtent);
				break;
			case Page.STATUS:
				_MovePageRight(m_rightExtent);
				break;
			}
		}
	}

	/// <summary>
	/// Moves the camera left by SCROLL_SPEED and clamps onto the target once the camera reaches or
	/// passes it, completing the transition. Example: at x -14.5 heading for -15, the step gives
	/// -15.5, which is clamped to -15, and m_currPage becomes m_nextPage. If the target is not to
	/// the left of the camera, the first step already passes the test and the camera snaps to it.
	/// </summary>
	private void _MovePageLeft(float extents)
	{
		Vector3 temp = m_camera.transform.position;
		temp.x -= SCROLL_SPEED;

		if(temp.x <= extents)
		{
			temp.x = extents;
			m_currPage = m_nextPage;
		}

		m_camera.transform.position = temp;
	}

	/// <summary>
	/// Mirror of _MovePageLeft. The camera steps right and clamps once x is at or past the target;
	/// a target already to the left is reached on the first call.
	/// </summary>
	private void _MovePageRight(float extents)
	{
		Vector3 temp = m_camera.transform.position;
		temp.x += SCROLL_SPEED;

		if(temp.x >= extents)
		{
			temp.x = extents;
			m_currPage = m_nextPage;
		}

		m_camera.transform.position = temp;
	}

	///////////////////////////// BASE SCENE METHODS /////////////////////////////
	// Returns true if initialized
	public override bool IsInitialized
	{
		// True from the first _ShowTitleScreen onward, because no code sets m_state back to NONE.
		get { return m_state != State.NONE; }
	}

	// PURPOSE: To set up the title screen
	public override void Initialize()
	{
		// MANAGERS INITIALIZATIONS
		Main main = Main.Instance;
		// Main may be missing, leaving m_soundManager null; _PlayButtonClickSound and
		// _PlayPanelChangeSound check for that before playing.
		if(main != null)
		{
			m_soundManager = main.SoundManager;
		}

		m_sceneManager = SceneManager.Instance;
		m_dataManager = DataManager.Instance;
		m_uiManager = UIManager.Instance;

		// GET MAIN CAMERA
		if(Camera.main != null)
		{
			m_camera = Camera.main;
			// ViewportToWorldPoint(Vector3.right) maps the viewport's bottom-right corner (1,0)
			// into world space, and only its x is kept. The camera position is saved as well, so
			// OnDeactivate and OnReactivate can restore its y and z.
			m_screenX = m_camera.ViewportToWorldPoint(Vector3.right).x;
			m_camInitPos = m_camera.transform.position;
		}

		// LOAD TITLE PREFAB
		if(m_titlePrefab == null)
		{
			// Loaded only once. If the path does not resolve, _ShowTitleScreen instantiates
			// nothing, and the initializers that check m_titleGameObj return early.
			m_titlePrefab = Resources.Load(TITLE_PATH) as GameObject;
		}

		// Create Evolution Manager Hierarchy
		if(m_evoManagerObj == null)
		{
			// Created on the first Initialize only. The evolution manager feeds both the
			// start-page monster and the status bar texts.
			m_evoManagerObj = new GameObject(EVO_MANAGER_NAME);
			if(m_evoManagerObj != null)
			{
				m_evoManager = m_evoManagerObj.AddComponent<EvolutionManager>();

				if(m_evoManager != null)
				{
					m_evoManager.Initialize();
				}
			}
		}

		// SHOW TITLE SCREEN
		_ShowTitleScreen();
	}

	// PURPOSE: To play general button click sound
	private void _PlayButtonClickSound()
	{
		// Play sound
		if((m_soundManager == null) || (m_soundManager.ToggleSounds == false))
		{
			// Click sounds follow the SFX setting through ToggleSounds; _PlayPanelChangeSound
			// makes the same check.
			return;
		}
		else
		{
			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClicked, 0.0f);
		}
	}

	// PURPOSE: To play general page change sound
	private void _PlayPanelChangeSound()
	{
		// Play sound
		if((m_soundManager == null) || (m_soundManager.ToggleSounds == false))
		{
			return;
		}
		else
		{
			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange, 0.0f);
		}
	}

	// PURPOSE: To find new screen boundaries
	private void _InitializeBackground()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}

		// Initialize Left
		Transform leftBackground = m_titleGameObj.transform.FindChild(LEFT_BG_PATH);
		if(leftBackground != null)
		{
			Renderer bgRenderer = leftBackground.renderer;

			if(bgRenderer != null)
			{
				// Worked example: a left background with bounds.min.x -20 and m_screenX 5 gives
				// m_leftExtent -15. A camera centred at -15 then shows world x -20 to -10, so its
				// left edge meets the background's left edge.
				m_leftExtent = bgRenderer.bounds.min.x + m_screenX;
			}
		}

		// Initialize Right
		Transform rightBackground = m_titleGameObj.transform.FindChild(RIGHT_BG_PATH);
		if(rightBackground != null)
		{
			Renderer bgRenderer = rightBackground.renderer;

			if(bgRenderer != null)
			{
				// Mirror of the left stop: with bounds.max.x 20 and m_screenX 5, m_rightExtent is
				// 15, and the right edge of the view meets the background's right edge.
				m_rightExtent = bgRenderer.bounds.max.x - m_screenX;
			}
		}
	}

	///////////////////////////// START METHODS /////////////////////////////
	private void _InitializeStartPage()
	{
		_InitializeLogo();
		_InitializeMonster();
		_InitializePlayButton();
		_InitializeSettingsButton();
		_InitializeStatusButton();
	}

	/// <summary>
	/// Runs every ACTIVE frame whichever page is visible, so the logo, the monster and the start
	/// buttons keep animating while off screen.
	/// </summary>
	private void _UpdateStartPage(float deltaTime)
	{
		if(m_logoAnim != null)
		{
			m_logoAnim.Update(deltaTime);
		}

		// In case it evolves while it's on screen
		if(m_mosterEvolution != null)
		{
			m_mosterEvolution.Update(deltaTime);
		}

		if(m_playButton != null)
		{
			m_playButton.UpdateButton(deltaTime);
		}

		if(m_settingsButton != null)
		{
			m_settingsButton.UpdateButton(deltaTime);
		}

		if(m_statusButton != null)
		{
			m_statusButton.UpdateButton(deltaTime);
		}
	}

	/// <summary>
	/// Clears references after _HideTitleScreen has destroyed the title object. Only the monster
	/// evolution gets an explicit Destroy call here; the buttons are just dereferenced.
	/// </summary>
	private void _FinalizeStartPage()
	{
		m_playButton = null;
		m_settingsButton = null;
		m_statusButton = null;

		if(m_mosterEvolution != null)
		{
			m_mosterEvolution.Destroy();
			m_mosterEvolution = null;
		}
	}

	// Get file path of logo
	private string _GetLogoAnimPath(int num)
	{
		// Appends the frame number padded to two digits: 1 gives LOGO_ANIM_PATH followed by 01,
		// and 8 gives it followed by 08.
		return LOGO_ANIM_PATH + num.ToString("00");
	}

	private void _InitializeLogo()
	{
		// Load the Logo animation
		if(m_arrLogoAnimSprite == null)
		{
			// The sprites are loaded once and reused on every reactivation. Frames are requested
			// as i+1, so the numbering starts at 01. A frame that fails to load leaves a null
			// entry in the array.
			m_arrLogoAnimSprite = new Sprite[LOGO_ANIM_FRAME_COUNT];
			for(int i = 0; i < LOGO_ANIM_FRAME_COUNT; i++)
			{
				m_arrLogoAnimSprite[i] = Resources.Load<Sprite>(_GetLogoAnimPath(i+1));
			}
		}

		// Set up the animation hierarchy
		Transform logoTransform = m_titleGameObj.transform.FindChild(LOGO_ANIMATION);
		if(logoTransform != null)
		{
			SpriteRenderer logoRenderer = logoTransform.renderer as SpriteRenderer;
			if(logoRenderer != null)
			{
				m_logoAnim = new SpriteAnimator(logoRenderer, m_arrLogoAnimSprite,
					                            LOGO_ANIM_FPS);
				// A new animator is built and played on each _InitializeLogo, so the logo plays
				// once every time the title screen is shown or shown again.
				m_logoAnim.Type = SpriteAnimator.LoopType.ONCE;
				// Play on start
				m_logoAnim.Play();
			}
		}
	}

	private void _InitializeMonster()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}

		// Set monster parent
		m_monsterParent = m_titleGameObj.transform.FindChild(MONSTER_CHILD_PATH);

		_GetMonsterEvolution();
	}

	// Get the appropriate monster evolution on new game
	private void _GetMonsterEvolution()
	{
		// If any of these is null, do nothing
		if((m_monsterParent == null) || (m_evoManager == null) || (m_dataManager == null))
		{
			return;
		}

		// Remove old monster
		if(m_mosterEvolution != null)
		{
			// The old monster is destroyed before its replacement is fetched, so only one sits
			// under m_monsterParent. This runs both at page setup and after _ClearData resets the
			// save.
			m_mosterEvolution.Destroy();
		}

		// Get new monster
		m_mosterEvolution = m_evoManager.GetTitleMonster(m_monsterParent,
			                                             m_dataManager.HasNewEvolution);

		if(m_mosterEvolution != null)
		{
			m_mosterEvolution.Play();
		}
	}

	private void _InitializePlayButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}

		Transform playTransform = m_titleGameObj.transform.FindChild(PLAY_BUTTON_PATH);
		if(playTransform != null)
		{
			m_playButton = playTransform.gameObject.AddComponent<TapButton>();

			if(m_playButton != null)
			{
				m_playButton.Initialize();
				// Buttons here take two delegates. The start delegate plays the click and calls
				// OnPress, but only in ACTIVE state; the end delegate performs the action. The
				// other buttons below repeat this pattern.
				m_playButton.SetStartDelegate(_OnPlayButtonTap);
				m_playButton.SetEndDelegate(_StartGame);
			}
		}
	}

	private void _OnPlayButtonTap()
	{
		if(m_playButton == null)
		{
			return;
		}

		// The state check ignores presses while a dialog has moved m_state to CREDITS or INACTIVE.
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_playButton.OnPress();
		}
	}

	// Decide to go to tutorial or game
	private void _StartGame()
	{
		if ((m_sceneManager == null) || (m_dataManager == null))
		{
			return;
		}

		// IsSkipTutorial is what the tutorial toggle on the settings page writes. When it is true,
		// BGM stops and GameScene starts. Otherwise TutorialScene starts, with its music looping.
		if(m_dataManager.IsSkipTutorial)
		{
			m_sceneManager.SetCurrentSceneChild(new GameScene());
			if(m_soundManager != null)
			{
				m_soundManager.StopBGM();
			}
		}
		else
		{
			m_sceneManager.SetCurrentSceneChild(new TutorialScene());
			if(m_soundManager != null)
			{
				m_soundManager.PlayBGM(GameSoundManager.GameSoundName.TutorialMusic, 0.0f, true);
			}
		}
	}

	private void _InitializeSettingsButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}

		// Initialize position
		Transform settingsTransform = m_titleGameObj.transform.FindChild(SETTINGS_BUTTON_PATH);
		if(settingsTransform != null)
		{
			SpriteRenderer spriteRend = settingsTransform.GetComponent<SpriteRenderer>();
			if(spriteRend != null)
			{
				Vector3 position = settingsTransform.position;
				// Worked example: m_screenX 5 and a sprite half-width 0.5 give x = -5 × 0.95 + 0.5
				// = -4.25. The button's left edge is then at -4.75, five percent of the half-width
				// in from the left edge of the start view. y and z keep their prefab values.
				position.x = -m_screenX * ARROW_BUTTON_OFFSET + spriteRend.bounds.extents.x;
				settingsTransform.position = position;
			}

			m_settingsButton = settingsTransform.gameObject.AddComponent<PulsingTapButton>();
			if(m_settingsButton != null)
			{
				m_settingsButton.Initialize();
				m_settingsButton.SetStartDelegate(_OnSettingsButtonTap);
				m_settingsButton.SetEndDelegate(_GoToSettingsPage);
			}
		}
	}

	private void _OnSettingsButtonTap()
	{
		if(m_settingsButton == null)
		{
			return;
		}

		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_settingsButton.OnPress();
		}
	}

	private void _GoToSettingsPage()
	{
		_PlayPanelChangeSound();
		// Only requests the page. _UpdatePages slides the camera over the following frames, and
		// m_currPage stays START until the camera arrives.
		m_nextPage = Page.SETTINGS;
	}

	private void _InitializeStatusButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}

		// Initialize position
		Transform statusTransform = m_titleGameObj.transform.FindChild(STATUS_BUTTON_PATH);
		if(statusTransform != null)
		{
			SpriteRenderer spriteRend = statusTransform.GetComponent<SpriteRenderer>();
			if(spriteRend != null)
			{
				Vector3 position = statusTransform.position;
				// Mirror of the settings arrow: 5 × 0.95 − 0.5 = 4.25 puts the status button's
				// right edge at 4.75, near the right side of the start view.
				position.x = m_screenX * ARROW_BUTTON_OFFSET - spriteRend.bounds.extents.x;
				statusTransform.position = position;
			}

			m_statusButton = statusTransform.gameObject.AddComponent<PulsingTapButton>();
			if(m_statusButton != null)
			{
				m_statusButton.Initialize();
				m_statusButton.SetStartDelegate(_OnStatusButtonTap);
				m_statusButton.SetEndDelegate(_GoToStatusPage);
			}
		}
	}

	private void _OnStatusButtonTap()
	{
		if(m_statusButton == null)
		{
			return;
		}

		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_statusButton.OnPress();
		}
	}

	private void _GoToStatusPage()
	{
		_PlayPanelChangeSound();
		m_nextPage = Page.STATUS;
	}

	///////////////////////////// SETTINGS METHODS /////////////////////////////
	private void _InitializeSettingsPage()
	{
		// _InitializeSettings only moves the settings root. The dialog initializers only load
		// prefabs and find parents; the dialogs themselves are created when their buttons are
		// pressed.
		_InitializeSettings();
		_InitializeRightStartButton();
		_InitializeCreditsButton();
		_InitializeCreditsDialog();
		_InitializeClearDataButton();
		_InitializeClearDataDialog();
		_InitializeBgmButton();
		_InitializeSfxButton();
		_InitializeTutorialButton();
		_InitializePrivacyButton();
		_InitializeEulaButton();
	}

	private void _UpdateSettingsPage(float deltaTime)
	{
		if(m_rightStartButton != null)
		{
			m_rightStartButton.UpdateButton(deltaTime);		
		}

		if(m_creditsButton != null)
		{
			m_creditsButton.UpdateButton(deltaTime);
		}

		if(m_clearDataButton != null)
		{
			m_clearDataButton.UpdateButton(deltaTime);
		}

		if(m_bgmButton != null)
		{
			m_bgmButton.UpdateButton(deltaTime);
		}

		if(m_sfxButton != null)
		{
			m_sfxButton.UpdateButton(deltaTime);
		}

		if(m_tutorialButton != null)
		{
			m_tutorialButton.UpdateButton(deltaTime);
		}

		if(m_eulaButton != null)
		{
			m_eulaButton.UpdateButton(deltaTime);
		}

		if(m_privacyButton != null)
		{
			m_privacyButton.UpdateButton(deltaTime);
		}
	}

	private void _FinalizeSettingsPage()
	{
		// The credits dialog's hide call sets m_state to ACTIVE. When this runs from
		// _HideTitleScreen, that method sets INACTIVE afterwards, so the scene still ends up
		// inactive; that order has to be kept.
		m_rightStartButton = null;
		m_creditsButton = null;
		m_clearDataButton = null;
		m_bgmButton = null;
		m_sfxButton = null;
		m_tutorialButton = null;

		// Dialogs
		_HideCreditsDialog();
		_HideClearDataDialog();
	}

	// Set left boundary
	private void _InitializeSettings()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}

		// Initialize Position
		Transform settingsTransform = m_titleGameObj.transform.FindChild(SETTINGS_PATH);
		if(settingsTransform != null)
		{
			Vector3 position = settingsTransform.position;
			// The settings root is centred on the camera stop for its page, so its children are
			// laid out relative to the view the camera shows there.
			position.x = m_leftExtent;
			settingsTransform.position = position;
		}
	}

	// To go back to start page
	private void _InitializeRightStartButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		// Initialize position
		Transform startTransform = m_titleGameObj.transform.FindChild(RIGHT_START_BUTTON_PATH);
		if(startTransform != null)
		{
			SpriteRenderer spriteRend = startTransform.GetComponent<SpriteRenderer>();
			if(spriteRend != null)
			{
				Vector3 position = startTransform.position;
				// Example: m_leftExtent -15, m_screenX 5 and half-width 0.5 give -15 + 4.75 − 0.5
				// = -10.75. This arrow's right edge then sits near the right side of the settings
				// view, pointing back to the start page.
				position.x = m_leftExtent + m_screenX * ARROW_BUTTON_OFFSET 
				             - spriteRend.bounds.extents.x;
				startTransform.position = position;
			}
			
			m_rightStartButton = startTransform.gameObject.AddComponent<PulsingTapButton>();
			if(m_rightStartButton != null)
			{
				m_rightStartButton.Initialize();
				m_rightStartButton.SetStartDelegate(_OnRightStartButtonTap);
				m_rightStartButton.SetEndDelegate(_GoToStartPage);
			}
		}
	}
	
	private void _OnRightStartButtonTap()
	{
		if(m_rightStartButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_rightStartButton.OnPress();
		}
	}
	
	/// <summary>
	/// Shared by both back arrows and by Escape. It sets only the target; _UpdatePages chooses the
	/// direction from m_currPage.
	/// </summary>
	private void _GoToStartPage()
	{
		_PlayPanelChangeSound();
		m_nextPage = Page.START;
	}

	// CREDITS
	private void _InitializeCreditsButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform creditsTransform = m_titleGameObj.transform.FindChild(CREDITS_BUTTON_PATH);
		if(creditsTransform != null)
		{
			m_creditsButton = creditsTransform.gameObject.AddComponent<TapButton>();
			
			if(m_creditsButton != null)
			{
				m_creditsButton.Initialize();
				m_creditsButton.SetStartDelegate(_OnCreditsButtonTap);
				m_creditsButton.SetEndDelegate(_ShowCredits);
			}
		}
	}
	
	private void _OnCreditsButtonTap()
	{
		if(m_creditsButton == null)
		{
			return;
		}

		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_creditsButton.OnPress();
		}
	}
	
	private void _ShowCredits()
	{
		_ShowCreditsDialog();
	}

	private void _InitializeCreditsDialog()
	{
		// If Credits Dialog hasn't been loaded yet, load it
		if (m_creditsDialogPrefab == null)
		{
			m_creditsDialogPrefab = Resources.Load<GameObject>(CREDITS_DIALOG_PREFAB_PATH);
		}

		// If Title Scene Object doesn't exist, do nothing
		if (m_titleGameObj == null)
		{
			return;
		}

		// Get Credits Dialog Parent
		m_creditsParent = m_titleGameObj.transform.FindChild(CREDITS_DIALOG_PATH);
	}

	private void _ShowCreditsDialog()
	{
		// Show only when credits dialog prefab exists and parent transform exists
		if (m_creditsDialogObj != null || m_creditsDialogPrefab == null)
		{
			return;
		}

		// Make sure we found the parent
		if (m_creditsParent != null)
		{
			m_creditsDialogObj = GameObject.Instantiate(m_creditsDialogPrefab) as GameObject;
			if (m_creditsDialogObj != null)
			{
				// Initialize dialog object
				m_creditsDialogObj.transform.parent = m_creditsParent;
				m_creditsDialogObj.transform.localPosition = Vector3.zero;
				// Get credits dialog
				m_creditsDialog = m_creditsDialogObj.AddComponent<CreditsDialog>();
				if(m_creditsDialog != null)
				{
					// Initialize and show 
					m_creditsDialog.Initialize();
					m_creditsDialog.SetCloseDelegate(_HideCreditsDialog);
					m_creditsDialog.ShowDialog();
				}
			}
		}

		// CREDITS stops Update's paging and button updates, and makes Escape call
		// _HideCreditsDialog.
		m_state = State.CREDITS;
	}

	private void _HideCreditsDialog()
	{
		// Reached from the dialog's close delegate, from Escape and from _FinalizeSettingsPage. It
		// clears both references and returns m_state to ACTIVE.
		ResourceLib.SafeDestroy(ref m_creditsDialogObj);
		m_creditsDialogObj = null;
		m_creditsDialog = null;
		m_state = State.ACTIVE;
	}

	// CLEAR DATA
	private void _InitializeClearDataButton()
	{
		// Get Enable sprite
		if (m_clearDataEnable == null)
		{
			m_clearDataEnable = Resources.Load<Sprite>(CLEAR_DATA_ENABLE_PATH);
		}
		// Get Disable sprite
		if (m_clearDataDisable == null)
		{
			m_clearDataDisable = Resources.Load<Sprite>(CLEAR_DATA_DISABLE_PATH);
		}
		// If Title Scene Object doesn't exist, do nothing
		if (m_titleGameObj != null)
		{
			// Initialize Button
			Transform clearDataTransform = m_titleGameObj.transform.FindChild(CLEAR_DATA_BUTTON_PATH);
			if (clearDataTransform != null)
			{
				m_clearDataButton = clearDataTransform.gameObject.AddComponent<ToggleButton>();
				if (m_clearDataButton != null)
				{
					// Start the button disabled if it's a new game
					bool toggle = false;
					if (m_dataManager != null)
					{
						// CheckIfNewGame true means there is no data to clear. The button then
						// starts in its off state, and _OnClearDataButtonTap ignores presses until
						// a save exists.
						toggle = !m_dataManager.CheckIfNewGame();
					}

					m_clearDataButton.Initialize(toggle, m_clearDataEnable, m_clearDataDisable);
					m_clearDataButton.SetStartDelegate(_OnClearDataButtonTap);
					m_clearDataButton.SetEndDelegate(_ShowClearDataDialog);
				}
			}
		}
	}

	private void _OnClearDataButtonTap()
	{
		// Check if data manager and clear data object has been set
		if ((m_dataManager == null) || (m_clearDataButton == null))
		{
			return;
		}

		// Check conditions
		if (m_state == State.ACTIVE && !m_dataManager.CheckIfNewGame())
		{
			_PlayButtonClickSound();
			m_clearDataButton.OnPress();
		}
	}

	private void _InitializeClearDataDialog()
	{
		// If Clear Data Dialog hasn't been loaded yet, load it
		if (m_clearDataPrefab == null)
		{
			m_clearDataPrefab = Resources.Load<GameObject>(CLEAR_DATA_PREFAB_PATH);
		}

		// If Title Scene Object doesn't exist, do nothing
		if (m_titleGameObj == null)
		{
			return;
		}
		
		// Get Clear Data Dialog Parent
		m_clearDataParent = m_titleGameObj.transform.FindChild(CLEAR_DATA_DIALOG_PATH);
	}

	private void _ShowClearDataDialog()
	{
		// Show only when clear data dialog prefab exists and parent transform exists
		if (m_clearDataObj != null || m_clearDataPrefab == null)
		{
			return;
		}
		
		// Make sure we found the parent
		if (m_clearDataParent != null)
		{
			m_clearDataObj = GameObject.Instantiate(m_clearDataPrefab) as GameObject;
			if (m_clearDataObj != null)
			{
				// Initialize dialog object
				m_clearDataObj.transform.parent = m_clearDataParent;
				m_clearDataObj.transform.localPosition = Vector3.zero;
				// Get clear data dialog
				m_clearDataDialog = m_clearDataObj.AddComponent<ClearDataDialog>();
				if(m_clearDataDialog != null)
				{
					// Initialize and show 
					m_clearDataDialog.Initialize();
					m_clearDataDialog.SetDelegate(_ClearDataDialogResult);
					m_clearDataDialog.ShowDialog();
				}
			}
		}

		// INACTIVE stops all of Update's input and page work until _ClearDataDialogResult restores
		// ACTIVE, and Escape has no case for it.
		m_state = State.INACTIVE;
	}

	private void _HideClearDataDialog()
	{
		ResourceLib.SafeDestroy(ref m_clearDataObj);
		m_clearDataObj = null;
		// Unlike _HideCreditsDialog, this does not change m_state. _ClearDataDialogResult sets
		// ACTIVE itself, and _HideTitleScreen sets INACTIVE after the finalizers.
		m_clearDataDialog = null;
	}

	// Clearing data given result from Clear dialog
	private void _ClearDataDialogResult(bool clearData)
	{
		if (clearData)
		{
			if(m_clearDataButton != null)
			{
				// The button is toggled and data cleared only when the player confirms. A cancel
				// just closes the dialog and reactivates the scene.
				m_clearDataButton.Toggle();
			}
			_ClearData();
		}
		else
		{
			// Do nothing
		}
		

		_HideClearDataDialog();
		m_state = State.ACTIVE;
	}

	// Clear data and refresh the title monster
	private void _ClearData()
	{
		if (m_dataManager == null)
		{
			return;
		}

		// Resets, rebuilds the start-page monster from the reset data, then saves. The monster is
		// therefore fetched from the in-memory state before it is written.
		m_dataManager.ResetData();
		_GetMonsterEvolution();
		m_dataManager.Save();
	}

	// BGM
	private void _InitializeBgmButton()
	{
		// Load Bgm sprites
		if (m_bgmEnable == null)
		{
			m_bgmEnable = Resources.Load<Sprite>(BGM_ENABLE_PATH);
		}
		if (m_bgmDisable == null)
		{
			m_bgmDisable = Resources.Load<Sprite>(BGM_DISABLE_PATH);
		}


		if (m_titleGameObj != null)
		{
			// Initialize button
			Transform bgmTransform = m_titleGameObj.transform.FindChild(BGM_BUTTON_PATH);
			if (bgmTransform != null)
			{
				// Initialize toggle
				m_bgmButton = bgmTransform.gameObject.AddComponent<ToggleButton>();
				if (m_bgmButton != null)
				{
					// true means music on. The saved setting is pushed to the sound manager here,
					// so it takes effect every time the title screen is built, not only after a
					// press.
					bool toggle = _GetBgmToggle();
					m_bgmButton.Initialize(toggle, m_bgmEnable, m_bgmDisable);
					m_bgmButton.SetStartDelegate(_OnBgmButtonTap);
					m_bgmButton.SetEndDelegate(_ToggleBgm);

					// Apply the saved music setting
					m_soundManager.ToggleBGMOnOff(toggle);
				}
			}
		}
	}

	/// <summary>
	/// Prefers the saved mute flag. It falls back to the sound manager's current state only without
	/// a data manager, and to off when neither exists.
	/// </summary>
	private bool _GetBgmToggle()
	{
		bool toggle = false;

		if (m_dataManager != null)
		{
			toggle = !m_dataManager.IsMusicMuted;
		}
		else if (m_soundManager != null)
		{
			toggle = m_soundManager.ToggleBGM;
		}

		return toggle;
	}
	
	private void _OnBgmButtonTap()
	{
		if(m_bgmButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			// Toggling in the start delegate, before OnPress, means _ToggleBgm reads the new
			// IsToggled value when the press ends. The SFX, tutorial, high score and cookie
			// buttons follow the same order.
			m_bgmButton.Toggle();
			m_bgmButton.OnPress();
		}
	}

	private void _ToggleBgm()
	{
		if ((m_bgmButton == null) || (m_dataManager == null) || (m_soundManager == null))
		{
			return;
		}

		// Toggle music
		bool isToggled = m_bgmButton.IsToggled;
		m_soundManager.ToggleBGMOnOff(isToggled);

		// The saved flag is read back from the sound manager, so the stored value matches what
		// ToggleBGMOnOff applied.
		m_dataManager.IsMusicMuted = !m_soundManager.ToggleBGM;
		m_dataManager.Save();

		// Switching music on restarts the looping main-menu track only if the BGM AudioSource is
		// silent, so a track that is already playing is not restarted.
		if(isToggled && !m_soundManager.BGMGameObject.GetComponent<AudioSource>().isPlaying)
		{
			m_soundManager.PlayBGM(GameSoundManager.GameSoundName.MainMenu, 0.0f, true);
		}
	}

	// SFX
	private void _InitializeSfxButton()
	{
		// Load Sfx sprites
		if (m_sfxEnable == null)
		{
			m_sfxEnable = Resources.Load<Sprite>(SFX_ENABLE_PATH);
		}
		if (m_sfxDisable == null)
		{
			m_sfxDisable = Resources.Load<Sprite>(SFX_DISABLE_PATH);
		}
		
		if (m_titleGameObj != null)
		{
			// Initialize button
			Transform sfxTransform = m_titleGameObj.transform.FindChild(SFX_BUTTON_PATH);
			if (sfxTransform != null)
			{
				// Initialize toggle
				m_sfxButton = sfxTransform.gameObject.AddComponent<ToggleButton>();
				if (m_sfxButton != null)
				{
					bool toggle = _GetSfxToggle();
					// The saved SFX setting reaches the sound manager here, and
					// _PlayButtonClickSound and _PlayPanelChangeSound check it through
					// ToggleSounds.
					m_soundManager.ToggleSound(toggle);
					m_sfxButton.Initialize(toggle, m_sfxEnable, m_sfxDisable);
					m_sfxButton.SetStartDelegate(_OnSfxButtonTap);
					m_sfxButton.SetEndDelegate(_ToggleSfx);
				}
			}
		}
	}

	private bool _GetSfxToggle()
	{
		bool toggle = false;

		if (m_dataManager != null)
		{
			toggle = !m_dataManager.IsSFXMuted;
		}
		else if (m_soundManager != null)
		{
			toggle = m_soundManager.ToggleSounds;
		}

		return toggle;
	}
	
	private void _OnSfxButtonTap()
	{
		if(m_sfxButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			// No click is played at press time. _ToggleSfx plays it after the new setting is
			// applied, so switching SFX on is confirmed by a click and switching it off is silent.
			m_sfxButton.Toggle();
			m_sfxButton.OnPress();
		}
	}

	private void _ToggleSfx()
	{
		if ((m_sfxButton == null) || (m_dataManager == null) || (m_soundManager == null))
		{
			return;
		}
		
		// Toggle sounds
		bool isToggled = m_sfxButton.IsToggled;
		m_soundManager.ToggleSound(isToggled);

		m_dataManager.IsSFXMuted = !m_soundManager.ToggleSounds;
		m_dataManager.Save();

		if(isToggled)
		{
			_PlayButtonClickSound();
		}
	}

	// Tutorial
	private void _InitializeTutorialButton()
	{
		// Load Tutorial sprites
		if (m_tutorialEnable == null)
		{
			m_tutorialEnable = Resources.Load<Sprite>(TUTORIAL_ENABLE_PATH);
		}
		if (m_tutorialDisable == null)
		{
			m_tutorialDisable = Resources.Load<Sprite>(TUTORIAL_DISABLE_PATH);
		}
		
		
		if (m_titleGameObj != null)
		{
			// Initialize button
			Transform tutorialTransform = m_titleGameObj.transform.FindChild(TUTORIAL_BUTTON_PATH);
			if (tutorialTransform != null)
			{
				// Initialize toggle
				m_tutorialButton = tutorialTransform.gameObject.AddComponent<ToggleButton>();
				if (m_tutorialButton != null)
				{
					bool toggle = _GetTutorialToggle();
					m_tutorialButton.Initialize(toggle, m_tutorialEnable, m_tutorialDisable);
					m_tutorialButton.SetStartDelegate(_OnTutorialButtonTap);
					m_tutorialButton.SetEndDelegate(_ToggleTutorial);
				}
			}
		}
	}

	private bool _GetTutorialToggle()
	{
		// Defaults to on when there is no data manager. On means the tutorial is not skipped.
		bool toggle = true;

		if (m_dataManager != null)
		{
			toggle = !m_dataManager.IsSkipTutorial;
		}

		return toggle;
	}

	private void _OnTutorialButtonTap()
	{
		if(m_tutorialButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_tutorialButton.Toggle();
			m_tutorialButton.OnPress();
		}
	}

	private void _ToggleTutorial()
	{
		// Check if data manager and tutorial button has been set
		if ((m_dataManager == null) || (m_tutorialButton == null))
		{
			return;
		}

		// The mapping is inverted: button on gives IsSkipTutorial false, and _StartGame then opens
		// TutorialScene.
		m_dataManager.IsSkipTutorial = !m_tutorialButton.IsToggled;
		m_dataManager.Save();
	}

	// EULA
	private void _InitializeEulaButton()
	{
		if (m_titleGameObj == null)
		{
			return;
		}

		// The EULA and privacy buttons share one URLOpener. Whichever initializer runs first
		// creates it, and it is kept across reactivations.
		if (m_urlOpener == null)
		{
			m_urlOpener = new URLOpener();
		}

		// Initialize button
		Transform eulaTransform = m_titleGameObj.transform.FindChild(EULA_BUTTON_PATH);
		if (eulaTransform != null)
		{
			m_eulaButton = eulaTransform.gameObject.AddComponent<TapButton>();
			if (m_eulaButton != null)
			{
				m_eulaButton.Initialize();
				m_eulaButton.SetStartDelegate(_OnEulaButtonTap);
				m_eulaButton.SetEndDelegate(_ShowEula);
			}
		}
	}

	private void _OnEulaButtonTap()
	{
		if(m_eulaButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_eulaButton.OnPress();
		}
	}

	private void _ShowEula()
	{
		if (m_urlOpener != null)
		{
			m_urlOpener.OpenURL(EULA_URL);
		}
	}

	// Privacy Policy
	private void _InitializePrivacyButton()
	{
		if (m_titleGameObj == null)
		{
			return;
		}

		if (m_urlOpener == null)
		{
			m_urlOpener = new URLOpener();
		}
		
		// Initialize button
		Transform privacyTransform = m_titleGameObj.transform.FindChild(PRIVACY_BUTTON_PATH);
		if (privacyTransform != null)
		{
			m_privacyButton = privacyTransform.gameObject.AddComponent<TapButton>();
			if (m_privacyButton != null)
			{
				m_privacyButton.Initialize();
				m_privacyButton.SetStartDelegate(_OnPrivacyButtonTap);
				m_privacyButton.SetEndDelegate(_ShowPrivacyPolicy);
			}
		}
	}

	private void _OnPrivacyButtonTap()
	{
		if(m_privacyButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_privacyButton.OnPress();
		}
	}

	private void _ShowPrivacyPolicy()
	{
		if (m_urlOpener != null)
		{
			m_urlOpener.OpenURL(PRIVACY_POLICY_URL);
		}
	}

	///////////////////////////// STATUS METHODS /////////////////////////////
	private void _InitializeStatusPage()
	{
		_InitializeLeftStartButton();
		_InitializeHighScoreButton();
		_InitializeTotalCookieButton();
		_InitializeSparkle();
		_InitializeStatusBar();
	}

	private void _UpdateStatusPage(float deltaTime)
	{
		if(m_leftStartButton != null)
		{
			m_leftStartButton.UpdateButton(deltaTime);		
		}

		if(m_highScoreButton != null)
		{
			m_highScoreButton.UpdateButton(deltaTime);
		}

		if(m_highScorePopUp != null)
		{
			m_highScorePopUp.Update(deltaTime);
		}

		if(m_totalCookieButton != null)
		{
			m_totalCookieButton.UpdateButton(deltaTime);
		}

		if(m_totalCookiePopUp != null)
		{
			m_totalCookiePopUp.Update(deltaTime);
		}

		if(m_cookieSparkleLarge != null)
		{
			m_cookieSparkleLarge.Update(deltaTime);
		}

		if(m_cookieSparkleSmall != null)
		{
			m_cookieSparkleSmall.Update(deltaTime);
		}

		if(m_trophySparkleLarge != null)
		{
			m_trophySparkleLarge.Update(deltaTime);
		}

		if(m_trophySparkleSmall != null)
		{
			m_trophySparkleSmall.Update(deltaTime);
		}

		// The texts are refreshed every ACTIVE frame, so score, cookie and monster values changed
		// elsewhere, such as by a data reset, show up without rebuilding the page.
		if((m_highScoreText != null) && (m_dataManager != null))
		{
			m_highScoreText.text = m_dataManager.Score.ToString();
		}

		if((m_totalCookieText != null) && (m_dataManager != null))
		{
			m_totalCookieText.text = m_dataManager.TotalChocoCookies.ToString();
		}

		// Update cookie exp bar
		if((m_monsterExpBar != null) && (m_evoManager != null))
		{
			m_monsterExpBar.Value = m_evoManager.CurrentCookiePercentage;
		}

		if((m_monsterExpText != null) && (m_evoManager != null))
		{
			// Near the top level the count is replaced by a fixed string. With MaxMonsterLevel 5,
			// levels 4 and above show the string, and level 3 still shows CookiesBeforeEvolution.
			if(m_evoManager.MonsterLevel >= m_evoManager.MaxMonsterLevel - 1)
			{
				m_monsterExpText.text = "??????";
			}
			else
			{
				m_monsterExpText.text = m_evoManager.CookiesBeforeEvolution.ToString();
			}
		}

		if((m_monsterTitleText != null) && (m_evoManager != null))
		{
			m_monsterTitleText.text = m_evoManager.MonsterName;
		}
	}

	private void _FinalizeStatusPage()
	{
		m_leftStartButton = null;
		m_highScoreButton = null;
		m_highScorePopUp = null;
		m_highScoreText = null;
		m_totalCookieButton = null;
		m_totalCookiePopUp = null;
		m_totalCookieText = null;
		m_cookieSparkleLarge = null;
		m_cookieSparkleSmall = null;
		m_trophySparkleLarge = null;
		m_trophySparkleSmall = null;
		m_monsterExpBar = null;
		m_monsterExpText = null;
		m_monsterTitleText = null;
	}

	private void _InitializeLeftStartButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		// Initialize position
		Transform startTransform = m_titleGameObj.transform.FindChild(LEFT_START_BUTTON_PATH);
		if(startTransform != null)
		{
			SpriteRenderer spriteRend = startTransform.GetComponent<SpriteRenderer>();
			if(spriteRend != null)
			{
				Vector3 position = startTransform.position;
				// Mirror of the settings-page arrow: with m_rightExtent 15, 15 − 4.75 + 0.5 =
				// 10.75 puts this button near the left side of the status view.
				position.x = m_rightExtent - m_screenX * ARROW_BUTTON_OFFSET 
				             + spriteRend.bounds.extents.x;
				startTransform.position = position;
			}
			
			m_leftStartButton = startTransform.gameObject.AddComponent<PulsingTapButton>();
			if(m_leftStartButton != null)
			{
				m_leftStartButton.Initialize();
				m_leftStartButton.SetStartDelegate(_OnLeftStartButtonPress);
				m_leftStartButton.SetEndDelegate(_GoToStartPage);
			}
		}
	}

	private void _OnLeftStartButtonPress()
	{
		if(m_leftStartButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_leftStartButton.OnPress();
		}
	}

	private void _InitializeHighScoreButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform highScoreTransform = m_titleGameObj.transform.FindChild(HIGH_SCORE_BUTTON_PATH);
		if(highScoreTransform != null)
		{
			m_highScoreButton = highScoreTransform.gameObject.AddComponent<ToggleButton>();
			
			if(m_highScoreButton != null)
			{
				m_highScoreButton.Initialize(true);
				m_highScoreButton.SetStartDelegate(_OnHighScoreButtonTap);
				m_highScoreButton.SetEndDelegate(_ToggleHighScorePopUp);
			}
		}
		
		_InitializeHighScorePopUp();
		_InitializeHighScoreText();
	}
	
	private void _OnHighScoreButtonTap()
	{
		if(m_highScoreButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_highScoreButton.Toggle();
			m_highScoreButton.OnPress();
		}
	}
	
	private void _ToggleHighScorePopUp()
	{
		if(m_highScoreButton == null || m_highScorePopUp == null)
		{
			return;
		}
		
		// Each completed press alternates Show and Hide, because the start delegate flips
		// IsToggled before this end delegate reads it.
		if(m_highScoreButton.IsToggled)
		{
			m_highScorePopUp.Show();
		}
		else
		{
			m_highScorePopUp.Hide();
		}
	}
	
	private void _InitializeHighScorePopUp()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform popUpTransform = m_titleGameObj.transform.FindChild(HIGH_SCORE_POP_UP_PATH);
		if(popUpTransform != null)
		{
			// Scaler and PopUp are created with new rather than added as components.
			// _UpdateStatusPage advances each pop-up every frame.
			Scaler popUpScaler = new Scaler(popUpTransform);
			
			if(popUpScaler != null)
			{
				m_highScorePopUp = new PopUp(popUpScaler);
				m_highScorePopUp.SetShowDelegate(_OnShowHighScorePopUp);
				m_highScorePopUp.SetHideDelegate(_OnHideHighScorePopUp);
			}
		}
	}
	
	private void _OnShowHighScorePopUp()
	{
	}
	
	private void _OnHideHighScorePopUp()
	{
	}

	private void _InitializeHighScoreText()
	{
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform textTransform = m_titleGameObj.transform.FindChild(HIGH_SCORE_TEXT_PATH);
		if(textTransform != null)
		{
			m_highScoreText = textTransform.GetComponent<TextMesh>();
		}
	}
	
	private void _InitializeTotalCookieButton()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform totalCookieTransform = m_titleGameObj.transform.FindChild(TOTAL_COOKIE_BUTTON_PATH);
		if(totalCookieTransform != null)
		{
			m_totalCookieButton = totalCookieTransform.gameObject.AddComponent<ToggleButton>();
			
			if(m_totalCookieButton != null)
			{
				m_totalCookieButton.Initialize(true);
				m_totalCookieButton.SetStartDelegate(_OnTotalCookieButtonTap);
				m_totalCookieButton.SetEndDelegate(_ToggleTotalCookiePopUp);
			}
		}
		
		_InitializeTotalCookiePopUp();
		_InitializeTotalCookieText();
	}
	
	private void _OnTotalCookieButtonTap()
	{
		if(m_totalCookieButton == null)
		{
			return;
		}
		
		if(m_state == State.ACTIVE)
		{
			_PlayButtonClickSound();
			m_totalCookieButton.Toggle();
			m_totalCookieButton.OnPress();
		}
	}
	
	private void _ToggleTotalCookiePopUp()
	{
		if(m_totalCookieButton == null || m_totalCookiePopUp == null)
		{
			return;
		}
		
		if(m_totalCookieButton.IsToggled)
		{
			m_totalCookiePopUp.Show();
		}
		else
		{
			m_totalCookiePopUp.Hide();
		}
	}
	
	private void _InitializeTotalCookiePopUp()
	{
		// if title game object not initialized, do nothing
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform popUpTransform = m_titleGameObj.transform.FindChild(TOTAL_COOKIE_POP_UP_PATH);
		if(popUpTransform != null)
		{
			Scaler popUpScaler = new Scaler(popUpTransform);
			
			if(popUpScaler != null)
			{
				m_totalCookiePopUp = new PopUp(popUpScaler);
				m_totalCookiePopUp.SetShowDelegate(_OnShowTotalCookiePopUp);
				m_totalCookiePopUp.SetHideDelegate(_OnHideTotalCookiePopUp);
			}
		}
	}
	
	private void _OnShowTotalCookiePopUp()
	{
	}
	
	private void _OnHideTotalCookiePopUp()
	{
	}

	private void _InitializeTotalCookieText()
	{
		if(m_titleGameObj == null)
		{
			return;
		}
		
		Transform textTransform = m_titleGameObj.transform.FindChild(TOTAL_COOKIE_TEXT_PATH);
		if(textTransform != null)
		{
			m_totalCookieText = textTransform.GetComponent<TextMesh>();
		}
	}

	// Sparkle
	private void _InitializeSparkle()
	{
		if(m_arrSparkleSprite == null)
		{
			// LoadAll returns all sprites found under the path as one array. It is loaded once,
			// and all four sparkle animators share it.
			m_arrSparkleSprite = Resources.LoadAll<Sprite>(SPARKLE_PATH);
		}

		_InitializeCookieSparkle();
		_InitializeTrophySparkle();
	}

	private void _InitializeCookieSparkle()
	{
		// Make sure title game object exists and sprite array exists
		if((m_titleGameObj == null) || (m_arrSparkleSprite == null))
		{
			return;
		}

		// Create large sparkle
		Transform cookieSparkleLarge = m_titleGameObj.transform.FindChild(COOKIE_SPARKLE_LARGE);
		if(cookieSparkleLarge != null)
		{
			SpriteRenderer largeRenderer = cookieSparkleLarge.renderer as SpriteRenderer;
			if(largeRenderer != null)
			{
				// The large and small sparkles share the sprite array, frame rate and BOUNCE mode
				// but differ in the last argument: Length − 2 for the large sparkle and 0 for the
				// small one, for example 10 and 0 for a 12-sprite sheet. The trophy sparkles below
				// repeat this split.
				m_cookieSparkleLarge = new SpriteAnimator(largeRenderer, m_arrSparkleSprite, 
				                             	          SPARKLE_FPS, 
				                           	              m_arrSparkleSprite.Length - 2);
				m_cookieSparkleLarge.Type = SpriteAnimator.LoopType.BOUNCE;
				m_cookieSparkleLarge.Play();
			}
		}
		// Create small sparkle
		Transform cookieSparkleSmall = m_titleGameObj.transform.FindChild(COOKIE_SPARKLE_SMALL);
		if(cookieSparkleSmall != null)
		{
			SpriteRenderer smallRenderer = cookieSparkleSmall.renderer as SpriteRenderer;
			if(smallRenderer != null)
			{
				m_cookieSparkleSmall = new SpriteAnimator(smallRenderer, m_arrSparkleSprite,
				                                     	  SPARKLE_FPS,  0);
				m_cookieSparkleSmall.Type = SpriteAnimator.LoopType.BOUNCE;
				m_cookieSparkleSmall.Play();
			}
		}
	}

	private void _InitializeTrophySparkle()
	{
		// Make sure title game object exists and sprite array exists
		if((m_titleGameObj == null) || (m_arrSparkleSprite == null))
		{
			return;
		}
		
		// Create large sparkle
		Transform trophySparkleLarge = m_titleGameObj.transform.FindChild(TROPHY_SPARKLE_LARGE);
		if(trophySparkleLarge != null)
		{
			SpriteRenderer largeRenderer = trophySparkleLarge.renderer as SpriteRenderer;
			if(largeRenderer != null)
			{
				m_trophySparkleLarge = new SpriteAnimator(largeRenderer, m_arrSparkleSprite, 
				                                     	  SPARKLE_FPS, 
				                                 	      m_arrSparkleSprite.Length - 2);
				m_trophySparkleLarge.Type = SpriteAnimator.LoopType.BOUNCE;
				m_trophySparkleLarge.Play();
			}
		}
		// Create small sparkle
		Transform trophySparkleSmall = m_titleGameObj.transform.FindChild(TROPHY_SPARKLE_SMALL);
		if(trophySparkleSmall != null)
		{
			SpriteRenderer smallRenderer = trophySparkleSmall.renderer as SpriteRenderer;
			if(smallRenderer != null)
			{
				m_trophySparkleSmall = new SpriteAnimator(smallRenderer, m_arrSparkleSprite,
				                                     	  SPARKLE_FPS,  0);
				m_trophySparkleSmall.Type = SpriteAnimator.LoopType.BOUNCE;
				m_trophySparkleSmall.Play();
			}
		}
	}

	// Positions the status bar and sets up its texts and bar
	private void _InitializeStatusBar()
	{
		if(m_titleGameObj == null)
		{
			return;
		}

		// Initialize Position
		Transform statusBar = m_titleGameObj.transform.FindChild(STATUS_BAR_PATH);
		if(statusBar != null)
		{
			Vector3 position = statusBar.position;
			// Centred on the status camera stop, as the settings root is centred on m_leftExtent.
			position.x = m_rightExtent;
			statusBar.position = position;
		}

		// Intialize Monster Title
		_InitializeMonsterTitleText();
		// Each of these three initializers also requires m_evoManager, because _UpdateStatusPage
		// fills the bar and texts from it.
		_InitializeMonsterExpText();
		_InitializeMonsterExpBar();
	}

	private void _InitializeMonsterExpBar()
	{
		// Make sure title game object exists and evolution manager exists
		if((m_titleGameObj == null) || (m_evoManager == null))
		{
			return;
		}

		// Initialize bar
		Transform expBarTransform = m_titleGameObj.transform.FindChild(MONSTER_EXP_BAR_PATH);
		if(expBarTransform != null)
		{
			m_monsterExpBar = expBarTransform.gameObject.AddComponent<ProgressBar>();
			if(m_monsterExpBar != null)
			{
				m_monsterExpBar.Initialize(ProgressBar.Alignment.HORIZONTAL);
			}
		}
	}

	private void _InitializeMonsterExpText()
	{
		// Make sure title game object exists and evolution manager exists
		if((m_titleGameObj == null) || (m_evoManager == null))
		{
			return;
		}
		
		// Initialize text
		Transform textTransform = m_titleGameObj.transform.FindChild(MONSTER_EXP_TEXT);
		if(textTransform != null)
		{
			m_monsterExpText = textTransform.GetComponent<TextMesh>();
		}
	}

	private void _InitializeMonsterTitleText()
	{
		// Make sure title game object exists and evolution manager exists
		if((m_titleGameObj == null) || (m_evoManager == null))
		{
			return;
		}
		
		// Initialize text
		Transform textTransform = m_titleGameObj.transform.FindChild(MONSTER_TITLE_TEXT);
		if(textTransform != null)
		{
			m_monsterTitleText = textTransform.GetComponent<TextMesh>();
		}
	}

	// Called on deactivate
	public override void OnDeactivate()
	{
		// Cleanup
		_HideTitleScreen();

		// Reset camera
		if(m_camera != null)
		{
			// The camera returns to its starting position for whichever scene comes next.
			// m_currPage is kept, so OnReactivate can return to the same page.
			m_camera.transform.position = m_camInitPos;
		}
	}

	// Called On Reactivate
	public override void OnReactivate()
	{
		// Setup
		_ShowTitleScreen();

		// Reset camera pos
		if(m_camera != null)
		{
			// After rebuilding the title object, the camera snaps straight to the current page's
			// stop with no slide, keeping y and z from m_camInitPos.
			switch(m_currPage)
			{
			case Page.START:
				m_camera.transform.position = m_camInitPos;
				break;
			case Page.SETTINGS:
			{
				Vector3 position = m_camInitPos;
				position.x = m_leftExtent;
				m_camera.transform.position = position;
			}
				break;
			case Page.STATUS:
			{
				Vector3 position = m_camInitPos;
				position.x = m_rightExtent;
				m_camera.transform.position = position;
			}
				break;
			}
		}
	}

	// PURPOSE: To create the title screen object if needed and set up its pages
	private void _ShowTitleScreen()
	{
		// INSTANTIATE PREFAB IF IT HASN'T BEEN INITIALIZED YET
		if((m_titleGameObj == null) && (m_titlePrefab != null))
		{
			// Instantiated only when no title object exists, which is on the first show and after
			// OnDeactivate destroyed it; main-menu music starts only in that case. The background
			// is measured before the pages because the settings and status layouts use
			// m_leftExtent and m_rightExtent.
			m_titleGameObj = GameObject.Instantiate(m_titlePrefab) as GameObject;
			if(m_titleGameObj != null)
			{
				m_soundManager.PlayBGM(GameSoundManager.GameSoundName.MainMenu, 0.0f, true);
			}
		}

		// INITIALIZE BACKGROUND
		_InitializeBackground();

		// INITIALIZE START PAGE
		_InitializeStartPage();

		// INITIALIZE SETTINGS PAGE
		_InitializeSettingsPage();
		
		// INITIALIZE STATUS PAGE
		_InitializeStatusPage();

		// SET STATUS TO ACTIVE
		m_state = State.ACTIVE;
	}

	// PURPOSE: To deactivate the title screen object
	private void _HideTitleScreen()
	{
		// Destroy Title Game Object
		ResourceLib.SafeDestroy(ref m_titleGameObj);

		// FINALIZE START PAGE
		_FinalizeStartPage();

		// FINALIZE SETTINGS PAGE
		_FinalizeSettingsPage();

		// FINALIZE STATUS PAGE
		_FinalizeStatusPage();

		// SET STATUS TO INACTIVE
		m_state = State.INACTIVE;
	}

	public override void Update(float deltaTime)
	{
		// HANDLE ESCAPE
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape on the start page quits the application. On either side page it returns to
			// START, and in CREDITS it closes the dialog; INACTIVE has no case, so Escape is
			// ignored while the clear-data dialog is open.
			switch(m_state)
			{
			case State.ACTIVE:
			{
				switch(m_currPage)
				{
				case Page.START:
					
					// Quit the game
					Application.Quit();
					break;
				case Page.STATUS:
					
					// Go to origin start page
					_GoToStartPage();
					break;
				case Page.SETTINGS:
					
					// Go to origin start page
					_GoToStartPage();
					break;
				}
			}
				break;
			case State.CREDITS:
			{
				_HideCreditsDialog();
			}
				break;
			}
		}

		switch (m_state)
		{
		case State.ACTIVE:
		{
			// Input is read before _UpdatePages, so a swipe or button released this frame starts
			// the camera moving in the same frame. All three pages update whichever one is
			// visible.
			_CheckTitleInput();

			_UpdatePages(deltaTime);

			_UpdateStartPage(deltaTime);
			_UpdateSettingsPage(deltaTime);
			_UpdateStatusPage(deltaTime);
		}
			break;
		}
	}

	// Handles touch input on title screen
	private void _CheckTitleInput()
	{
		// Exactly one touch counts as holding. Zero or several touches count as a release, which
		// ends the gesture.
		if(InputHandler.TouchCount == 1)
		{
			if(!m_pressed)
			{
				// Record start position
				Vector2 touchPos = InputHandler.GetTouch(0).position;
				m_startTap = touchPos.x;
				m_endTap = m_startTap;

				// Check if button is pressed
				m_startButton = m_uiManager.GetButton(touchPos);
				m_endButton = m_startButton;

				// Set flag
				m_pressed = true;
			}
			else
			{
				// Update touch pos
				Vector2 touchPos = InputHandler.GetTouch(0).position;
				m_endTap = touchPos.x;

				// Check if button is pressed
				m_endButton = m_uiManager.GetButton(touchPos);
			}
		}
		else
		{
			if(m_pressed == true)
			{
				// Check for buttons
				if((m_startButton == null) || (m_startButton != m_endButton))
				{
					// HANDLE START
					float distance = m_endTap - m_startTap;

					if(m_currPage == Page.START)
					{
						if(distance >= SWIPE_DISTANCE)
						{
							// Go to settings page
							m_nextPage = Page.SETTINGS;
							_PlayPanelChangeSound();
						}
						else if(distance <= -SWIPE_DISTANCE)
						{
							// Go to status page
							m_nextPage = Page.STATUS;
							_PlayPanelChangeSound();
						}
					}
					else if(m_currPage == Page.SETTINGS)
					{
						// From a side page only the swipe back toward START counts; a drag in the
						// other direction is ignored.
						if(distance <= -SWIPE_DISTANCE)
						{
							// Go to Title Page
							m_nextPage = Page.START;
							_PlayPanelChangeSound();
						}
					}
					else if(m_currPage == Page.STATUS)
					{
						if(distance >= SWIPE_DISTANCE)
						{
							// Go to Title Page
							m_nextPage = Page.START;
							_PlayPanelChangeSound();
						}
					}
				}

				// Reset flag
				m_startButton = m_endButton = null;
				// Reset on every release, whether or not it was a swipe, so the next touch starts
				// a fresh gesture.
				m_startTap = m_endTap = 0.0f;
				m_pressed = false;
			}
		}
	}
}
