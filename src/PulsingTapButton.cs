using UnityEngine;

/// <summary>
/// Pulsing Tap Button
/// - Can perform a tap animation/have a tap effect when pressed.
/// - Can also play a looping animation to make it "pulsate" continuously.
/// </summary>
public class PulsingTapButton : TapButton
{
	#region Constants
	private const float DEFAULT_PULSE_DURATION	= 1f;
	private const float INITIAL_SCALE			= 1f;
	private const float TARGET_SCALE			= 1.1f;
	#endregion
	
	#region Member variables
	protected float m_pulseAnimTimer;
	private float m_pulseAnimDuration;
	/// <summary>
	/// Pulse starts moving forward; when the timer reaches an end, the sign flips.
	/// </summary>
	protected float m_pulseAnimMultiplier = 1f;
	#endregion
	
	#region Initialization
	public void Initialize()
	{
		Initialize(DEFAULT_PULSE_DURATION);
	}

	public void Initialize(float pulseAnimDuration)
	{
		base.Initialize();
		m_pulseAnimDuration = pulseAnimDuration;
	}
	
	public void Initialize(float pulseAnimDuration, float tapAnimDuration)
	{
		base.Initialize(tapAnimDuration);
		m_pulseAnimDuration = pulseAnimDuration;
	}
	
	/// <summary>
	/// The pulse starts on any initialization, which happens before Initialize(duration) sets its
	/// duration.
	/// </summary>
	protected override void _Initialize ()
	{
		base._Initialize ();
		_StartPulseAnimation();
	}
	#endregion
	
	#region Event Handling
	//======================================================================
	protected override void _OnMouseUp ()
	{
		base._OnMouseUp ();
		
		// A tap while pulsing "cancels" the pulsing animation, stops it completely:
		m_pulseAnimTimer = -1;
		m_pulseAnimMultiplier = 0f;
	}
	#endregion	

	#region Update
	public override void UpdateButton (float deltaTime)
	{
		base.UpdateButton (deltaTime);
		_UpdatePulseAnimation(deltaTime);
	}
	
	protected virtual void _StartPulseAnimation()
	{
		m_pulseAnimTimer = 0f;
		m_pulseAnimMultiplier = 1f;
	}
	
	protected virtual void _UpdatePulseAnimation(float deltaTime)
	{
		if(m_pulseAnimTimer != -1f)
		{
			// Increase the pulse animation timer by a predefined duration:
			m_pulseAnimTimer += (deltaTime * m_pulseAnimMultiplier);
			
			// Interpolate between initial scale and maximum scale (defaulted to 1.1f):
			float normalizedTime = m_pulseAnimTimer / m_pulseAnimDuration;
			float delta = Mathf.Lerp (INITIAL_SCALE, TARGET_SCALE, normalizedTime);
			
			// Scale the button by the amount delta:
			m_scaler.Scale (delta);
			
			// if the timer is greater than duration or less than 0, start the other direction:
			// a.k.a swing back-and-forth between the initial scale and maximum scale
			if(m_pulseAnimTimer <= 0f || m_pulseAnimTimer >= m_pulseAnimDuration)
			{
				// The end that was passed sets the direction, so a frame that overshoots far still
				// swings back.
				m_pulseAnimMultiplier = (m_pulseAnimTimer <= 0f) ? 1f : -1f;
			}
		}
	}
	#endregion
	
} // End of PulsingTapButton
