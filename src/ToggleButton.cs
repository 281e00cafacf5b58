using UnityEngine;

/// <summary>
/// Toggle Button
/// - Can perform a tap animation/have a tap effect when pressed.
/// - Can also toggle between two different sprites.
/// </summary>
public class ToggleButton : TapButton
{
	#region Member variables
	protected SpriteRenderer m_spriteRenderer;
	protected Sprite m_enabledSprite;
	protected Sprite m_disabledSprite;
	protected bool m_toggle = true;
	#endregion
	
	#region Imitialization
	//======================================================================
	public void Initialize(bool toggle, Sprite enabled, Sprite disabled)
	{
		m_toggle = toggle;
		m_enabledSprite = enabled;
		m_disabledSprite = disabled;
		// Sprites are set before _Initialize, so _UpdateSprite can apply them right away.
		_Initialize();
	}
	
	public void Initialize(bool toggle)
	{
		m_toggle = toggle;
		_Initialize();
	}
	
	protected override void _Initialize ()
	{
		base._Initialize ();
		// Without a SpriteRenderer or either sprite, toggling only changes the flag.
		m_spriteRenderer = renderer as SpriteRenderer;
		_UpdateSprite();
	}
	#endregion	

	#region Event Handling
	//======================================================================
    public bool IsToggled
    {
    	get { return m_toggle; }
    }

	public virtual void Toggle()
	{
		m_toggle = !m_toggle;
		_UpdateSprite();
	}
	#endregion
	
	#region Update Sprite
	//======================================================================
	private void _UpdateSprite()
	{
		// Make sure the necessary components are valid;
		if( m_spriteRenderer == null || m_enabledSprite == null || m_disabledSprite == null )
			return;
	
		// By now, it must be sure that both of enabled / disabled sprites are exists;
		m_spriteRenderer.sprite = m_toggle ? m_enabledSprite : m_disabledSprite;
	}
	#endregion
	
} // End of ToggleButton
