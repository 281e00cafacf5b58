/*
 * Shows scrolling credits over a dimmed backdrop. ShowDialog fades the backdrop in, and the
 * fade-in callback starts a timer that Update uses to move the credits' world y from a start to an
 * end position over CREDITS_DURATION. The scroll ends either when the time runs out or when a
 * touch is released during scrolling. Either way the credits snap to the end position and the
 * backdrop fades out, and the fade-out callback calls the close delegate. Initialize computes the
 * scroll range and places the credits at its start.
 */
using UnityEngine;

public class CreditsDialog : MonoBehaviour 
{
	//--------------------------------
	private enum State
	{
		NONE = 0,
		FADE_IN,
		SHOW_CREDITS,
		FADE_OUT,
		CLOSE
	}
	
	private const string FADE_CHILD_PATH = "Fade";
	private const float FADE_START_ALPHA = 0.0f;
	private const float FADE_END_ALPHA = 0.5f;
	/// <summary>
	/// Passed to the Fader, so both fade-in and fade-out take this many seconds.
	/// </summary>
	private const float FADE_DURATION = 0.5f;
	
	private const string CREDITS_PATH = "Credits";
	private const float CREDITS_DURATION = 15.0f;
	
	private const string BOUNDS_PATH = "Background";
	
	public delegate void CreditsDelegate();
	
	//--------------------------------
	private State m_state;

	// fader
	private SpriteRenderer m_fadeRenderer;
	private Fader m_fader;
	
	private Transform m_credits = null;
	/// <summary>
	/// A value of -1 marks that no scroll is running, and _UpdateCredits skips moving while it
	/// holds.
	/// </summary>
	private float m_creditTime = -1.0f;
	private float m_startPos;
	private float m_endPos;	
	
	/// <summary>
	/// Tracks a held touch so the credits end when the finger is lifted, not when it first touches.
	/// </summary>
	private bool m_isPressed = false;
	
	private CreditsDelegate m_closeDelegate = null;
	
	//--------------------------------
	#region Monobehaviour
	void Update()
	{
		float elapsedTime = Time.deltaTime;
		
		if (m_fader != null) m_fader.Update(elapsedTime);
		_UpdateCredits(elapsedTime);
		
		_CheckInput();
	}
	#endregion
	
	//--------------------------------
	#region Members
	public void Initialize()
	{
		_InitializeFade();
		_InitializeCredits();
		
		m_isPressed = false;
	}
	
	public void ShowDialog()
	{
		_FadeIn();
	}
	
	private void _InitializeFade()
	{
		if (m_fadeRenderer == null)
		{
			Transform fadeTransform = transform.FindChild(FADE_CHILD_PATH);
			if (fadeTransform != null)
			{
				m_fadeRenderer = fadeTransform.renderer as SpriteRenderer;
				if (m_fadeRenderer != null)
				{
					m_fader = new Fader(m_fadeRenderer, FADE_START_ALPHA, FADE_END_ALPHA, FADE_DURATION);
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
		_StartCredits();
	}
	
	private void _OnFadeOut()
	{
		if (m_closeDelegate != null) m_closeDelegate();
	}
	
	private void _InitializeCredits()
	{
		m_credits = transform.FindChild(CREDITS_PATH);
		if (m_credits != null)
		{
			// get credit range
			Transform boundsTransform = m_credits.FindChild(BOUNDS_PATH);
			if (boundsTransform != null)
			{
				// offset
				float topOffset = Camera.main.ViewportToWorldPoint(Vector3.up).y;
				
				// height
				float height = boundsTransform.renderer.bounds.extents.y;
				float center = m_credits.transform.position.y;
				
				// set range
				m_startPos = (center - height - topOffset);
				// For example, a center of 0, a half height of 10 and a top offset of 5 give a
				// range from -15 to 15.
				m_endPos = (center + height + topOffset);
			}
			
			// set to start position
			Vector3 pos = m_credits.transform.position;
			// If there is no Background child, the start position keeps its default of 0.
			pos.y = m_startPos;
			m_credits.transform.position = pos;
		}
	}
	
	private void _StartCredits()
	{
		m_creditTime = 0.0f;
		m_state = State.SHOW_CREDITS;
	}
	
	private void _UpdateCredits(float deltaTime)
	{
		if (m_state == State.SHOW_CREDITS && m_creditTime != -1.0f)
		{
			// update time
			m_creditTime += deltaTime;
			
			// update pos
			float percent = m_creditTime / CREDITS_DURATION;
			// The range was measured in world space, so it is applied to the world position.
			Vector3 pos = m_credits.transform.position;
			pos.y = Mathf.Lerp(m_startPos, m_endPos, percent);
			m_credits.transform.position = pos;
			
			// check if complete
			if (m_creditTime >= CREDITS_DURATION)
			{
				// Reset to -1 before closing so later frames stop scrolling.
				m_creditTime = -1.0f;
				_CloseCredits();	
			}
		}
	}
	
	/// <summary>
	/// Shared by the timeout and the tap-to-skip paths. It snaps the credits to the end position so
	/// a skipped scroll finishes in the same place.
	/// </summary>
	private void _CloseCredits()
	{
		// finish credits
		Vector3 pos = m_credits.transform.position;
		pos.y = m_endPos;
		m_credits.transform.position = pos;
		
		_FadeOut();	
	}
	
	private void _CheckInput()
	{
		// _FadeOut moves the state to FADE_OUT. This stops further input, and it also stops
		// _UpdateCredits, even though a skip leaves m_creditTime not at -1.
		if (m_state == State.SHOW_CREDITS)
		{
			if (InputHandler.TouchCount > 0)
			{
				m_isPressed = true;
			}
			else if (m_isPressed == true)
			{
				// end credits
				m_isPressed = false;
				_CloseCredits();
			}
		}
	}
	
	public void SetCloseDelegate(CreditsDelegate closeDelegate)
	{
		m_closeDelegate = closeDelegate;
	}
	#endregion
}
