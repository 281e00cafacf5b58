/*
 * Runs a pause overlay as a one-way state machine driven from Update: a dimming sprite fades in,
 * the dialog slides in from the left, and its five buttons scale up before input is accepted.
 * Resuming runs the same steps in reverse and then tells the game manager to resume. Initialize
 * must be called before ShowDialog, because it finds the child transforms, adds the button
 * components and parks the dialog off to the left. Each step ends by requesting the next state,
 * and _SwitchToState accepts a request only from the state directly before it, so stray or
 * repeated requests are ignored.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour 
{
    private const string DIALOG_PATH = "Dialog";
    private const string BG_PATH = "Background";
    /// <summary>
    /// Seconds one slide of the dialog takes, used for both the slide in and the slide out.
    /// </summary>
    private const float PAN_TIME = 0.1f;

    #region Exit button
    private const string EXIT_BUTTON_PATH = "Dialog/Exit";
    #endregion

    #region Reset button
    private const string RESET_BUTTON_PATH = "Dialog/Reset";
    #endregion

    #region Resume button
    private const string RESUME_BUTTON_PATH = "Dialog/Resume";
    #endregion

    #region SFX button
    /// <summary>
    /// Resources paths of the on and off sprites handed to the SFX toggle button.
    /// </summary>
    private const string SFX_ENABLE_PATH = "Menu/Pause/Source/UI_Pause_Sounds_On";
    private const string SFX_DISABLE_PATH = "Menu/Pause/Source/UI_Pause_Sounds_Off";
    private const string SFX_BUTTON_PATH = "Dialog/SFX";
    #endregion

    #region BGM button
    private const string BGM_ENABLE_PATH = "Menu/Pause/Source/UI_Pause_Sounds_BGM_On";
    private const string BGM_DISABLE_PATH = "Menu/Pause/Source/UI_Pause_Sounds_BGM_Off";
    private const string BGM_BUTTON_PATH = "Dialog/BGM";
    #endregion
    /// <summary>
    /// Seconds the buttons take to grow from scale 0 to 1 or shrink back.
    /// </summary>
    private const float SCALE_TIME = 0.1f;

    #region Fader
    private const string FADE_CHILD_PATH = "Fade";
    /// <summary>
    /// The overlay's alpha runs from fully clear to half opaque, and the same two values are passed
    /// to the Fader.
    /// </summary>
    private const float FADE_START_ALPHA = 0.0f;
    private const float FADE_END_ALPHA = 0.5f;
    #endregion

    /// <summary>
    /// Order of the show and hide sequence, from NONE through CLOSE; each value can only be reached
    /// from the one listed just before it.
    /// </summary>
    private enum State
    {
        NONE,
        FADE_IN,
        PAN_RIGHT,
        SHOW_BUTTONS,
        IDLE,
        HIDE_BUTTONS,
        PAN_LEFT,
        FADE_OUT,
        CLOSE
    };

    private State m_state;

    private GameManager       m_gameManager;
    private GameSoundManager  m_soundManager;
    private DataManager       m_dataManager;

    private Transform         m_pauseDialog;
    /// <summary>
    /// Slide endpoints on the world x axis: the end is where the dialog was placed in the scene,
    /// and the start is one background width to the left of that.
    /// </summary>
    private float             m_dialogStartPos;
    private float             m_dialogEndPos;
    /// <summary>
    /// Seconds spent in the current slide; reset to zero when a slide completes so the next slide
    /// starts from the beginning.
    /// </summary>
    private float             m_panTimer;

    private TapButton         m_exitButton;
    private Scaler            m_exitScaler;

    private TapButton         m_resetButton;
    private Scaler            m_resetScaler;

    private TapButton         m_resumeButton;
    private Scaler            m_resumeScaler;

    private Sprite            m_sfxEnableSprite;
    private Sprite            m_sfxDisableSprite;
    private ToggleButton      m_sfxButton;
    private Scaler            m_sfxScaler;

    private Sprite            m_bgmEnableSprite;
    private Sprite            m_bgmDisableSprite;
    private ToggleButton      m_bgmButton;
    private Scaler            m_bgmScaler;

    /// <summary>
    /// Seconds spent in the current show or hide scaling of the buttons, shared by both directions
    /// and reset on completion.
    /// </summary>
    private float             m_scaleTimer;

    private SpriteRenderer    m_fadeRenderer;
    private Fader             m_fader;

    /*********************************************************************************************/
    // UNITY METHODS

    /* Unity */ void Update()
    {
        // Each state advances its own animation here, and button input is only processed in IDLE;
        // NONE and CLOSE do nothing.
        float deltaTime = Time.deltaTime;
        switch (m_state)
        {
            case State.FADE_IN:
                _UpdateFader(deltaTime);
                break;
            case State.PAN_RIGHT:
                _PanRight();
                break;
            case State.SHOW_BUTTONS:
                _ShowButtons();
                break;
            case State.IDLE:
                _UpdateButton(deltaTime);
                break;
            case State.HIDE_BUTTONS:
                _HideButtons();
                break;
            case State.PAN_LEFT:
                _PanLeft();
                break;
            // The fade-out uses the same fader update as the fade-in; the direction was already
            // chosen when _FadeOut ran.
            case State.FADE_OUT:
                _UpdateFader(deltaTime);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each target state is accepted only from its predecessor. For example, asking for
    /// HIDE_BUTTONS while still in SHOW_BUTTONS changes nothing. There is no transition out of
    /// CLOSE.
    /// </summary>
    private void _SwitchToState(State newState)
    {
        switch (newState)
        {
            case State.FADE_IN:
                if (m_state == State.NONE)
                {
                    // The fader is started before the state changes, so the first update in
                    // FADE_IN already animates.
                    _FadeIn();
                    m_state = State.FADE_IN;
                }
                break;
            case State.PAN_RIGHT:
                if (m_state == State.FADE_IN)
                {
                    m_state = State.PAN_RIGHT;
                }
                break;
            case State.SHOW_BUTTONS:
                if (m_state == State.PAN_RIGHT)
                {
                    m_state = State.SHOW_BUTTONS;
                }
                break;
            case State.IDLE:
                if (m_state == State.SHOW_BUTTONS)
                {
                    m_state = State.IDLE;
                }
                break;
            case State.HIDE_BUTTONS:
                if (m_state == State.IDLE)
                {
                    m_state = State.HIDE_BUTTONS;
                }
                break;
            case State.PAN_LEFT:
                if (m_state == State.HIDE_BUTTONS)
                {
                    m_state = State.PAN_LEFT;
                }
                break;
            case State.FADE_OUT:
                if (m_state == State.PAN_LEFT)
                {
                    // The fader is switched to fading out before the state changes, so the next
                    // update dims the overlay away.
                    _FadeOut();
                    m_state = State.FADE_OUT;
                }
                break;
            case State.CLOSE:
                if (m_state == State.FADE_OUT)
                {
                    m_state = State.CLOSE;
                }
                break;
            default:
                break;
        }
    }

    /*********************************************************************************************/
    // PUBLIC METHODS

    public void Initialize()
    {
        // The sound manager comes only from the game manager, so without a GameManager instance no
        // click sounds play and the sound toggles do nothing.
        m_gameManager = GameManager.Instance;
        if (m_gameManager != null)
        {
            m_soundManager = m_gameManager.GameSoundManager;
        }
        m_dataManager = DataManager.Instance;

        // Fade, dialog and buttons are set up in this order. The buttons are scaled to 0 here so
        // they stay hidden until SHOW_BUTTONS.
        _InitializeFade();

        _InitializePauseDialog();

        _InitializeButtons();
    }

    public void ShowDialog()
    {
        // Has an effect only while the state is NONE; any later call is ignored by _SwitchToState.
        _SwitchToState(State.FADE_IN);
    }

    #region Button Click Sound
    private void _PlayButtonClickSound()
    {
        if (m_soundManager == null)
        {
            return;
        }

        // Does nothing when no sound manager was found.
        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClicked, 0f);
    }
    #endregion

    #region Dialog methods

    /// <summary>
    /// Find dialog transform
    /// </summary>
    private void _InitializePauseDialog()
    {
        // Runs only once; a second call finds m_pauseDialog already set and leaves the position
        // alone.
        if (m_pauseDialog == null)
        {
            m_pauseDialog = transform.FindChild(DIALOG_PATH);
            if (m_pauseDialog != null)
            {
                Transform background = m_pauseDialog.FindChild(BG_PATH);
                if (background != null)
                {
                    Renderer dialogRenderer = background.renderer;
                    if (dialogRenderer != null)
                    {
                        Camera mainCamera = Camera.main;
                        if (mainCamera != null)
                        {
                            // The x of this point is the world x of the viewport's right edge,
                            // used as the screen width, and it is compared with half the
                            // background width.
                            Vector3 worldSize = mainCamera.ViewportToWorldPoint(Vector3.right);
                            float screenWidth = worldSize.x;
                            float elementWidth = dialogRenderer.bounds.size.x * 0.5f;
                            if (screenWidth > elementWidth)
                            {
                                // Enlarges the dialog only when the screen is wider. Example: a
                                // screen x of 5 against a background 6 wide gives half-width 3 and
                                // a scale of 5/3, about 1.67. A narrower screen leaves the scale
                                // unchanged.
                                float scale = screenWidth / elementWidth;
                                Vector3 scaleVec = m_pauseDialog.localScale;
                                scaleVec *= scale;
                                m_pauseDialog.localScale = scaleVec;
                            }
                        }

                        // The bounds are read again after any scaling, so the start offset uses
                        // the final width, which puts the dialog fully one width to the left of
                        // its scene position.
                        m_dialogStartPos = m_pauseDialog.position.x - dialogRenderer.bounds.size.x;
                        m_dialogEndPos = m_pauseDialog.position.x;

                        // Moves the dialog to the off-screen start so the first PAN_RIGHT frame
                        // slides it in from there.
                        Vector3 adjustToStartingPos = m_pauseDialog.position;
                        adjustToStartingPos.x = m_dialogStartPos;
                        m_pauseDialog.position = adjustToStartingPos;
                    }
                }
            }
        }
    }

    private void _PanRight()
    {
        _Pan(m_dialogStartPos, m_dialogEndPos, State.SHOW_BUTTONS);
    }

    private void _PanLeft()
    {
        _Pan(m_dialogEndPos, m_dialogStartPos, State.FADE_OUT);
    }

    /// <summary>
    /// Moves the dialog's x from start to end over PAN_TIME. Mathf.Lerp clamps its fraction to 0–1,
    /// so an overshooting frame lands exactly on end. Example: at 0.016 s per frame the timer
    /// reaches 0.112 on the 7th frame, the fraction 1.12 clamps to 1, the timer resets and
    /// nextState is requested.
    /// </summary>
    private void _Pan(float start, float end, State nextState)
    {
        if (m_pauseDialog == null)
        {
            return;
        }

        m_panTimer += Time.deltaTime;
        float percentX = m_panTimer / PAN_TIME;

        Vector3 position = m_pauseDialog.position;
        position.x = Mathf.Lerp(start, end, percentX);
        m_pauseDialog.position = position;

        if (m_panTimer >= PAN_TIME)
        {
            m_panTimer = 0.0f;
            _SwitchToState(nextState);
        }
    }
    #endregion

    #region Button methods
    private void _InitializeButtons()
    {
        _InitializeExitButton();

        _InitializeResetButton();
        
        _InitializeResumeButton();

        _InitializeSfxButton();

        _InitializeBgmButton();
    }

    /// <summary>
    /// Called only in IDLE, so the buttons receive updates only once they are fully shown.
    /// </summary>
    private void _UpdateButton(float deltaTime)
    {
        if (m_exitButton != null)
        {
            m_exitButton.UpdateButton(deltaTime);
        }

        if (m_resetButton != null)
        {
            m_resetButton.UpdateButton(deltaTime);
        }

        if (m_resumeButton != null)
        {
            m_resumeButton.UpdateButton(deltaTime);
        }

        if (m_bgmButton != null)
        {
            m_bgmButton.UpdateButton(deltaTime);
        }

        if (m_sfxButton != null)
        {
            m_sfxButton.UpdateButton(deltaTime);
        }
    }

    #region Exit button
    /// <summary>
    /// Adds a TapButton to the child. The start delegate reacts to the tap and the end delegate
    /// does the exit; the button begins at scale 0.
    /// </summary>
    private void _InitializeExitButton()
    {
        if (m_exitButton == null)
        {
            Transform exitTransform = transform.FindChild(EXIT_BUTTON_PATH);
            if (exitTransform != null)
            {
                m_exitButton = exitTransform.gameObject.AddComponent<TapButton>();
                if (m_exitButton != null)
                {
                    m_exitButton.Initialize();
                    m_exitButton.SetStartDelegate(_OnExitButtonTap);
                    m_exitButton.SetEndDelegate(_Exit);

                    m_exitScaler = m_exitButton.ButtonScaler;
                    m_exitScaler.Scale(0f);
                }
            }
        }
    }

    private void _OnExitButtonTap()
    {
        // Taps are ignored while the dialog is animating, so nothing can be triggered during the
        // fade, slide or scaling.
        if (m_state == State.IDLE &&
            m_exitButton != null)
        {
            _PlayButtonClickSound();
            m_exitButton.OnPress();
        }
    }

    private void _Exit()
    {
        if (m_gameManager != null)
        {
            // Leaves to the title through the game manager and does not run the close animation.
            m_gameManager.OnTitleButtonValueChange();
        }
    }

    #endregion

    #region Reset button
    /// <summary>
    /// Same wiring as the exit button, with the reset action as the end delegate.
    /// </summary>
    private void _InitializeResetButton()
    {
        if (m_resetButton == null)
        {
            Transform resetTransform = transform.FindChild(RESET_BUTTON_PATH);
            if (resetTransform != null)
            {
                m_resetButton = resetTransform.gameObject.AddComponent<TapButton>();
                if (m_resetButton != null)
                {
                    m_resetButton.Initialize();
                    m_resetButton.SetStartDelegate(_OnResetButtonTap);
                    m_resetButton.SetEndDelegate(_OnReset);

                    m_resetScaler = m_resetButton.ButtonScaler;
                    m_resetScaler.Scale(0f);
                }
            }
        }
    }

    private void _OnResetButtonTap()
    {
        if (m_state == State.IDLE &&
            m_resetButton != null)
        {
            _PlayButtonClickSound();
            m_resetButton.OnPress();
        }
    }

    /// <summary>
    /// Reads GameManager.Instance directly instead of the cached m_gameManager.
    /// </summary>
    private void _OnReset()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnResetButtonValueChange();
        }
    }
    #endregion

    #region Resume button
    private void _InitializeResumeButton()
    {
        if (m_resumeButton == null)
        {
            Transform resumeTransform = transform.FindChild(RESUME_BUTTON_PATH);
            if (resumeTransform != null)
            {
                m_resumeButton = resumeTransform.gameObject.AddComponent<TapButton>();
                if (m_resumeButton != null)
                {
                    m_resumeButton.Initialize();
                    m_resumeButton.SetStartDelegate(_OnResumeButtonTap);
                    m_resumeButton.SetEndDelegate(_Resume);

                    m_resumeScaler = m_resumeButton.ButtonScaler;
                    m_resumeScaler.Scale(0f);
                }
            }
        }
    }

    private void _OnResumeButtonTap()
    {
        if (m_state == State.IDLE &&
            m_resumeButton != null)
        {
            _PlayButtonClickSound();
            m_resumeButton.OnPress();
        }
    }

    /// <summary>
    /// Starts the hide sequence, which is accepted only in IDLE. The game manager is told to resume
    /// only after the fade-out finishes, in _OnFadeOut.
    /// </summary>
    private void _Resume()
    {
        _SwitchToState(State.HIDE_BUTTONS);
    }

    /// <summary>
    /// Tap anywhere to resume
    /// </summary>
    public void NotifyResumePress()
    {
        // Has the same IDLE-only effect as the resume button's end delegate, so a press during any
        // animation is ignored.
        _Resume();
    }
    #endregion

    #region SFX Button
    /// <summary>
    /// Sprites are loaded before the button is added because ToggleButton.Initialize takes them
    /// along with the starting toggle value.
    /// </summary>
    private void _InitializeSfxButton()
    {
        if (m_sfxEnableSprite == null)
        {
            m_sfxEnableSprite = Resources.Load<Sprite>(SFX_ENABLE_PATH);
        }

        if (m_sfxDisableSprite == null)
        {
            m_sfxDisableSprite = Resources.Load<Sprite>(SFX_DISABLE_PATH);
        }

        if (m_sfxButton == null)
        {
            Transform sfxTransform = transform.FindChild(SFX_BUTTON_PATH);
            if (sfxTransform != null)
            {
                m_sfxButton = sfxTransform.gameObject.AddComponent<ToggleButton>();
                if (m_sfxButton != null)
                {
                    bool toggle = _GetSfxToggle();
                    m_sfxButton.Initialize(toggle, m_sfxEnableSprite, m_sfxDisableSprite);
                    m_sfxButton.SetStartDelegate(_OnSfxButtonTap);
                    m_sfxButton.SetEndDelegate(_ToggleSfx);

                    // This scaler is built directly on the SFX transform, while the other four
                    // buttons use their ButtonScaler.
                    m_sfxScaler = new Scaler(sfxTransform);
                    m_sfxScaler.Scale(0f);
                }
            }
        }
    }

    /// <summary>
    /// Saved data wins: the toggle is on when SFX is not muted. Without a DataManager, the sound
    /// manager's current flag is used, and it is false when neither exists.
    /// </summary>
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

    /// <summary>
    /// No click is played here, unlike the other buttons; _ToggleSfx plays it afterwards, and only
    /// when sound has just been switched on.
    /// </summary>
    private void _OnSfxButtonTap()
    {
        if (m_state == State.IDLE &&
            m_sfxButton != null)
        {
            // Switch first
            m_sfxButton.Toggle();

            // Play reaction
            m_sfxButton.OnPress();
        }
    }

    private void _ToggleSfx()
    {
        if (m_sfxButton == null ||
            m_dataManager == null ||
            m_soundManager == null)
        {
            return;
        }

        // Play sound
        bool isToggled = m_sfxButton.IsToggled;
        // The button's new toggled value is passed to the sound manager. The mute flag saved next
        // is the inverse of what the sound manager then reports, not the button value itself.
        m_soundManager.ToggleSound(isToggled);

        // Save 
        m_dataManager.IsSFXMuted = !m_soundManager.ToggleSounds;
        m_dataManager.Save();

        // Plays the click only after sound is enabled, so switching SFX off is silent and
        // switching it on confirms with a click.
        if (isToggled == true)
        {
            _PlayButtonClickSound();
        }
    }
    #endregion

    #region BGM Button
    private void _InitializeBgmButton()
    {
        if (m_bgmEnableSprite == null)
        {
            m_bgmEnableSprite = Resources.Load<Sprite>(BGM_ENABLE_PATH);
        }

        if (m_bgmDisableSprite == null)
        {
            m_bgmDisableSprite = Resources.Load<Sprite>(BGM_DISABLE_PATH);
        }

        if (m_bgmButton == null)
        {
            Transform bgmTransform = transform.FindChild(BGM_BUTTON_PATH);
            if (bgmTransform != null)
            {
                m_bgmButton = bgmTransform.gameObject.AddComponent<ToggleButton>();
                if (m_bgmButton != null)
                {
                    // The starting state comes from saved music settings, falling back to the
                    // sound manager.
                    bool toggle = _GetBgmToggle();
                    m_bgmButton.Initialize(toggle, m_bgmEnableSprite, m_bgmDisableSprite);
                    m_bgmButton.SetStartDelegate(_OnBgmButtonTap);
                    m_bgmButton.SetEndDelegate(_ToggleBgm);

                    m_bgmScaler = m_bgmButton.ButtonScaler;
                    m_bgmScaler.Scale(0f);
                }
            }
        }
    }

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
        if (m_state == State.IDLE &&
            m_bgmButton != null)
        {
            //Play sound
            _PlayButtonClickSound();

            // Switch first
            m_bgmButton.Toggle();

            // Play reaction
            m_bgmButton.OnPress();
        }
    }

    /// <summary>
    /// Needs the button, the data manager and the sound manager; if any is missing, neither the
    /// audio change nor the save happens.
    /// </summary>
    private void _ToggleBgm()
    {
        if (m_bgmButton == null ||
            m_dataManager == null ||
            m_soundManager == null)
        {
            return;
        }

        // Play BGM
        bool isToggled = m_bgmButton.IsToggled;
        m_soundManager.ToggleBGMOnOff(isToggled);

        // Save 
        m_dataManager.IsMusicMuted = !m_soundManager.ToggleBGM;
        // Persists the music mute flag right away, so the choice survives leaving the pause
        // dialog.
        m_dataManager.Save();
    }
    #endregion

    /// <summary>
    /// Show all buttons in pause dialog
    /// </summary>
    private void _ShowButtons()
    {
        _ScaleButtons(0f, 1f, State.IDLE);
    }

    /// <summary>
    /// Hide all buttons in pause dialog
    /// </summary>
    private void _HideButtons()
    {
        _ScaleButtons(1f, 0f, State.PAN_LEFT);
    }

    /// <summary>
    /// All five scalers must exist; with any missing, the step does nothing, the timer does not run
    /// and the state does not advance. Otherwise every button gets the same interpolated scale.
    /// With SCALE_TIME 0.1 and 0.025 s frames, hiding sets the scale to 0.75, 0.5, 0.25, then 0 and
    /// requests PAN_LEFT.
    /// </summary>
    private void _ScaleButtons(float start, float end, State nextState)
    {
        if (m_exitScaler == null ||
            m_resetScaler == null ||
            m_resumeScaler == null ||
            m_sfxScaler == null ||
            m_bgmScaler == null)
        {
            return;
        }

        m_scaleTimer += Time.deltaTime;
        float percent = m_scaleTimer / SCALE_TIME;
        float scale = Mathf.Lerp(start, end, percent);

        m_exitScaler.Scale(scale);
        m_resetScaler.Scale(scale);
        m_resumeScaler.Scale(scale);
        m_sfxScaler.Scale(scale);
        m_bgmScaler.Scale(scale);

        if (m_scaleTimer >= SCALE_TIME)
        {
            m_scaleTimer = 0.0f;
            _SwitchToState(nextState);
        }
    }
    #endregion

    #region Fader
    /// <summary>
    /// The fade child must have a SpriteRenderer; the Fader is created only then, starting fully
    /// clear, and its two callbacks drive the state machine onward.
    /// </summary>
    private void _InitializeFade()
    {
        if (m_fadeRenderer == null)
        {
            Transform fadeChild = transform.FindChild(FADE_CHILD_PATH);
            if (fadeChild != null)
            {
                // Stays null when the child's renderer is some other kind, and then no Fader is
                // created.
                m_fadeRenderer = fadeChild.renderer as SpriteRenderer;
                if (m_fadeRenderer != null)
                {
                    m_fader = new Fader(m_fadeRenderer, FADE_START_ALPHA, FADE_END_ALPHA);
                    m_fader.Alpha = FADE_START_ALPHA;

                    m_fader.SetFadeInDelegate(_OnFadeIn);
                    m_fader.SetFadeOutDelegate(_OnFadeOut);
                }
            }
        }
    }

    private void _FadeIn()
    {
        if (m_fader != null)
        {
            m_fader.FadeIn();
        }
    }

    private void _FadeOut()
    {
        if (m_fader != null)
        {
            m_fader.FadeOut();
        }
    }

    private void _UpdateFader(float deltaTime)
    {
        if (m_fader != null)
        {
            m_fader.Update(deltaTime);
        }
    }

    /// <summary>
    /// Registered as the fader's fade-in callback, and the only place that moves FADE_IN to
    /// PAN_RIGHT.
    /// </summary>
    private void _OnFadeIn()
    {
        _SwitchToState(State.PAN_RIGHT);
    }

    /// <summary>
    /// Registered as the fader's fade-out callback. It marks the dialog closed before asking the
    /// game manager to resume.
    /// </summary>
    private void _OnFadeOut()
    {
        _SwitchToState(State.CLOSE);

        // Resume
        if (m_gameManager != null)
        {
            m_gameManager.OnResumeButtonValueChange();
        }
    }
    #endregion
}
