/*
 * Runs the in-game tutorial as a frame-driven state machine. Each phase spawns one cookie through
 * CookieManager, pauses play once when that cookie passes half height, and shows a dialog over a
 * fading dark screen. The order is choco, raisin, wrapped, camo and golden, then a stress screen.
 * The choco and stress displays close on timers, and the others wait for the matching public On...
 * method. Nothing spawns until Reset sets the START phase, and Update then waits in NONE until the
 * assets are loaded.
 */
using UnityEngine;
using System;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Steps in the order the code advances through them, from START to STRESS. IDLE is the initial
	/// value, and no cookie spawns while it holds.
	/// </summary>
	private enum PHASE
	{
		START,
		CHOCO,
		RAISIN,
		WRAPPER,
		CAMO,
		GOLDEN,
		STRESS,
		IDLE
	}
	
	/// <summary>
	/// Mode read by Update: NONE waits for assets, RUNNING watches the cookie and DISPLAYING_UI
	/// runs the open dialog. PAUSED and STOPPED make Update do nothing.
	/// </summary>
	private enum STATE
	{
		INITIALIZING,
		RUNNING,
		DISPLAYING_UI,
		PAUSED,
		WAITING,
		SPAWNING,
		STOPPED,
		NONE
	}
	
	
	/*===================================================*\
	| Constant Variables
	|===================================================*/
	
	// Display Time
	const float DISPLAY_TIME = 2.0f;
	
	// Fade Color
	const float BLACKOUT_INIT_OPACITY = 0.0f;
	/// <summary>
	/// The dark screen fades toward this alpha, about 0.78, starting from 0.
	/// </summary>
	const float BLACKOUT_FINAL_OPACITY = 200.0f / 255.0f;

	// Resource paths
	const string REG_DIALOG_PATH = "Graphics/Tutorial/Prefab/PlayerRegDialog";
	const string GIANT_DIALOG_PATH = "Graphics/Tutorial/Prefab/PlayerGoldenDialog";
	const string STRESS_DIALOG_PATH = "Graphics/Tutorial/Prefab/PlayerStressDialog";
	const string TUTORIAL_TEXT_PATH = "Graphics/Tutorial/Prefab/TutorialText";
	const string DARK_SCREEN_PATH = "Graphics/Tutorial/Prefab/DarkScreen";
	
	const string CHOCO_TEXT_PATH  = "Graphics/Tutorial/Source/Tut_choco";
	const string RAISIN_TEXT_PATH = "Graphics/Tutorial/Source/Tut_raisin";
	const string WRAPPED_TEXT_PATH = "Graphics/Tutorial/Source/Tut_wrapped";
	const string NINJA_TEXT_PATH  = "Graphics/Tutorial/Source/Tut_ninja";
	const string CHOCO_STRESS_TEXT_PATH = "Graphics/Tutorial/Source/Tut_stress1";
	const string RAISIN_STRESS_TEXT_PATH = "Graphics/Tutorial/Source/Tut_stress2";
	const string REG_CIRCLE_PATH = "Graphics/Tutorial/Source/dots";
	const string RIBBON_PATH = "Graphics/Tutorial/Source/dots_wrapped";
	const string PLAYER_TAP_PATH = "Graphics/Tutorial/Source/Tut_tap_sprite";
	
	/// <summary>
	/// Update advances at most one tap frame per call, so at 30 fps (about 0.033 s per frame) the
	/// sprite changes every second frame.
	/// </summary>
	const float TAP_CYCLE_TIME = 0.05f;
	
	/*===================================================*\
	| Private Variables
	|===================================================*/
	
	STATE m_state = STATE.NONE;
	STATE m_prevState = STATE.NONE;
	PHASE m_phase = PHASE.IDLE;
	
	/// <summary>
	/// Seconds left on a timed display: 2 for the choco dialog and 8 for the stress screen.
	/// </summary>
	float m_displayTimer = 0.0f;
	Color m_newScreenColor = Color.black;
	
	/// <summary>
	/// Counts tutorial pauses for the current cookie. Every spawn resets it to 0, and Update calls
	/// _ManagePause only while it is 0, so each cookie stops play at most once.
	/// </summary>
	int m_pauseCount;
	/// <summary>
	/// Counts the stress points the tutorial has added, and limits the second stress step in
	/// Update.
	/// </summary>
	int m_tutorialStress;
	
	/// <summary>
	/// Passed by ref to CookieManager's Spawn methods. Update reads it to decide when to pause and
	/// when the stress screen starts.
	/// </summary>
	CookieBase m_currentCookie;
	
	GameObject m_regDialogPrefab;
	GameObject m_giantDialogPrefab;
	GameObject m_stressDialogPrefab;
	GameObject m_tutorialTextPrefab;
	GameObject m_darkScreenPrefab;
	
	GameObject m_regDialogObj;
	GameObject m_giantDialogObj;
	GameObject m_stressDialogObj;
	GameObject m_tutorialTextObj;
	GameObject m_darkScreenObj;
	
	Sprite m_regCircleSprite;
	Sprite m_ribbonSprite;
	Sprite m_chocoText;
	Sprite m_raisinText;
	Sprite m_ninjaText;
	Sprite m_wrappedText;
	Sprite m_chocoStressText;
	Sprite m_raisinStressText;
	Sprite[] m_playerSprites;
	
	bool m_isInitialized = false;
	
	SpriteRenderer m_tapRenderer = null;
	SpriteRenderer m_stressTextRenderer = null;
	int m_tapIndex = 0;
	float m_tapTimer = 0;

	void Start()
	{
		_CreateResources();
	}
	
	void Update()
	{
		if (m_state == STATE.RUNNING) {
			if (m_phase == PHASE.START) {
				_SpawnChocoCookie();
			
			} else if (m_currentCookie != null) {
				// Pause once when the cookie reaches half height. The counter check stops a second
				// dialog from opening for the same cookie.
				if (m_currentCookie.PassedHalfHeight && m_pauseCount == 0)
					_ManagePause();
			
			} else if (m_currentCookie == null && m_phase == PHASE.STRESS) {
				// The stress screen starts only after the cookie reference becomes null.
				_CreateDarkScreen();
				m_displayTimer = 8.0f;
				m_state = STATE.DISPLAYING_UI;
				m_pauseCount++;
			}
		} else if (m_state == STATE.DISPLAYING_UI) {
			// The fade runs in every phase. RAISIN, WRAPPER and CAMO have no timer here and leave
			// this state only through their On... methods.
			_UpdateDarkScreen();
			
			// Here's where we wait for the player to
			// and then finish the display & resume the game
			if (m_phase == PHASE.CHOCO) {
				m_displayTimer -= Time.deltaTime;
				
				if (m_displayTimer <= 0.0f) {
					_DestroyRegDialog();
					_DestroyDarkScreen();
					
					m_state = STATE.RUNNING;
					CookieManager.Instance.ChangeStateUnpaused();
				}
			
			// Update the player tap texture here. Once player taps, we resume
			} else if (m_phase == PHASE.GOLDEN) {
				_UpdateTapTextures();
			
			} else if (m_phase == PHASE.STRESS) {
				m_displayTimer -= Time.deltaTime;
				
				// When the timer runs out the tutorial ends. STOPPED makes Update do nothing more,
				// and GameManager and the data manager are told the tutorial is finished.
				if (m_displayTimer <= 0.0f) {
					_DestroyStressDialog();
					_DestroyDarkScreen();
					m_pauseCount = 0;
				
					m_tapRenderer = null;
					m_phase = PHASE.STRESS;
					m_state = STATE.STOPPED;
					
					GameManager.Instance.IsTutorial = false;
					GameManager.Instance.NotifyFinishTutorial();
					Main.Instance.DataManager.IsSkipTutorial = true;
				
				} else if (m_displayTimer <= 4.0f && m_tutorialStress <= 1) {
					m_stressTextRenderer.sprite = m_raisinStressText;
					GameManager.Instance.MonsterInstance.AddTutorialStress(1);
					m_tutorialStress++;
					
					m_stressDialogObj.transform.FindChild("Poing").position += Vector3.up * 0.0825f;
				}
			}
		
		// Lets wait for asset load
		} else if (m_state == STATE.NONE) {
			// Missing assets are retried every frame. _CreateResources only loads fields that are
			// still null.
			_CheckIfInitialized();
			
			if (!m_isInitialized) {
				_CreateResources();
			} else {
				m_state = STATE.RUNNING;
			}
		}
	}
	
	#region instance
	
	static TutorialManager s_instance = null;
	
	public static TutorialManager Instance { get { return s_instance; } }
	
	void Awake()
	{
		s_instance = this;
	}
	
	void OnDestroy()
	{
		_DestroyResources();
		m_currentCookie = null;
		
		s_instance = null;
	}
	#endregion
	
	/// <summary>
	/// Creates the dimming overlay at most once while it exists. It starts fully transparent, and
	/// the target alpha is stored for _UpdateDarkScreen.
	/// </summary>
	void _CreateDarkScreen()
	{
		if (m_darkScreenObj != null) {
			return;
		}
		
		m_darkScreenObj = (GameObject)Instantiate(m_darkScreenPrefab);
		
		Color newColor = m_darkScreenObj.GetComponent<SpriteRenderer>().color;
		newColor.a = BLACKOUT_INIT_OPACITY;
		
		m_newScreenColor = newColor;
		m_newScreenColor.a = BLACKOUT_FINAL_OPACITY;
		m_darkScreenObj.GetComponent<SpriteRenderer>().color = newColor;
		
		// The viewport corners are taken at the negated camera z, which is the plane z = 0 for a
		// camera at negative z facing +z. Their x difference gives the visible world width.
		Vector3 botLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
        Vector3 botRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, -Camera.main.transform.position.z));

        float width = m_darkScreenObj.renderer.bounds.extents.x * 2.0f; 
        float screenWidth = (botRight - botLeft).x;

        // The overlay is only widened, never shrunk. For example, a 10-unit sprite on a 12-unit
        // screen is scaled by 1.2 on every axis.
        if (width < screenWidth)
        {
            m_darkScreenObj.transform.localScale *= screenWidth / width;
        }		
	}
	
	/// <summary>
	/// Lerping by deltaTime * 5 closes a fixed share of the remaining gap each frame, about 8% at
	/// 60 fps, so the alpha eases toward the target more and more slowly.
	/// </summary>
	void _UpdateDarkScreen()
	{
		if (m_darkScreenObj != null) {
			Color newColor = m_darkScreenObj.GetComponent<SpriteRenderer>().color;
			
			m_darkScreenObj.GetComponent<SpriteRenderer>().color
				= Color.Lerp(newColor, m_newScreenColor, Time.deltaTime * 5.0f);
		}
	}	
	
	void _UpdateTapTextures()
	{
		if (m_tapRenderer == null || m_playerSprites == null) {
			return;
		}
		
		m_tapTimer += Time.deltaTime;
		
		// The index is raised before it is used, so the first sprite shown is element 1. The
		// modulo wraps the index over the sprite set, and resetting the timer to 0 drops any
		// overshoot.
		if (m_tapTimer > TAP_CYCLE_TIME) {
			m_tapIndex++;
			m_tapRenderer.sprite = m_playerSprites[m_tapIndex % m_playerSprites.Length];
			m_tapTimer = 0.0f;
		}
	}
	
	/// <summary>
	/// A choco cookie pauses both input and cookies. Other types use PauseForTutorial, and the
	/// golden, raisin, camo and wrapped branches below turn input back on with InputManager.Run.
	/// </summary>
	void _ManagePause()
	{
		_CreateDarkScreen();
		
		if (m_currentCookie.Type == CookieType.CHOCO) {
			
			InputManager.Instance.Pause();
			CookieManager.Instance.ChangeStatePaused();
			
		} else {
			CookieManager.Instance.PauseForTutorial();
		}
		
		// Real quick
		if (m_currentCookie.Type == CookieType.GOLDEN) {
			InputManager.Instance.Run();
			// The golden cookie gets its own dialog at the cookie's position. The dialog's
			// PlayerTap renderer is what _UpdateTapTextures animates.
			m_giantDialogObj = (GameObject)Instantiate(m_giantDialogPrefab);
			m_giantDialogObj.transform.position = m_currentCookie.transform.position;

			m_tapRenderer = m_giantDialogObj.transform.FindChild("PlayerTap").
									GetComponent<SpriteRenderer>();
			
			
		// We need regular cookie dialog
		} else {
			m_regDialogObj = (GameObject)Instantiate(m_regDialogPrefab);
			m_regDialogObj.transform.position = m_currentCookie.transform.position;
			
			SpriteRenderer tutTextRenderer
				= m_regDialogObj.transform.FindChild("Text").GetComponent<SpriteRenderer>();
			
			switch (m_currentCookie.Type) {
			// Choco keeps the text from the prefab and hides the finger and tap hints.
			case CookieType.CHOCO:
				m_regDialogObj.transform.FindChild("PlayerFinger").gameObject.SetActive(false);
				m_regDialogObj.transform.FindChild("PlayerTap").gameObject.SetActive(false);
				break;

			case CookieType.RAISIN:
				InputManager.Instance.Run();
				tutTextRenderer.sprite = m_raisinText;
				break;

			case CookieType.CAMO:
				InputManager.Instance.Run();
				tutTextRenderer.sprite = m_ninjaText;
				break;

			case CookieType.WRAPPED:
				InputManager.Instance.Run();
				
				Transform paint = m_regDialogObj.transform.FindChild("Dots");
				SpriteRenderer paintRenderer = paint.GetComponent<SpriteRenderer>();
				
				paint.localScale *= 3.5f;
				paintRenderer.sprite = m_ribbonSprite;
				
				tutTextRenderer.sprite = m_wrappedText;
				break;
			}
		}
		
		// Of the phases that reach this point, only CHOCO counts this timer down in Update.
		m_displayTimer = DISPLAY_TIME;
		
		m_state = STATE.DISPLAYING_UI;
		m_pauseCount++;
	}
	
	/// <summary>
	/// Loads each prefab and sprite whose field is still null, so a repeat call only retries what
	/// is missing. The tap frames are all sprites that LoadAll finds under PLAYER_TAP_PATH.
	/// </summary>
	void _CreateResources()
	{
		// Load Choco Prefabs
		if (m_regDialogPrefab == null) {
			m_regDialogPrefab = Resources.Load(REG_DIALOG_PATH) as GameObject;
		}
		
		if (m_giantDialogPrefab ==  null) {
			m_giantDialogPrefab = Resources.Load(GIANT_DIALOG_PATH) as GameObject;
		}
		
		if (m_stressDialogPrefab == null) {
			m_stressDialogPrefab = Resources.Load(STRESS_DIALOG_PATH) as GameObject;
		}
		
		if (m_tutorialTextPrefab == null) {
			m_tutorialTextPrefab = Resources.Load(TUTORIAL_TEXT_PATH) as GameObject;
		}
		
		if (m_darkScreenPrefab == null) {
			m_darkScreenPrefab = Resources.Load(DARK_SCREEN_PATH) as GameObject;
		}
		
		// Sprites
		if (m_regCircleSprite == null) {
			m_regCircleSprite = Resources.Load<Sprite>(REG_CIRCLE_PATH);
		}
		
		if (m_ribbonSprite == null) {
			m_ribbonSprite = Resources.Load<Sprite>(RIBBON_PATH);
		}
		
		if (m_playerSprites == null) {
			m_playerSprites = Resources.LoadAll<Sprite>(PLAYER_TAP_PATH);
		}
		
		if (m_chocoText == null) {
			m_chocoText = Resources.Load<Sprite>(CHOCO_TEXT_PATH);
		}
		
		if (m_raisinText == null) {
			m_raisinText = Resources.Load<Sprite>(RAISIN_TEXT_PATH);
		}
		
		if (m_ninjaText == null) {
			m_ninjaText = Resources.Load<Sprite>(NINJA_TEXT_PATH);
		}
		
		if (m_wrappedText == null) {
			m_wrappedText = Resources.Load<Sprite>(WRAPPED_TEXT_PATH);
		}
		
		if (m_chocoStressText == null) {
			m_chocoStressText = Resources.Load<Sprite>(CHOCO_STRESS_TEXT_PATH);
		}
		
		if (m_raisinStressText == null) {
			m_raisinStressText = Resources.Load<Sprite>(RAISIN_STRESS_TEXT_PATH);
		}
	}
	
	/// <summary>
	/// Sets m_isInitialized only when none of the resources it tests is null. It returns at the
	/// first missing one.
	/// </summary>
	void _CheckIfInitialized()
	{
		if (m_darkScreenPrefab == null) { return; }
		if (m_giantDialogPrefab == null) { return; }
		if (m_regDialogPrefab == null) { return; }
		if (m_tutorialTextPrefab == null) { return; }
		
		if (m_ribbonSprite == null) { return; }
		if (m_regCircleSprite == null) { return; }
		if (m_playerSprites == null) { return; }
		if (m_chocoText == null) { return; }
		if (m_ninjaText == null) { return; }
		if (m_raisinText == null) { return; }
		if (m_wrappedText == null) { return; }
		
		m_isInitialized = true;
	}
	
	/// <summary>
	/// Destroys any live dialog and overlay instances first, then drops the prefab, sprite and
	/// renderer references so that _CreateResources loads them again.
	/// </summary>
	void _DestroyResources()
	{
		_DestroyRegDialog();
		_DestroyGiantDialog();
		_DestroyStressDialog();
		_DestroyDarkScreen();
		_DestroyTutorialText();
		
		m_regDialogPrefab = null;
		m_stressDialogPrefab = null;
		m_giantDialogPrefab = null;
		m_tutorialTextPrefab = null;
		m_darkScreenPrefab = null;
		
		m_regCircleSprite = null;
		m_ribbonSprite = null;
		m_chocoText = null;
		m_raisinText = null;
		m_ninjaText = null;
		m_wrappedText = null;
		m_chocoStressText = null;
		m_raisinStressText = null;
		m_playerSprites = null;
		
		m_tapRenderer = null;
		m_stressTextRenderer = null;
	}
	
	public void Exit()
	{
		GameObject obj = gameObject;
		ResourceLib.SafeDestroy(ref obj);
	}
	
	/// <summary>
	/// Restarts the tutorial. State NONE makes Update check loading again before running, and phase
	/// START makes the first RUNNING frame spawn the choco cookie.
	/// </summary>
	public void Reset()
	{
		_DestroyResources();
		
		m_state = STATE.NONE;
		m_phase = PHASE.START;
		m_isInitialized = false;
		m_tutorialStress = 0;
		
		_CreateResources();
	}
	
	
	#region destroy
	
	/// <summary>
	/// Each _Destroy helper skips an object that is absent and clears its field after SafeDestroy,
	/// so a second call does nothing.
	/// </summary>
	void _DestroyRegDialog()
	{
		if (m_regDialogObj != null) {
			ResourceLib.SafeDestroy(ref m_regDialogObj);
			m_regDialogObj = null;
		}
	}
	
	void _DestroyGiantDialog()
	{
		if (m_giantDialogObj != null) {
			ResourceLib.SafeDestroy(ref m_giantDialogObj);
			m_giantDialogObj = null;
		}
	}
	
	void _DestroyStressDialog()
	{
		if (m_stressDialogObj != null) {
			ResourceLib.SafeDestroy(ref m_stressDialogObj);
			m_stressDialogObj = null;
		}
	}
	
	void _DestroyDarkScreen()
	{
		if (m_darkScreenObj != null) {
			ResourceLib.SafeDestroy(ref m_darkScreenObj);
			m_darkScreenObj = null;
		}
	}
	
	void _DestroyTutorialText()
	{
		if (m_tutorialTextObj != null) {
			ResourceLib.SafeDestroy(ref m_tutorialTextObj);
			m_tutorialTextObj = null;
		}
	}
	
	/// <summary>
	/// Opens the stress dialog with the first text and adds the first stress point. The second
	/// point is added by Update at the 4-second mark.
	/// </summary>
	void _StartStressScreen()
	{
		m_stressDialogObj = (GameObject)Instantiate(m_stressDialogPrefab);
		m_stressTextRenderer = m_stressDialogObj.transform.Find("Text").GetComponent<SpriteRenderer>();
		m_stressTextRenderer.sprite = m_chocoStressText;
		
		
		// As of right now dummy should not be placed correctly
		float camZPos = m_stressDialogObj.transform.position.z;
		
		// Places the Poing child 10.5% across and 26% up the viewport, and keeps the dialog's own
		// z instead of the z of that point.
		Vector3 newPos = Camera.main.ViewportToWorldPoint(
			new Vector3(0.105f, 0.26f));
			
		newPos.z = camZPos;
		m_stressDialogObj.transform.FindChild("Poing").position = newPos;
		
		// If we care, we add 1 choco stress
		if (GameManager.Instance != null) {
			GameManager.Instance.MonsterInstance.AddTutorialStress(1);
			m_tutorialStress++;
		}
	}
	#endregion
	
	#region cookie flow
	
	/// <summary>
	/// The choco cookie is done, so its dialog closes and the raisin cookie spawns. The state stays
	/// RUNNING from the end of the choco timer.
	/// </summary>
	public void OnChocoCookieConsume()
	{
		_DestroyRegDialog();
		m_phase = PHASE.RAISIN;
		
		_SpawnRaisinCookie();
	}
	
	void _SpawnChocoCookie()
	{
		if (CookieManager.Instance != null){
			CookieManager.Instance.SpawnChoco(ref m_currentCookie);
		}
		
		m_pauseCount = 0;
		m_phase = PHASE.CHOCO;
	}
	
	/// <summary>
	/// Moves on to the wrapped cookie. Input is paused again here, and _ManagePause turns it back
	/// on when the new cookie reaches half height.
	/// </summary>
	public void OnRaisinCookieBreak()
	{
		_DestroyRegDialog();
		
		m_pauseCount = 0;
		m_phase = PHASE.WRAPPER;
		
		_SpawnWrappedCookie();
		m_state = STATE.RUNNING;
		InputManager.Instance.Pause();
		_DestroyDarkScreen();
	}
	
	void _SpawnRaisinCookie()
	{
		if (CookieManager.Instance != null){
			CookieManager.Instance.SpawnRaisin(ref m_currentCookie);
		}
		
		m_pauseCount = 0;
		m_phase = PHASE.RAISIN;
	}
	
	public void OnCamoCookieBreak()
	{
		_DestroyRegDialog();
		
		m_pauseCount = 0;
		m_phase = PHASE.GOLDEN;
		m_state = STATE.RUNNING;
		InputManager.Instance.Pause();
		_SpawnGoldenCookie();
		_DestroyDarkScreen();
	}
	
	void _SpawnCamoCookie()
	{
		if (CookieManager.Instance != null) {
			CookieManager.Instance.SpawnCamo(ref m_currentCookie);
		}
		
		m_pauseCount = 0;
		m_phase = PHASE.CAMO;
	}
	
	/// <summary>
	/// Resumes the paused wrapped cookie without changing the phase. m_pauseCount stays at 1, so
	/// this cookie does not pause again before OnWrappedCookieConsume.
	/// </summary>
	public void OnWrappedCookieUnwrap()
	{
		_DestroyRegDialog();
		
		CookieManager.Instance.UnPauseForTutorial();
		InputManager.Instance.Pause();
		m_state = STATE.RUNNING;
		_DestroyDarkScreen();
	}
	
	public void OnWrappedCookieConsume()
	{
		m_pauseCount = 0;
		m_phase = PHASE.CAMO;
		_SpawnCamoCookie();
	}
	
	void _SpawnWrappedCookie()
	{
		if (CookieManager.Instance != null) {
			CookieManager.Instance.SpawnWrapper(ref m_currentCookie);
		}
		
		m_pauseCount = 0;
		m_phase = PHASE.WRAPPER;
	}
	
	/// <summary>
	/// The stress dialog opens now. Update starts its dark screen and 8-second timer once the
	/// cookie reference is null.
	/// </summary>
	public void OnGoldenCookieBreak()
	{
		_DestroyGiantDialog();
		_DestroyDarkScreen();
		
		m_pauseCount = 0;
		_StartStressScreen();
		m_phase = PHASE.STRESS;
		m_state = STATE.RUNNING;
	}
	
	void _SpawnGoldenCookie()
	{
		if (CookieManager.Instance != null) {
			CookieManager.Instance.SpawnGolden(ref m_currentCookie);
		}
		
		m_pauseCount = 0;
		m_tapIndex = 0;
		m_tapTimer = 0;
		
		m_phase = PHASE.GOLDEN;
	}
	
	#endregion
	
	/// <summary>
	/// Pairs with UnPause, which restores the state saved here. While the state is PAUSED, Update
	/// changes nothing, so display timers stop.
	/// </summary>
	public void Pause()
	{
		m_prevState = m_state;
		m_state = STATE.PAUSED;
		
		// If we were running, we need to stop cookies there
		if (m_prevState == STATE.RUNNING) {
			CookieManager.Instance.ChangeStatePaused();
		}
	}
	
	/// <summary>
	/// Cookies restart only when the restored state is RUNNING. If a dialog was open, the cookies
	/// stay under that dialog's own pause.
	/// </summary>
	public void UnPause()
	{
		m_state = m_prevState;
		
		// If we're moving into running again, we need to change state
		if (m_state == STATE.RUNNING) {
			CookieManager.Instance.ChangeStateUnpaused();
		}
	}
}
