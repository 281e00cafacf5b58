using UnityEngine;

/*
 * [ProgressBar]
 * Basic progress bar component, sets the scale and position of the attached sprite renderer according to value.
 */
public class ProgressBar : MonoBehaviour {
    
    #region Alignment
    public enum Alignment
    {
        HORIZONTAL			= 0,
        VERTICAL			= 1,
    } // End of Alignment
    #endregion

    #region Member Variables
    private SpriteRenderer m_spriteRenderer;
    private Sprite m_sprite;
    /// <summary>
    /// Half of the bar's world size on the chosen axis, so the offset follows the transform scale.
    /// </summary>
    private float m_initExtents;
    private float m_initPos;
    private float m_initScale;
    private float m_currVal;
    private Alignment m_alignment;
    #endregion

    #region Initialization
    public void Initialize(Alignment alignment)
    {
        m_alignment = alignment;
        // Uses the old Component.renderer shortcut; without a SpriteRenderer the init values stay
        // 0 and Value scales from 0.
        m_spriteRenderer = renderer as SpriteRenderer;
        
        if(m_spriteRenderer != null)
        {
            m_sprite = m_spriteRenderer.sprite;
            
            if(m_sprite != null)
            {
                switch(m_alignment)
                {
                    case Alignment.HORIZONTAL:
                        m_initExtents = m_spriteRenderer.bounds.size.x * 0.5f;
                        m_initPos = transform.position.x;
                        m_initScale = transform.localScale.x;
                    break;

                    case Alignment.VERTICAL:
                        m_initExtents = m_spriteRenderer.bounds.size.y * 0.5f;
                        m_initPos = transform.position.y;
                        m_initScale = transform.localScale.y;
                    break;
                }
            }
        }
        
        m_currVal = 1.0f;
    }
    #endregion

    #region Properties
    public float Value
    {
        get { return m_currVal; }
        set
        {
            // Values are clamped to 0 to 1; for example, a width of 2 and value 0.25 moves the
            // center left by 0.75 so the left edge stays in place.
            m_currVal = Mathf.Clamp01(value);
            Vector3 pos = transform.position;
            Vector3 scale = transform.localScale;
            
            switch(m_alignment)
            {
                case Alignment.HORIZONTAL:
                    // When the horizontal bars sprite anchor is set to center, it
                    // must be repositioned according to the percentage of health left:
                    pos.x = m_initPos - (m_initExtents * (1.0f - m_currVal));
                    scale.x = m_initScale * m_currVal;
                break;
                
                case Alignment.VERTICAL:
                    // When the vertical bars sprite anchor is set to center, it
                    // must be repositioned according to the percentage of health left:
                    pos.y = m_initPos - (m_initExtents * (1.0f - m_currVal));
                    scale.y = m_initScale * m_currVal;
                break;
            }
            
            transform.position = pos;
            transform.localScale = scale;
        }
    }
    #endregion
} // End of ProgressBar
