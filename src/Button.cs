/*
 * Base for the button behaviours: _Initialize caches the transform, records its starting scale and
 * wraps both in a Scaler, while NotifyButtonDown and NotifyButtonUp pass presses to overridable
 * hooks.
 */
using UnityEngine; 

/// <summary>
/// UI Button
/// - Base class for all button behaviors.
/// </summary>
public class Button : MonoBehaviour
{	
	#region Member Variables
	protected Transform m_transform;
	protected Scaler m_scaler;
	/// <summary>
	/// Stays zero until _Initialize runs, so subclasses must initialize before scaling.
	/// </summary>
	protected Vector3 m_initScale = Vector3.zero; 
	#endregion

	#region Properties
	public Scaler ButtonScaler
	{
		get { return m_scaler; }
	}
	#endregion

	//======================================================================
	#region Initialization
	//======================================================================
	protected virtual void _Initialize()
	{
		m_transform = transform;
		m_initScale = m_transform.localScale;
		// The Scaler keeps this captured scale, so later multipliers apply to the size at
		// initialization rather than compounding.
		m_scaler = new Scaler(m_transform, m_initScale);
	}
	#endregion
	
	//======================================================================
	#region On Mouse Down / Up Event Handling
	//======================================================================
	public void NotifyButtonDown()
	{
		_OnMouseDown();
	}
	
	protected virtual void _OnMouseDown(){}

	public void NotifyButtonUp()
	{
		_OnMouseUp();
	}
	
	protected virtual void _OnMouseUp()
	{}
	#endregion
	
	/// <summary>
	/// Does nothing here; subclasses override it to advance their animations each frame.
	/// </summary>
	public virtual void UpdateButton(float deltaTime){}
} // End of Button
