/*
 * Fades a SpriteRenderer's alpha between a start and an end value over a duration. FadeIn and
 * FadeOut set a direction and a starting timer. Update, called each frame with the elapsed time,
 * moves the timer, lerps the alpha and, once the timer passes either end, stops and invokes the
 * delegate for the direction just finished. A timer of -1 marks the fader as idle, so Update
 * changes nothing until a fade is started.
 */
using UnityEngine;

/*
 * [Fader]
 * Provides the basic functionality to fade sprites in/out with time.
 */
public class Fader {
    
    #region Constants
    private const float DEFAULT_FADE_DURATION	= 0.1f;
    private const float DEFAULT_START_ALPHA 	= 0.0f;
    private const float DEFAULT_END_ALPHA 		= 1.0f;
    #endregion

    #region Delegates
    public delegate void FadeDelegate();
    #endregion

    #region Member Variables
    private SpriteRenderer m_spriteRenderer;				// Sprite renderer attached to a Game Object
    private float m_duration;								// Duration of the fade
    private float m_startAlpha;								// Starting alpha value
    private float m_endAlpha;								// Ending alpha value
    /// <summary>
    /// +1 runs the timer up from 0 toward the duration, -1 runs it down from the duration toward 0;
    /// it is cleared to 0 when a fade ends.
    /// </summary>
    private float m_fadeMultiplier;							// Direction of the alpha change
    /// <summary>
    /// Starts at the idle value -1, so Update does nothing before FadeIn or FadeOut is called.
    /// </summary>
    private float m_fadeTimer = -1;							// Timer for the fade.

    private FadeDelegate m_fadeInDelegate;					// Token for event callback
    private FadeDelegate m_fadeOutDelegate;					// Token for event callback
    #endregion

    #region	Properties
    public float Alpha
    {
        get
        {
            // Without a renderer the getter reports 0, the same as fully transparent.
            float alpha = 0.0f;
            if(m_spriteRenderer != null)
            {
                alpha = m_spriteRenderer.color.a;
            }
            return alpha;
        }
        set
        {
            // Without a renderer the assignment is silently dropped.
            if(m_spriteRenderer != null)
            {
                Color color = m_spriteRenderer.color;
                color.a = value;
                m_spriteRenderer.color = color;
            }
        }	
    }
    #endregion

    //======================================================================
    #region Constructor(s)
    //======================================================================
    public Fader(SpriteRenderer renderer, float startAlpha, float endAlpha, float duration)
    {
        m_spriteRenderer = renderer;
        m_startAlpha = startAlpha;
        m_endAlpha = endAlpha;
        m_duration = duration;
    }

    public Fader(SpriteRenderer renderer, float startAlpha, float endAlpha)
    {
        m_spriteRenderer = renderer;
        m_startAlpha = startAlpha;
        m_endAlpha = endAlpha;
        m_duration = DEFAULT_FADE_DURATION;
    }

    public Fader(SpriteRenderer renderer, float duration)
    {
        m_spriteRenderer = renderer;
        m_startAlpha = DEFAULT_START_ALPHA;
        m_endAlpha = DEFAULT_END_ALPHA;
        m_duration = duration;
    }

    public Fader(SpriteRenderer renderer)
    {
        m_spriteRenderer = renderer;
        m_startAlpha = DEFAULT_START_ALPHA;
        m_endAlpha = DEFAULT_END_ALPHA;
        m_duration = DEFAULT_FADE_DURATION;
    }
    #endregion
    
    //======================================================================
    #region Update Functions
    //======================================================================
    public void FadeIn()
    {
        m_fadeMultiplier = 1.0f;
        // The alpha is not set here; it moves from the start toward the end value on the next
        // Update.
        m_fadeTimer = 0.0f;
    }

    public void FadeOut()
    {
        m_fadeMultiplier = -1.0f;
        // Starting at the duration makes the lerp begin at the end alpha and move back toward the
        // start alpha; with defaults, duration 0.1 and deltaTime 0.02 give timer 0.08 and alpha
        // 0.8.
        m_fadeTimer = m_duration;
    }

    public void Update(float deltaTime)
    {
        // With no renderer the timer is not advanced either, so a started fade stays pending.
        if(m_spriteRenderer == null) 
            return;

        if(m_fadeTimer != -1.0f)
        {
            m_fadeTimer += (deltaTime * m_fadeMultiplier);

            float normalizedTime = m_fadeTimer / m_duration;
            Color color = m_spriteRenderer.color;
            // Mathf.Lerp clamps t to 0..1, so a frame that overshoots either end still lands
            // exactly on the start or end alpha.
            color.a = Mathf.Lerp(m_startAlpha, m_endAlpha, normalizedTime);
            m_spriteRenderer.color = color;

            // The fade goes idle before its callback fires once, so a delegate may start a new fade.
            if(m_fadeTimer <= 0.0f || m_fadeTimer >= m_duration)
            {
                // The direction is copied first because the next lines clear it before the
                // callback is chosen.
                float multiplier = m_fadeMultiplier;
                m_fadeTimer = -1.0f;
                m_fadeMultiplier = 0.0f;

                if(multiplier == -1.0f)
                {
                    _OnFadeOut();    
                }
                else if(multiplier == 1.0f)
                {
                    _OnFadeIn();
                }
            }
        }
        
    }
    #endregion
    
    //======================================================================
    #region Event Functions and Callbacks
    //======================================================================
    public void SetFadeInDelegate(FadeDelegate fadeInDelegate)
    {
        // Replaces any earlier delegate; passing null removes the callback.
        m_fadeInDelegate = fadeInDelegate;
    }

    public void SetFadeOutDelegate(FadeDelegate fadeOutDelegate)
    {
        m_fadeOutDelegate = fadeOutDelegate;
    }

    private void _OnFadeIn()
    {
        if(m_fadeInDelegate != null)
        {
            m_fadeInDelegate();
        }
    }

    private void _OnFadeOut()
    {
        if(m_fadeOutDelegate != null)
        {
            m_fadeOutDelegate();
        }
    }
    #endregion
} // End of Fader
