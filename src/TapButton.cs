using UnityEngine;

/// <summary>
/// Tap Button
/// - Can perform a tap animation/have a tap effect when pressed.
/// </summary>
public class TapButton : Button
{
	#region Constants
	private const float DEFAULT_TAP_TIME 	= 0.05f;
	private const float ON_TAP_SCALE 		= 1.1f;
	#endregion
	
	#region Delegates
	public delegate void TapDelegate();
	#endregion
	
	#region Member variables
	protected float m_tapAnimDuration = DEFAULT_TAP_TIME;
	/// <summary>
	/// -1 means idle; OnPress starts a scale up to 1.1 and back down.
	/// </summary>
	protected float m_tapAnimTimer = -1f;
	protected float m_tapAnimMultiplier = 1f;
	private TapDelegate m_onTapStartDelegate;
	private TapDelegate m_onTapEndDelegate;
	#endregion
	
	#region Imitialization
	
	public void Initialize()
	{
		Initialize(DEFAULT_TAP_TIME);
	}
	
	public void Initialize (float tapAnimDuration)
	{
		_Initialize();
		// This is set after _Initialize, so the subclass pulse code that runs in _Initialize sees
		// the old duration.
		m_tapAnimDuration = tapAnimDuration;
	}
	
	protected override void _Initialize ()
	{
		base._Initialize ();
		m_tapAnimTimer = -1f;
		m_tapAnimMultiplier = 0f;
	}
	#endregion
	
	#region Event Handling
	//======================================================================
	protected override void _OnMouseUp ()
	{
		base._OnMouseUp ();
		// The start delegate fires on release, not on press; the animation itself starts through
		// OnPress.
		_OnTapStart();
	}

	public void OnPress()
	{
		_StartTapAnimation();
	}
	#endregion	
	
	#region Update
	//======================================================================
	public override void UpdateButton (float deltaTime)
	{
		base.UpdateButton (deltaTime);
		_UpdateTapAnimation(deltaTime);
	}
	
	protected virtual void _StartTapAnimation()
	{
		m_tapAnimTimer = 0f;
		m_tapAnimMultiplier = 1f;
	}
	
	protected virtual void _UpdateTapAnimation(float deltaTime)
	{
		if(m_scaler == null)
		{
			return;
		}
		
		if(m_tapAnimTimer != -1f)
		{
			// Increase the tap animation timer by a predefined duration:
			m_tapAnimTimer += (deltaTime * m_tapAnimMultiplier);
			
			// Interpolate between initial scale and maximum scale (defaulted to 1.1f):
			float normalizedTime = m_tapAnimTimer / m_tapAnimDuration;
			float delta = Mathf.Lerp (1f, ON_TAP_SCALE, normalizedTime);
			
			// Scale the button by the amount delta:
			m_scaler.Scale (delta);
			
			// When it exceeds duration, set the multiplier to -1
			// otherwise, it will just keep increasing and never return to the initial scale.
			if (m_tapAnimTimer >= m_tapAnimDuration)
			{
				// At the peak the timer reverses, and the timer reaching 0 or below ends the cycle
				// and fires the end delegate.
				m_tapAnimMultiplier = -1f;
			}
			else if(m_tapAnimTimer <= 0f)
			{	
				m_tapAnimTimer = -1f;
				m_tapAnimMultiplier = 0f;
				
				// Animation cycle complete, callback with the tap end delegate:
				_OnTapEnd();
			}
		}
	}  
	#endregion
	
	#region Event Functions and Callbacks
	
	public void SetStartDelegate(TapDelegate tapStartDelegate)
	{
		m_onTapStartDelegate = tapStartDelegate;
	}
	
	public void SetEndDelegate(TapDelegate tapEndDelegate)
	{
		m_onTapEndDelegate = tapEndDelegate;
	}
	
	private void _OnTapStart()
	{
		if(m_onTapStartDelegate != null)
		{
			m_onTapStartDelegate();
		}
	}
	
	private void _OnTapEnd()
	{
		if(m_onTapEndDelegate != null)
		{
			m_onTapEndDelegate();
		}
	}
	#endregion
	
} // End of TapButton
