using UnityEngine;


/// <summary>
/// Drives the end-of-round results screen as a linear state machine. Initialize must be called once
/// to build the parts, save progress and start the sequence. Update then advances one state per
/// frame.
/// </summary>
public class ResultsDialog : MonoBehaviour
{
	private const string DIALOG_FADE_PATH = "Fade"; //the path to the fading screen to transition to the results dialog
	private const float FADE_START_ALPHA = 0.0f; //the starting alpha value of the fader for the transition
	private const float FADE_END_ALPHA = 0.5f; //the ending alpha value of the fader for the transition

	private const string DIALOG_PATH = "Dialog"; //the path to the results dialog
	private const string TOTAL_BG_PATH = "Total/Background"; //the path to the background of the total object
	private const string BG_PATH = "Background"; //the path to the dialog background
	private const float PAN_TIME = 0.1f; //the amount of time to pan

	private const string EVO_DIALOG_PATH = "Dialog/Evolution"; //the path to the evolution dialog
	private const string EVO_BAR_PATH = "Dialog/Evolution/Foreground"; //the path to evolution bar
	private const string EVO_POP_UP_PATH = "Dialog/Evolution/PopUp"; //the path to the evolution pop up
	private const string EVO_TEXT_PATH = "Dialog/Evolution/PopUp/Text"; //the path to the evolution text
	private const string MONSTER_PATH = "Dialog/Monster"; //the path to the result monster object

	private const string COOKIES_PATH = "Dialog/Cookies"; //the path to the cookie info
	private const string COOKIES_TEXT = "Text"; //the path to the text for the cookie count
	private const float COOKIE_COUNT_TIME = 0.5f; //the amount of time to count the cookies

	private const string SCORE_PATH = "Dialog/Score"; //the path to the score count
	private const string SCORE_TEXT = "Text"; //the path to the text of the score count
	private const float SCORE_COUNT_TIME = 0.5f; //the amount of time to count the score count

	private const string TOTAL_PATH = "Dialog/Total"; //the path to the total count
	private const string TOTAL_TEXT = "Text"; //the path to the text of the total count
	private const float TOTAL_COUNT_TIME = 0.5f; //the amount of time to count the total count

	private const string LEVEL_FADE_PATH = "LevelUp/Fade"; //the path to the fader object
	private const string LEVEL_UP_PATH = "LevelUp/LevelUp"; //the path to the leveL up object

	private const string EXIT_BUTTON_PATH = "Dialog/Exit Button"; //the path to the exit button
	private const string FB_BUTTON_PATH = "Dialog/FB Button"; //the path to the facebook button
	private const string RESET_BUTTON_PATH = "Dialog/Reset Button"; //the path to the reset button
	private const float SCALE_TIME = 0.05f; //the amount of time to spend scaling the buttons

	//The different states for the dialog
	private enum State
	{
		NONE = 0,
		//transition in
		DIALOG_FADE_IN,
		PAN_RIGHT,

		//show evolution
		SHOW_EVO_DIALOG,
		SHOW_COOKIES,
		COUNT_COOKIES,
		SHOW_EVO_POP_UP,

		//show score
		SHOW_SCORE,
		COUNT_SCORE,

		//show total
		SHOW_TOTAL,
		COUNT_TOTAL,

		//show level up
		LEVEL_UP_FADE_IN,
		EVOLVE_MONSTER,
		SHOW_LEVEL_UP,

		//show buttons
		SHOW_BUTTONS,
		IDLE,
		HIDE_BUTTONS,

		//transition out
		LEVEL_UP_FADE_OUT,
		PAN_LEFT,
		DIALOG_FADE_OUT,
		CLOSE,
	}

	//State Variables
	private State m_state;
	private GameManager m_gameManager;
	private GameSoundManager m_soundManager;
	private EvolutionManager m_evoManager;

	//previous data
	private int m_initialCookieCount;
	private int m_initialMonsterLevel;
	private bool m_shouldEvolve;

	//dialog transition variables
	private SpriteRenderer m_dialogFadeRenderer;
	private Fader m_dialogFader;
	private Transform m_resultsDialog;
	private float m_dialogStartPos;
	private float m_dialogEndPos;
	private float m_animTimer;

	//sound variables
	private InGameSoundObject m_currentSound;

	//evolution variables
	private PopUp m_evoDialogPopUp;
	private ProgressBar m_evoProgressBar;
	private PopUp m_evoPopUp;
	private TextMesh m_evoText;
	private Transform m_monsterObj;
	private Evolution m_monster;

	//cookie count variables
	private PopUp m_cookiePopUp;
	private TextMesh m_cookieText;
	private bool m_startedCookieCounting;

	//score count variables
	private PopUp m_scorePopUp;
	private TextMesh m_scoreText;
	private bool m_startedScoreCounting;

	//total count variables
	private PopUp m_totalPopUp;
	private TextMesh m_totalText;
	private bool m_startedTotalCounting;

	//level up variables
	private SpriteRenderer m_levelFadeRenderer;
	private Fader m_levelFader;
	private PopUp m_levelPopUp;

	//exit button variables
	private TapButton m_exitButton;
	private Scaler m_exitScaler;

	//facebook button variables
	private TapButton m_facebookButton;
	private Scaler m_facebookScaler;

	//reset button variables
	private TapButton m_resetButton;
	private Scaler m_resetScaler;

	private void Update()
	{
		float deltaTime = Time.deltaTime;

		switch(m_state)
		{
		case State.DIALOG_FADE_IN:
			_UpdateDialogFader(deltaTime);
			break;

		case State.PAN_RIGHT:
			_PanRight();
			break;

		case State.SHOW_EVO_DIALOG:
			_UpdateEvoDialog(deltaTime);
			break;

		case State.SHOW_COOKIES:
			_UpdateCookiePopUp(deltaTime);
			break;

		case State.COUNT_COOKIES:
			_CountCookies();
			break;

		case State.SHOW_EVO_POP_UP:
			_UpdateEvoPopUp(deltaTime);
			break;

		case State.SHOW_SCORE:
			_UpdateScorePopUp(deltaTime);
			break;

		case State.COUNT_SCORE:
			_CountScore();
			break;

		case State.SHOW_TOTAL:
			_UpdateTotalPopUp(deltaTime);
			break;

		case State.COUNT_TOTAL:
			_CountTotal();
			break;

		case State.LEVEL_UP_FADE_IN:
			_UpdateLevelFader(deltaTime);
			break;

		case State.SHOW_LEVEL_UP:
			_UpdateLevelPopUp(deltaTime);
			break;

		case State.SHOW_BUTTONS:
			_ShowButtons();
			break;

		case State.IDLE:
			_UpdateButtons(deltaTime);
			break;

		case State.HIDE_BUTTONS:
			_HideButtons();
			break;

		case State.LEVEL_UP_FADE_OUT:
			_UpdateLevelFader(deltaTime);
			break;

		case State.PAN_LEFT:
			_PanLeft();
			break;

		case State.DIALOG_FADE_OUT:
			_UpdateDialogFader(deltaTime);
			break;
		}

		// The monster animates every frame regardless of the dialog state.
		if(m_monster != null)
		{
			m_monster.Update(deltaTime);
		}
	}

	#region State Machine
	/// <summary>
	/// Switchs to state.
	/// </summary>
	/// <param name="newState">New state.</param>
	private void _SwitchToState(State newState)
	{
		// Each target state is accepted only from its single expected predecessor. Calls from any
		// other state are ignored without error, which keeps late or repeated callbacks from
		// jumping the sequence.
		switch(newState)
		{
		case State.DIALOG_FADE_IN: //start the progression
			if(m_state == State.NONE)
			{
				_DialogFadeIn();
				m_state = State.DIALOG_FADE_IN;
			}
			break;

		case State.PAN_RIGHT: //pan dialog right
			if(m_state == State.DIALOG_FADE_IN)
			{
				m_state = State.PAN_RIGHT;
			}
			break;

		case State.SHOW_EVO_DIALOG: //show evolution stuff
			if(m_state == State.PAN_RIGHT)
			{
				_ShowEvoDialog();
				m_state = State.SHOW_EVO_DIALOG;
			}
			break;

		case State.SHOW_COOKIES:
			if(m_state == State.SHOW_EVO_DIALOG)
			{
				_ShowCookie();
				m_state = State.SHOW_COOKIES;
			}
			break;

		case State.COUNT_COOKIES:
			if(m_state == State.SHOW_COOKIES)
			{
				m_state = State.COUNT_COOKIES;
			}
			break;

		case State.SHOW_EVO_POP_UP:
			if(m_state == State.COUNT_COOKIES)
			{
				_ShowEvoPopUp();
				m_state = State.SHOW_EVO_POP_UP;
			}
			break;

		case State.SHOW_SCORE: //show the score count
			if(m_state == State.SHOW_EVO_POP_UP)
			{
				_ShowScore();
				m_state = State.SHOW_SCORE;
			}
			break;

		case State.COUNT_SCORE: //count the score
			if(m_state == State.SHOW_SCORE)
			{
				m_state = State.COUNT_SCORE;
			}
			break;

		case State.SHOW_TOTAL: //show the total count
			if(m_state == State.COUNT_SCORE)
			{
				_ShowTotal();
				m_state = State.SHOW_TOTAL;
			}
			break;

		case State.COUNT_TOTAL: //count the total
			if(m_state == State.SHOW_TOTAL)
			{
				m_state = State.COUNT_TOTAL;
			}
			break;

		case State.LEVEL_UP_FADE_IN: //level up
			if(m_state == State.COUNT_TOTAL)
			{
				_LevelFadeIn();
				m_state = State.LEVEL_UP_FADE_IN;
			}
			break;

		case State.EVOLVE_MONSTER:
			if(m_state == State.LEVEL_UP_FADE_IN)
			{
				_UpdateMonster(); //update the monster over the dialog

				m_state = State.EVOLVE_MONSTER;

				// EVOLVE_MONSTER passes straight on to SHOW_LEVEL_UP in the same call, so Update
				// never sees it as the current state.
				_SwitchToState(State.SHOW_LEVEL_UP);
			}
			break;

		case State.SHOW_LEVEL_UP:
			if(m_state == State.EVOLVE_MONSTER)
			{
				_ShowLevelPopUp();
				m_state = State.SHOW_LEVEL_UP;
			}
			break;

		// Accepted from two states: after the level-up pop-up, or directly after the total when no
		// level was gained.
		case State.SHOW_BUTTONS: //show the buttons
			if(m_state == State.SHOW_LEVEL_UP ||
			   m_state == State.COUNT_TOTAL)
			{
				m_state = State.SHOW_BUTTONS;
			}
			break;

		case State.IDLE: //results dialog is idle
			if(m_state == State.SHOW_BUTTONS)
			{
				m_state = State.IDLE;
			}
			break;

		case State.HIDE_BUTTONS: //hide the buttons
			if(m_state == State.IDLE)
			{
				m_state = State.HIDE_BUTTONS;
			}
			break;

		case State.LEVEL_UP_FADE_OUT:
			if(m_state == State.HIDE_BUTTONS)
			{
				_LevelFadeOut();
				m_state = State.LEVEL_UP_FADE_OUT;
			}
			break;

		case State.PAN_LEFT: //pan dialog left
			if(m_state == State.LEVEL_UP_FADE_OUT)
			{
				m_state = State.PAN_LEFT;
			}
			break;

		case State.DIALOG_FADE_OUT: //end the progression
			if(m_state == State.PAN_LEFT)
			{
				_DialogFadeOut();
				m_state = State.DIALOG_FADE_OUT;
			}
			break;

		case State.CLOSE:
			if(m_state == State.DIALOG_FADE_OUT)
			{
				m_state = State.CLOSE;
			}
			break;
		}
	}
	#endregion

	private void _PlayButtonClickSound() //plays a sound for buttons
	{
		if(m_soundManager == null ||
		   !m_soundManager.ToggleSounds)
		{
			return;
		}

		m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClicked);
	}

	/// <summary>
	/// Initialize the dialog and all of its components.
	/// </summary>
	public void Initialize()
	{
		m_gameManager = GameManager.Instance;
		
		if(m_gameManager != null)
		{
			m_soundManager = m_gameManager.GameSoundManager;
		}

		m_evoManager = EvolutionManager.Instance;

		if(m_evoManager != null)
		{
			// Captured before DataManager is updated below, so the bar, the level-up check and the
			// saved total all start from the values before this round.
			m_initialCookieCount = m_evoManager.CookieCount;
			m_initialMonsterLevel = m_evoManager.MonsterLevel;
		}

		_InitializeResultsDialog();
		_InitializeDialogFader();
		_InitializeMonster();
		_InitializeEvolution();
		_InitializeCookies();
		_InitializeScore();
		_InitializeTotal();
		_InitializeLevelFader();
		_InitializeLevelPopUp();
		_InitializeButtons();

		//set the initial position of the dialog
		if(m_resultsDialog != null)
		{
			Vector3 pos = m_resultsDialog.position;
			pos.x = m_dialogStartPos;
			m_resultsDialog.position = pos;
		}

		//set the values for the data manager
		DataManager dataManager = DataManager.Instance;

		if(dataManager != null)
		{
			// Clears the new-evolution flag once the player has seen it. A new evolution this
			// round sets it again just below.
			if(m_evoManager.HasSeenNewEvolution) //if the player has seen the new evolution turn off the new flag
			{
				dataManager.HasNewEvolution = false;
			}

			// Only raises the stored best score. A lower round leaves it as it is.
			if(dataManager.Score < m_gameManager.TotalScore)
			{
				dataManager.Score = Mathf.FloorToInt(m_gameManager.TotalScore);
			}

			// Marks an evolution only when this round's cookies reach the threshold and the
			// monster was not already at the top level. The flag also picks the evolved monster
			// and the evolution share below.
			if(m_gameManager.CookiesConsumed >= m_evoManager.CookiesBeforeEvolution &&
			   m_initialMonsterLevel != m_evoManager.MaxMonsterLevel)
			{
				m_shouldEvolve = true;
				m_evoManager.HasSeenNewEvolution = false;
				dataManager.HasNewEvolution = true;
			}

			// The saved total is the count from before this round plus this round's cookies,
			// floored. With 120 saved and 37.6 eaten it stores 157.
			dataManager.TotalChocoCookies = m_initialCookieCount + Mathf.FloorToInt(m_gameManager.CookiesConsumed);
			// Progress is saved here, before any animation plays, so closing the screen early
			// still keeps the round.
			dataManager.Save();
		}

		_ShowResultsDialog(); //start the results progression
	}

	#region Results Dialog
	/// <summary>
	/// Shows the results dialog and start the progression.
	/// </summary>
	private void _ShowResultsDialog()
	{
		_SwitchToState(State.DIALOG_FADE_IN);
	}
	#endregion

	#region Dialog Fader
	private void _InitializeDialogFader() //intializes the fader
	{
		// Guarded by a null check, so a second Initialize keeps the existing fader instead of
		// building another.
		if(m_dialogFadeRenderer == null)
		{
			Transform dialog = transform.FindChild(DIALOG_FADE_PATH);

			if(dialog != null)
			{
				// A fader is created only when the child has a SpriteRenderer. Otherwise the fade
				// states make no progress through the fader.
				m_dialogFadeRenderer = dialog.renderer as SpriteRenderer;

				if(m_dialogFadeRenderer != null)
				{
					// Both faders run between alpha 0 and 0.5, so the fade only dims the scene
					// behind the dialog.
					m_dialogFader = new Fader(m_dialogFadeRenderer, FADE_START_ALPHA, FADE_END_ALPHA);
					m_dialogFader.Alpha = FADE_START_ALPHA;

					m_dialogFader.SetFadeInDelegate(_OnDialogFadeIn);
					m_dialogFader.SetFadeOutDelegate(_OnDialogFadeOut);
				}
			}
		}
	}

	private void _DialogFadeIn()
	{
		if(m_dialogFader != null)
		{
			m_dialogFader.FadeIn();
		}

		m_state = State.DIALOG_FADE_IN;
	}

	private void _DialogFadeOut()
	{
		if(m_dialogFader != null)
		{
			m_dialogFader.FadeOut();
		}

		m_state = State.DIALOG_FADE_OUT;
	}

	private void _UpdateDialogFader(float deltaTime) //updates the dialog fader
	{
		if(m_dialogFader != null)
		{
			m_dialogFader.Update(deltaTime);
		}
	}
	#endregion

	#region Dialog Pan
	/// <summary>
	/// The fader callbacks also set the state directly, bypassing the transition guards.
	/// </summary>
	private void _OnDialogFadeIn()
	{
		m_state = State.PAN_RIGHT;
	}

	/// <summary>
	/// Closing the dialog resumes the game through the game manager.
	/// </summary>
	private void _OnDialogFadeOut()
	{
		m_state = State.CLOSE;

		if(m_gameManager != null)
		{
			m_gameManager.OnResumeButtonValueChange(); //resume the game
		}
	}

	private void _InitializeResultsDialog()
	{
		if(m_resultsDialog == null)
		{
			m_resultsDialog = transform.FindChild(DIALOG_PATH);

			if(m_resultsDialog != null)
			{
				Transform background = m_resultsDialog.FindChild(BG_PATH);

				if(background != null)
				{
					Renderer bgRenderer = background.renderer;

					if(bgRenderer != null)
					{
						// The start position is one background width to the left of the placed
						// position, so the dialog pans in from off-screen and back out to there.
						m_dialogStartPos = m_resultsDialog.position.x - bgRenderer.bounds.size.x;
						m_dialogEndPos = m_resultsDialog.position.x;

						//if the backgrounds bounds don't encapsulate the screen's width scale the background and the total background
						Camera cam = Camera.main;

						if(cam != null)
						{
							// The viewport point (1,0) gives the world x of the right screen edge.
							// It is compared with half the background width.
							Vector3 viewportToWord = cam.ViewportToWorldPoint(Vector3.right); //convert the screen width to vector so we can compare it easier
							float viewportWidth = viewportToWord.x;
							float bgWidth = bgRenderer.bounds.size.x * 0.5f;

							if(viewportWidth > bgWidth)
							{
								// Widens the background and the total background by the same ratio
								// so they still cover the screen. With the edge at 6 and a half
								// width of 4, both scale by 1.5 in x.
								float scaler = viewportWidth / bgWidth; //scaler value

								Vector3 bgScale = background.localScale;
								bgScale.x *= scaler;
								background.localScale = bgScale;

								Transform totalBg = m_resultsDialog.FindChild(TOTAL_BG_PATH);

								if(totalBg != null)
								{
									Vector3 totalBgScale = totalBg.localScale;
									totalBgScale.x *= scaler;
									totalBg.localScale = totalBgScale;
								}
							}
						}
					}
				}
			}
		}
	}

	private void _PanRight()
	{
		_Pan(m_dialogStartPos, m_dialogEndPos, State.SHOW_EVO_DIALOG); //pan the dialog right
	}

	private void _PanLeft()
	{
		_Pan(m_dialogEndPos, m_dialogStartPos, State.DIALOG_FADE_OUT); //pan the dialog left
	}

	private void _Pan(float start, float end, State nextState)
	{
		if(m_resultsDialog == null)
		{
			return;
		}

		//lerp the position of the dialog
		m_animTimer += Time.deltaTime;
		// time goes past 1 on the last frame. Lerp clamps it, so the dialog ends exactly on the
		// target.
		float time = m_animTimer / PAN_TIME;
		Vector3 pos = m_resultsDialog.position;
		pos.x = Mathf.Lerp(start, end, time);
		m_resultsDialog.position = pos;

		if(m_animTimer >= PAN_TIME) //if the timer is complete go to the next state
		{
			// m_animTimer is shared by the pan, count and button-scale phases. Each phase resets
			// it to zero when it ends, so the next one starts from zero.
			m_animTimer = 0.0f;
			_SwitchToState(nextState);
		}
	}
	#endregion

	#region Evolution Text
	private void _InitializeEvolution()
	{
		_InitializeEvolutionBar(); //initialize the evolution bar
		_InitializeEvolutionPopUp(); //intialize the pop up
		_InitializeEvolutionText();  //initialize the text

		_InitializeEvolutionDialog(); //intialize the pop up stuff for the whole dialog
	}
	
	#region Evolution Dialog
	private void _InitializeEvolutionDialog()
	{
		Transform evoDialog = transform.FindChild(EVO_DIALOG_PATH);

		if(evoDialog != null)
		{
			Scaler scaler = new Scaler(evoDialog);
			m_evoDialogPopUp = new PopUp(scaler);

			m_evoDialogPopUp.SetShowDelegate(_OnShowEvoDialog);
			m_evoDialogPopUp.SetHideDelegate(_OnHideEvoDialog);

			// Each pop-up starts at zero scale so that it stays hidden until Show is called.
			scaler.Scale(0.0f);
		}
	}

	private void _ShowEvoDialog()
	{
		if(m_evoDialogPopUp != null)
		{
			m_evoDialogPopUp.Show();
		}
	}

	private void _HideEvoDialog()
	{
		if(m_evoDialogPopUp != null)
		{
			m_evoDialogPopUp.Hide();
		}
	}

	private void _UpdateEvoDialog(float deltaTime)
	{
		if(m_evoDialogPopUp != null)
		{
			m_evoDialogPopUp.Update(deltaTime);
		}
	}

	private void _OnShowEvoDialog()
	{
		if(m_evoManager == null)
		{
			return;
		}

		_SwitchToState(State.SHOW_COOKIES); //switch to counting cookies
	}

	private void _OnHideEvoDialog()
	{

	}
	#endregion

	#region Evolution Bar
	private void _InitializeEvolutionBar()
	{
		Transform evoBar = transform.FindChild(EVO_BAR_PATH);

		if(evoBar != null)
		{
			m_evoProgressBar = evoBar.gameObject.AddComponent<ProgressBar>();
			m_evoProgressBar.Initialize(ProgressBar.Alignment.HORIZONTAL);
			// Before any counting, the bar shows only the progress saved from earlier rounds.
			m_evoProgressBar.Value = m_evoManager.GetCookiePercentage(m_initialCookieCount);
		}
	}

	private void _SetEvolutionBarValue(float val)
	{
		if(m_evoProgressBar != null)
		{
			m_evoProgressBar.Value = val;
		}
	}
	#endregion

	#region Evolution Pop Up
	private void _InitializeEvolutionPopUp()
	{
		Transform evoPopUp = transform.FindChild(EVO_POP_UP_PATH);

		if(evoPopUp != null)
		{
			Scaler scaler = new Scaler(evoPopUp);
			m_evoPopUp = new PopUp(scaler);

			m_evoPopUp.SetShowDelegate(_OnShowEvoPopUp);
			m_evoPopUp.SetHideDelegate(_OnHideEvoPopUp);

			scaler.Scale(0.0f);
		}
	}

	private void _ShowEvoPopUp()
	{
		if(m_evoPopUp != null &&
		   m_evoManager != null)
		{
			string text = "??????";

			// Shows the cookie threshold only while at least two levels remain below the maximum,
			// and not when this round evolves from exactly two below. Otherwise "??????" is shown.
			// With max 5, levels 0 to 3 show the number, except level 3 when evolving.
			if(m_initialMonsterLevel <= m_evoManager.MaxMonsterLevel - 2)
			{
				if(!m_shouldEvolve ||
				   m_initialMonsterLevel != m_evoManager.MaxMonsterLevel - 2)
				{
					text = m_evoManager.CookiesBeforeEvolution.ToString();
				}
			}

			_UpdateEvolutionText(text); //update the text 

			m_evoPopUp.Show(); //show the pop up
		}
	}

	private void _HideEvoPopUp()
	{
		if(m_evoPopUp != null)
		{
			m_evoPopUp.Hide();
		}
	}

	private void _UpdateEvoPopUp(float deltaTime)
	{
		if(m_evoPopUp != null)
		{
			m_evoPopUp.Update(deltaTime);
		}
	}

	private void _OnShowEvoPopUp()
	{
		if(m_evoManager == null)
		{
			return;
		}
		
		_SwitchToState(State.SHOW_SCORE); //show the score
	}

	private void _OnHideEvoPopUp()
	{

	}
	#endregion

	#region Evolution Text
	private void _InitializeEvolutionText()
	{
		Transform evoText = transform.FindChild(EVO_TEXT_PATH);

		if(evoText != null)
		{
			m_evoText = evoText.GetComponent<TextMesh>();
		}
	}

	private void _UpdateEvolutionText(string text)
	{
		if(m_evoText != null)
		{
			m_evoText.text = text;
		}
	}
	#endregion

	#region Evolution Monster
	private void _InitializeMonster()
	{
		if(m_monsterObj == null)
		{
			m_monsterObj = transform.FindChild(MONSTER_PATH);

			if(m_monsterObj != null &&
			   m_evoManager != null)
			{
				m_monster = m_evoManager.GetResultsMonster(m_monsterObj, false);
			}
		}
	}

	private void _UpdateMonster()
	{
		if(m_evoManager == null ||
		   m_monsterObj == null)
		{
			return;
		}

		if(m_shouldEvolve) //if the monster has leveled up destroy the old monster and create the evolved monster
		{
			// The old monster is destroyed before the evolved one is created on the same
			// transform.
			m_monster.Destroy();
			m_monster = m_evoManager.GetResultsMonster(m_monsterObj, m_shouldEvolve);

			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.EvolutionSound);
		}
	}
	#endregion

	#region Evolution Cookie
	private void _InitializeCookies()
	{
		Transform cookies = transform.FindChild(COOKIES_PATH); //find the cookeis

		if(cookies != null)
		{
			Scaler scaler = new Scaler(cookies); //create a scaler so we can scale it later
			scaler.Scale(0.0f);

			m_cookiePopUp = new PopUp(scaler);

			m_cookiePopUp.SetShowDelegate(_OnShowCookie);
			m_cookiePopUp.SetHideDelegate(_OnHideCookie);

			Transform text = cookies.FindChild(COOKIES_TEXT); //get the cookie text so we can start it off at 0

			if(text != null)
			{
				m_cookieText = text.GetComponent<TextMesh>();
				m_cookieText.text = "0";
			}
		}
	}

	private void _ShowCookie()
	{
		if(m_cookiePopUp != null)
		{
			m_cookiePopUp.Show();
		}
	}

	private void _HideCookie()
	{
		if(m_cookiePopUp != null)
		{
			m_cookiePopUp.Hide();
		}
	}

	private void _UpdateCookiePopUp(float deltaTime)
	{
		if(m_cookiePopUp != null)
		{
			m_cookiePopUp.Update(deltaTime);
		}
	}

	private void _SetCookieText(int val)
	{
		if(m_cookieText != null)
		{
			m_cookieText.text = val.ToString();
		}
	}

	private void _OnShowCookie()
	{
		_SwitchToState(State.COUNT_COOKIES); //switch to counting cookies
	}

	private void _OnHideCookie()
	{

	}

	private void _CountCookies()
	{
		if(m_gameManager == null ||
		   m_evoManager == null)
		{
			return;
		}

		m_animTimer += Time.deltaTime;
		float time = m_animTimer / COOKIE_COUNT_TIME; //the time amount for lerping
		// Counts from 0 up to this round's cookies. Lerp clamps time, so the last frame lands on
		// the full amount; with 37 cookies at 0.25s of 0.5s it shows 18.
		int currCount = Mathf.FloorToInt(Mathf.Lerp(0, m_gameManager.CookiesConsumed, time)); //lerp the amount of the cookies the player has consumed
		_SetCookieText(currCount); //set the cookie text to the current count

		// The bar takes the saved count plus the count shown so far, so it continues from where
		// earlier rounds left it rather than from empty.
		float val = m_evoManager.GetCookiePercentage(m_initialCookieCount + currCount); //get the new cookie percentabe for teh player
		_SetEvolutionBarValue(val); //update the evolution bar

		// These flags are never cleared, so each count starts its looping sound only once per
		// dialog. The loop is stopped when the count completes.
		if(!m_startedCookieCounting) //if we haven't started the sound, start the sound
		{
			m_currentSound = m_soundManager.PlayLoopSound(GameSoundManager.GameSoundName.ResultsCalculation);
			m_startedCookieCounting = true;
		}

		if(m_animTimer >= COOKIE_COUNT_TIME) //if the timer is complete move on to the next state
		{
			m_animTimer = 0.0f;
			m_currentSound.ForceStopSound();
			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ResultsCalculationFinish);
			// The level is recalculated once the cookie count finishes, before the threshold
			// pop-up reads the evolution data.
			m_evoManager.UpdateMonsterLevel();
			
			_SwitchToState(State.SHOW_EVO_POP_UP);
		}
	}
	#endregion

	#region Score Count
	private void _InitializeScore()
	{
		Transform score = transform.FindChild(SCORE_PATH); //find the score

		if(score != null)
		{
			Scaler scaler = new Scaler(score); //create a scaler so we can scale it later
			scaler.Scale(0.0f);

			m_scorePopUp = new PopUp(scaler);
			
			m_scorePopUp.SetShowDelegate(_OnShowScore);
			m_scorePopUp.SetHideDelegate(_OnHideScore);
			
			Transform text = score.FindChild(SCORE_TEXT); //get the score text so we can start it off at 0
			
			if(text != null)
			{
				m_scoreText = text.GetComponent<TextMesh>();
				m_scoreText.text = "0";
			}
		}
	}

	private void _ShowScore()
	{
		if(m_scorePopUp != null)
		{
			m_scorePopUp.Show();
		}
	}

	private void _HideScore()
	{
		if(m_scorePopUp != null)
		{
			m_scorePopUp.Hide();
		}
	}
	
	private void _UpdateScorePopUp(float deltaTime)
	{
		if(m_scorePopUp != null)
		{
			m_scorePopUp.Update(deltaTime);
		}
	}
	
	private void _SetScoreText(int val)
	{
		if(m_scoreText != null)
		{
			m_scoreText.text = val.ToString();
		}
	}
	
	private void _OnShowScore()
	{
		_SwitchToState(State.COUNT_SCORE); //switch to counting the score
	}
	
	private void _OnHideScore()
	{
		
	}
	
	private void _CountScore()
	{
		if(m_gameManager == null)
		{
			return;
		}

		m_animTimer += Time.deltaTime;
		float time = m_animTimer / SCORE_COUNT_TIME; //the time amount for lerping
		int currCount = Mathf.FloorToInt(Mathf.Lerp(0, m_gameManager.TimeScore, time)); //lerp the score amount the player has earned
		_SetScoreText(currCount); //set the score text to the current count

		if(!m_startedScoreCounting) //if we haven't started the sound, start the sound
		{
			m_currentSound = m_soundManager.PlayLoopSound(GameSoundManager.GameSoundName.ResultsCalculation);
			m_startedScoreCounting = true;
		}

		if(m_animTimer >= SCORE_COUNT_TIME) //if the timer is complete move on to the next state
		{
			m_animTimer = 0.0f;
			m_currentSound.ForceStopSound();
			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ResultsCalculationFinish);

			_SwitchToState(State.SHOW_TOTAL);
		}
	}
	#endregion

	#region Total Count
	private void _InitializeTotal()
	{
		Transform total = transform.FindChild(TOTAL_PATH); //find the total

		if(total != null)
		{
			Scaler scaler = new Scaler(total); //create a scaler so we can scale it later
			scaler.Scale(0.0f);

			m_totalPopUp = new PopUp(scaler);
			
			m_totalPopUp.SetShowDelegate(_OnShowTotal);
			m_totalPopUp.SetHideDelegate(_OnHideTotal);
			
			Transform text = total.FindChild(TOTAL_TEXT); //get the total text so we can start it off at 0
			
			if(text != null)
			{
				m_totalText = text.GetComponent<TextMesh>();
				m_totalText.text = "0";
			}
		}
	}

	private void _ShowTotal()
	{
		if(m_totalPopUp != null)
		{
			m_totalPopUp.Show();
		}
	}

	private void _HideTotal()
	{
		if(m_totalPopUp != null)
		{
			m_totalPopUp.Hide();
		}
	}

	private void _UpdateTotalPopUp(float deltaTime)
	{
		if(m_totalPopUp != null)
		{
			m_totalPopUp.Update(deltaTime);
		}
	}

	private void _SetTotalText(int val)
	{
		if(m_totalText != null)
		{
			m_totalText.text = val.ToString();
		}
	}

	private void _OnShowTotal()
	{
		_SwitchToState(State.COUNT_TOTAL); //switch to counting the total
	}
	
	private void _OnHideTotal()
	{
		
	}

	private void _CountTotal()
	{
		if(m_gameManager == null ||
		   m_evoManager == null)
		{
			return;
		}

		m_animTimer += Time.deltaTime;
		float time = m_animTimer / TOTAL_COUNT_TIME; //the time amount for lerping
		// Mathf.Lerp clamps time to 0..1, so the frame that overshoots the duration still shows
		// the exact total. FloorToInt keeps the text whole; with TotalScore 250 at 0.2s of 0.5s it
		// shows 100.
		int currCount = Mathf.FloorToInt(Mathf.Lerp(0, m_gameManager.TotalScore, time)); //lerp the total amount the player has earned
		_SetTotalText(currCount); //set the total text to the current count

		if(!m_startedTotalCounting) //if we haven't started the sound, start the sound
		{
			m_currentSound = m_soundManager.PlayLoopSound(GameSoundManager.GameSoundName.ResultsCalculation);
			m_startedTotalCounting = true;
		}
		
		if(m_animTimer >= TOTAL_COUNT_TIME) //if the timer is complete move on to the next state
		{
			m_animTimer = 0.0f;
			m_currentSound.ForceStopSound();
			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ResultsCalculationFinish);
			// Levels are recalculated again after the total, and the level-up path is taken only
			// if the level now differs from the one captured in Initialize.
			m_evoManager.UpdateMonsterLevel();

			if(m_initialMonsterLevel != m_evoManager.MonsterLevel) //if the monster has leveled its time to level up
			{
				_SwitchToState(State.LEVEL_UP_FADE_IN);
			}
			else //the monster hasn't leveled up show the buttons
			{
				_SwitchToState(State.SHOW_BUTTONS);
			}
		}
	}
	#endregion
	#endregion

	#region Level Up Text

	#region Level Up Fader
	private void _InitializeLevelFader()
	{
		if(m_levelFadeRenderer == null)
		{
			Transform fader = transform.FindChild(LEVEL_FADE_PATH);

			if(fader != null)
			{
				m_levelFadeRenderer = fader.renderer as SpriteRenderer;
				
				if(m_levelFadeRenderer != null)
				{
					m_levelFader = new Fader(m_levelFadeRenderer, FADE_START_ALPHA, FADE_END_ALPHA);
					m_levelFader.Alpha = FADE_START_ALPHA;
					
					m_levelFader.SetFadeInDelegate(_OnLevelFadeIn);
					m_levelFader.SetFadeOutDelegate(_OnLevelFadeOut);
				}
			}
		}
	}
	
	private void _LevelFadeIn()
	{
		if(m_levelFader != null)
		{
			m_levelFader.FadeIn();
		}
	}
	
	private void _LevelFadeOut()
	{
		if(m_levelFader != null)
		{
			m_levelFader.FadeOut();
		}
	}
	
	private void _UpdateLevelFader(float deltaTime) //updates the level up fader
	{
		if(m_levelFader != null)
		{
			m_levelFader.Update(deltaTime);
		}
	}
	
	private void _OnLevelFadeIn()
	{
		_SwitchToState(State.EVOLVE_MONSTER);
	}
	
	private void _OnLevelFadeOut()
	{
		_SwitchToState(State.PAN_LEFT);
	}
	#endregion

	#region Level Up Pop Up
	private void _InitializeLevelPopUp()
	{
		Transform levelPopUp = transform.FindChild(LEVEL_UP_PATH);

		if(levelPopUp != null)
		{
			Scaler scaler = new Scaler(levelPopUp);
			scaler.Scale(0.0f);

			m_levelPopUp = new PopUp(scaler, 0.5f);

			m_levelPopUp.SetShowDelegate(_OnLevelPopUpShow);
			m_levelPopUp.SetHideDelegate(_OnLevelPopUpHide);
		}
	}
	
	private void _ShowLevelPopUp()
	{
		if(m_levelPopUp != null)
		{
			m_levelPopUp.Show();
		}
	}
	
	private void _HideLevelPopUp()
	{
		if(m_levelPopUp != null)
		{
			m_levelPopUp.Hide();
		}
	}
	
	private void _UpdateLevelPopUp(float deltaTime)
	{
		if(m_levelPopUp != null)
		{
			m_levelPopUp.Update(deltaTime);
		}
	}
	
	private void _OnLevelPopUpShow()
	{
		_SwitchToState(State.SHOW_BUTTONS);
	}
	
	private void _OnLevelPopUpHide()
	{
		
	}
	#endregion

	#endregion

	#region Buttons
	private void _InitializeButtons() //initialize all the buttons
	{
		//exit button
		Transform exitButtonTransform = transform.FindChild(EXIT_BUTTON_PATH);

		if(exitButtonTransform != null)
		{
			m_exitButton = exitButtonTransform.gameObject.AddComponent<TapButton>();

			if(m_exitButton != null)
			{
				m_exitButton.Initialize();

				m_exitButton.SetStartDelegate(_OnExitButtonTap);
				m_exitButton.SetEndDelegate(_Exit);

				m_exitScaler = m_exitButton.ButtonScaler;
				// Buttons start at zero scale and appear only in SHOW_BUTTONS.
				m_exitScaler.Scale(0.0f);
			}
		}

		//facebook button
		Transform facebookButtonTransform = transform.FindChild(FB_BUTTON_PATH);

		if(facebookButtonTransform != null)
		{
			m_facebookButton = facebookButtonTransform.gameObject.AddComponent<TapButton>();

			if(m_facebookButton != null)
			{
				m_facebookButton.Initialize();

				m_facebookButton.SetStartDelegate(_OnFacebookButtonTap);
				m_facebookButton.SetEndDelegate(_PostOnFacebook);

				m_facebookScaler = m_facebookButton.ButtonScaler;
				m_facebookScaler.Scale(0.0f);
			}
		}

		//reset button
		Transform resetButtonTransform = transform.FindChild(RESET_BUTTON_PATH);
		
		if(resetButtonTransform != null)
		{
			m_resetButton = resetButtonTransform.gameObject.AddComponent<TapButton>();
			
			if(m_resetButton != null)
			{
				m_resetButton.Initialize();

				m_resetButton.SetStartDelegate(_OnResetButtonTap);
				m_resetButton.SetEndDelegate(_Reset);

				m_resetScaler = m_resetButton.ButtonScaler;
				m_resetScaler.Scale(0.0f);
			}
		}
	}

	private void _UpdateButtons(float deltaTime) //update all the button components
	{
		if(m_exitButton != null)
		{
			m_exitButton.UpdateButton(deltaTime);
		}

		if(m_facebookButton != null)
		{
			m_facebookButton.UpdateButton(deltaTime);
		}

		if(m_resetButton != null)
		{
			m_resetButton.UpdateButton(deltaTime);
		}
	}

	private void _OnExitButtonTap()
	{
		// Taps are ignored unless the dialog is idle, so buttons cannot fire while they are still
		// scaling in or out.
		if(m_state == State.IDLE &&
		   m_exitButton != null)
		{
			_PlayButtonClickSound();
			
			// OnPress runs the button's own press handling. The end delegate set at initialization
			// performs the actual action.
			m_exitButton.OnPress();
		}
	}

	private void _Exit()
	{
		if(m_gameManager != null)
		{
			m_gameManager.OnCloseButtonValueChange();
		}
	}

	private void _OnFacebookButtonTap()
	{
		if(m_state == State.IDLE &&
		   m_facebookButton != null)
		{
			_PlayButtonClickSound();
			
			m_facebookButton.OnPress();
		}
	}

	private void _PostOnFacebook()
	{
		FacebookManager fbManager = FacebookManager.Instance;
		
		if(fbManager != null)
		{
			if(m_shouldEvolve)
			{
				// The share calls take counts as uint.
				fbManager.ShareEvolution((uint)m_evoManager.CookieCount, m_evoManager.MonsterLevel);
			}
			else
			{
				fbManager.ShareScore((uint)m_gameManager.TotalScore);
			}
		}
	}

	private void _OnResetButtonTap()
	{
		if(m_state == State.IDLE &&
		   m_resetButton != null)
		{
			_PlayButtonClickSound();
			
			m_resetButton.OnPress();
		}
	}

	private void _Reset()
	{
		if(GameManager.Instance != null)
		{
			GameManager.Instance.OnRetryButtonValueChange();
		}
	}

	private void _ShowButtons()
	{
		_ScaleButtons(0f, 1f, State.IDLE);
	}

	private void _HideButtons()
	{
		_ScaleButtons(1f, 0f, State.PAN_LEFT);
	}

	private void _ScaleButtons(float start, float end, State nextState) //scale the buttons
	{
		// Scaling proceeds only when all three buttons exist. If any one is missing, the state
		// never advances past this step.
		if(m_exitButton == null ||
		   m_facebookButton == null ||
		   m_resetButton == null)
		{
			return;
		}

		m_animTimer += Time.deltaTime;
		float time = m_animTimer / SCALE_TIME;
		// All three buttons share one scale value so they grow and shrink together. Lerp clamps,
		// so they end at exactly 0 or 1.
		float scale = Mathf.Lerp(start, end, time);

		m_exitScaler.Scale(scale);
		m_facebookScaler.Scale(scale);
		m_resetScaler.Scale(scale);
		
		if(m_animTimer >= SCALE_TIME)
		{
			m_animTimer = 0f;
			// Assigns the state directly rather than through _SwitchToState, so the predecessor
			// checks there do not apply to this step.
			m_state = nextState;
		}
	}
	#endregion
}
