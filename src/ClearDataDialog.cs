/*
 * Runs a modal yes/no confirmation as a chain of callbacks. ShowDialog starts the backdrop
 * fade-in, the fader's fade-in callback shows the popup, and the popup's show callback sets IDLE.
 * Only in IDLE are taps accepted. A button's end callback stores the answer and hides the popup,
 * the hide callback starts the fade-out, and the fade-out callback passes the stored answer to the
 * delegate and sets CLOSE. Initialize must run before ShowDialog, and Update must keep ticking the
 * helpers so they can reach those callbacks.
 */
using UnityEngine;

public class ClearDataDialog : MonoBehaviour 
{
	//--------------------------------
	private enum State
	{
		NONE = 0,
		FADE_IN,
		SHOW_POP_UP,
		IDLE,
		HIDE_POP_UP,
		FADE_OUT,
		CLOSE,
	}
	
	private const string FADE_CHILD_PATH = "Fade";
	private const float FADE_START_ALPHA = 0.0f;
	/// <summary>
	/// The backdrop only dims to half opacity, so the scene behind stays visible.
	/// </summary>
	private const float FADE_END_ALPHA = 0.5f;
	
	private const string POP_UP_DIALOG_PATH = "PopUp";
	
	/// <summary>
	/// The buttons sit under the popup, so their paths are built from the popup's path.
	/// </summary>
	private const string YES_BUTTON_PATH = POP_UP_DIALOG_PATH + "/Yes";
	private const string NO_BUTTON_PATH = POP_UP_DIALOG_PATH + "/No";
	
	public delegate void ClearDataDelegate(bool result);
	
	//--------------------------------
	private State m_state;
	/// <summary>
	/// Stays null when Main.Instance is null; the button sound is then skipped.
	/// </summary>
	private GameSoundManager m_soundManager = null;
	
	// fader
	private SpriteRenderer m_fadeRenderer;
	private Fader m_fader;

	// dialog
	private Transform m_popUpDialog;
	private Scaler m_scaler;
	private PopUp m_popUp = null;
	
	// result
	private bool m_result;
	
	// buttons
	private TapButton m_yesButton;
	private TapButton m_noButton;
	
	private ClearDataDelegate m_delegate = null;
	
	//--------------------------------
	#region Monobehaviour
	void Update()
	{
		float elapsedTime = Time.deltaTime;
		// The fader and popup are plain objects made with new, and the buttons are driven through
		// UpdateButton, so this is where they get each frame's delta time.
		if (m_popUp != null) m_popUp.Update(elapsedTime);
		if (m_fader != null) m_fader.Update(elapsedTime);
		if (m_yesButton != null) m_yesButton.UpdateButton(elapsedTime);
		if (m_noButton != null) m_noButton.UpdateButton(elapsedTime);
	}
	#endregion
	
	//--------------------------------
	#region Members
	public void Initialize()
	{
		Main main = Main.Instance;
		if (main != null)
			m_soundManager = main.SoundManager;
		
		_InitializeFade();
		_InitializeDialog();
		_InitializeButtons();
	}
	
	public void ShowDialog()
	{
		_FadeIn();
	}
	
	private void _InitializeFade()
	{
		// The null guard means a second Initialize keeps the existing renderer and fader instead
		// of rebuilding them.
		if (m_fadeRenderer == null)
		{
			Transform fadeTransform = transform.FindChild(FADE_CHILD_PATH);
			if (fadeTransform != null)
			{
				m_fadeRenderer = fadeTransform.renderer as SpriteRenderer;
				if (m_fadeRenderer != null)
				{
					m_fader = new Fader(m_fadeRenderer, FADE_START_ALPHA, FADE_END_ALPHA);
					// Starting at the start alpha keeps the backdrop invisible until ShowDialog
					// fades it in.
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
		
		m_state = State.FADE_IN;
	}
	
	private void _FadeOut()
	{
		if (m_fader != null)
		{
			m_fader.FadeOut();
		}
		
		m_state = State.FADE_OUT;
	}
	
	private void _OnFadeIn()
	{
		_ShowPopUp();
	}

	private void _OnFadeOut()
	{
		_SendResults();
	}
	
	/// <summary>
	/// Unlike the fade and buttons, this has no guard, so every Initialize builds a new Scaler and
	/// PopUp and rebinds the callbacks.
	/// </summary>
	private void _InitializeDialog()
	{
		m_popUpDialog = transform.FindChild(POP_UP_DIALOG_PATH);
		if (m_popUpDialog != null)
		{
			m_scaler = new Scaler(m_popUpDialog);
			if (m_scaler != null)
			{
				// Scaling to zero hides the popup until the fade-in finishes and Show is called.
				m_scaler.Scale(0.0f);
				
				m_popUp = new PopUp(m_scaler);
				m_popUp.SetShowDelegate(_OnShow);
				m_popUp.SetHideDelegate(_OnHide);
			}
		}
	}
	
	private void _ShowPopUp()
	{
		if (m_popUp != null)
		{
			m_popUp.Show();
		}
		
		m_state = State.SHOW_POP_UP;
	}
	
	private void _HidePopUp()
	{
		if (m_popUp != null)
		{
			m_popUp.Hide();
		}
		
		m_state = State.HIDE_POP_UP;
	}
	
	private void _OnShow()
	{
		m_state = State.IDLE;
	}
	
	private void _OnHide()
	{
		_FadeOut();
	}
	
	private void _InitializeButtons()
	{
		// yes button
		if (m_yesButton == null)
		{
			Transform yesTransform = transform.FindChild(YES_BUTTON_PATH);
			if (yesTransform != null)
			{
				m_yesButton = yesTransform.gameObject.AddComponent<TapButton>();
				if (m_yesButton != null)
				{
					m_yesButton.Initialize();
					// The start delegate plays the sound and presses the button, which only
					// happens in IDLE. The end delegate records the answer and begins closing.
					m_yesButton.SetStartDelegate(_OnYesButtonTap);
					m_yesButton.SetEndDelegate(_ConfirmClearData);
				}
			}
		}
		
		// no button
		if (m_noButton == null)
		{
			Transform noTransform = transform.FindChild(NO_BUTTON_PATH);
			if (noTransform != null)
			{
				m_noButton = noTransform.gameObject.AddComponent<TapButton>();
				if (m_noButton != null)
				{
					m_noButton.Initialize();
					m_noButton.SetStartDelegate(_OnNoButtonTap);
					m_noButton.SetEndDelegate(_RefuseClearData);
				}
			}
		}
	}
	
	private void _PlayButtonSound()
	{
		// Plays only when a sound manager was found and its sound toggle is on.
		if (m_soundManager != null && m_soundManager.ToggleSounds == true)
		{
			m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClicked, 0.0f);
		}
	}

	private void _OnYesButtonTap()
	{
		// The IDLE check ignores taps while fading or while the popup is still animating in or
		// out.
		if (m_yesButton != null && m_state == State.IDLE)
		{
			_PlayButtonSound();
			
			m_yesButton.OnPress();
		}
	}
	
	private void _ConfirmClearData()
	{
		// The answer must be stored before hiding, because it is only read at the end of the
		// fade-out in _SendResults.
		m_result = true;
		_HidePopUp();
	}
	
	private void _OnNoButtonTap()
	{
		if (m_noButton != null && m_state == State.IDLE)
		{
			_PlayButtonSound();
			
			m_noButton.OnPress();
		}
	}
	
	private void _RefuseClearData()
	{
		m_result = false;
		_HidePopUp();
	}
	
	/// <summary>
	/// Reached only from the fader's fade-out callback, so the caller hears the answer after the
	/// dialog is fully gone. With no delegate set, the answer is dropped.
	/// </summary>
	private void _SendResults()
	{
		if (m_delegate != null)
		{
			m_delegate(m_result);
		}
		
		m_state = State.CLOSE;
	}
	
	public void SetDelegate(ClearDataDelegate clearDelegate)
	{
		m_delegate = clearDelegate;
	}
	#endregion
}
