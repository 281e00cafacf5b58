using UnityEngine;

/*
 * [PopUp]
 * Provides the basic functionality to pop-up and -down a game object from 0% to 100%.
 */
public class PopUp { 
    
    #region Constants
    private const float DEFAULT_POP_UP_DURATION = 0.05f;
    #endregion

    #region Delegates
    public delegate void PopUpDelegate();
    #endregion

    #region Member Variables
    private Scaler m_scaler;							// Contains the target and initial scale; also does scaling work	
    private float m_duration;							// Duration of the pop up
    private float m_popUpMultiplier;					// Direction of the scale change
    /// <summary>
    /// -1 means idle; Show starts the timer at 0 and Hide starts it at the duration.
    /// </summary>
    private float m_popUpTimer = -1;					// Timer for the pop up.

    private PopUpDelegate m_showDelegate;				// Token for event callback
    private PopUpDelegate m_hideDelegate;				// Token for event callback
    #endregion

    #region Constructor(s)
    //======================================================================
    public PopUp(Scaler scaler, float duration)
    {
        m_scaler = scaler;
        m_duration = duration;
    }

    public PopUp(Scaler scaler)
    {
        m_scaler = scaler;
        m_duration = DEFAULT_POP_UP_DURATION;
    }
    #endregion
    
    //======================================================================
    #region Update Functions
    //======================================================================
    public void Show()
    {
        m_popUpMultiplier = 1.0f;
        m_popUpTimer = 0.0f;
    }
    
    public void Hide()
    {
        m_popUpMultiplier = -1.0f; 
        m_popUpTimer = m_duration;
    }
    
    public void Update(float deltaTime)
    {
        if(m_popUpTimer != -1.0f)
        {
            m_popUpTimer += (deltaTime * m_popUpMultiplier);
            float normalizedTime = m_popUpTimer / m_duration;
            // Lerp from 0 to 1 clamps the time, so the scale stays within 0 and the full initial
            // scale even if a frame overshoots.
            float delta = Mathf.Lerp(0.0f, 1.0f, normalizedTime);
            m_scaler.Scale(delta);
            
            if(m_popUpTimer <= 0.0f || m_popUpTimer >= m_duration)
            {
                // Goes idle before the callback, so a Show or Hide called from inside it runs.
                float multiplier = m_popUpMultiplier;
                m_popUpTimer = -1.0f;
                m_popUpMultiplier = 0.0f;

                if(multiplier == -1.0f)
                {
                    _OnHide();    
                }
                else if(multiplier == 1.0f)
                {
                    _OnShow();
                }
            }
        }
    }
    #endregion
    
    //======================================================================
    #region Event Functions and Callbacks
    //======================================================================
    public void SetShowDelegate(PopUpDelegate showDelegate)
    {
        m_showDelegate = showDelegate;
    }
    
    public void SetHideDelegate(PopUpDelegate hideDelegate)
    {
        m_hideDelegate = hideDelegate;
    }
    
    private void _OnShow()
    {
        if(m_showDelegate != null)
        {
            m_showDelegate();
        }
    }
    
    private void _OnHide()
    {
        if(m_hideDelegate != null)
        {
            m_hideDelegate();
        }
    }
    #endregion
} // End of PopUp
