using UnityEngine;

/// <summary>
/// Steps through a range of sprite frames at a fixed fps; the timer is -1 when stopped, and it
/// starts at 0, which means playing.
/// </summary>
public class SpriteAnimator {
    #region LoopType
    public enum LoopType
    {
        ONCE			= 0,
        CYCLE			= 1,
        BOUNCE			= 2,
    }
    #endregion
 
    #region Member Variables
    // Sprite Renderer that this animator will be attached to:
    private SpriteRenderer m_target;
    
    // Loop type that this sprite animator should be using, default to cycle:
    private LoopType m_loopType = LoopType.CYCLE;
    
    // Animation speed multiplier for the animation timer:
    private int m_animMultiplier = 1;
    
    // Index variables for defining the animation ranges:
    private int m_startIndex;
    private int m_endIndex;
    private int m_currIndex;
    
    // Internal time keeping variables for the animation:
    private float m_animDuration;
    private float m_animTimer;
    
    // Sprite animations, each frame is bundled in an index array:
    private Sprite[] m_arrSprite;
    #endregion
    
    //======================================================================
    #region Constructor(s)
    //======================================================================
    public SpriteAnimator(SpriteRenderer target, Sprite[] arrSprite, float fps, int start, int end, int init)
    {
        m_target = target;
        m_arrSprite = arrSprite;
        
        if(m_arrSprite != null)
        {
            // Clamp values, just to be safe:
            m_startIndex = Mathf.Clamp(start, 0, m_arrSprite.Length - 1);
            // Indices are clamped into the array, and swapped so that start is not above end.
            m_endIndex = Mathf.Clamp(end, 0, m_arrSprite.Length - 1);
            
            // In case the values are reversed, i.e. start > end, reverse them:
            if(m_startIndex > m_endIndex)
            {
                int swap = m_endIndex;
                m_endIndex = m_startIndex;
                m_startIndex = swap;
            }
            
            // Clamp the initial index value and set the current index value:
            m_currIndex = Mathf.Clamp(init, m_startIndex, m_endIndex);
        }
        
        // Set the animation duration:
        m_animDuration = 1.0f / fps;
    }
    
    public SpriteAnimator(SpriteRenderer target, Sprite[] arrSprite, float fps, int init)
    {
        m_target = target;
        m_arrSprite = arrSprite;
        
        if(m_arrSprite != null)
        {
            // Start and end are default to the first and last indexes in the array: 
            m_startIndex = 0;
            m_endIndex = m_arrSprite.Length - 1;
        }
        
        // Clamp the initial index value and set the current index value:
        m_currIndex = Mathf.Clamp(init, m_startIndex, m_endIndex);
        
        // Set the animation duration:
        m_animDuration = 1.0f / fps;
    }
    
    public SpriteAnimator(SpriteRenderer target, Sprite[] arrSprite, float fps)
    {
        m_target = target;
        m_arrSprite = arrSprite;
        
        if(m_arrSprite != null)
        {
            // Start and end are default to the first and last indexes in the array:
            m_startIndex = 0;
            m_endIndex = m_arrSprite.Length - 1;
            m_currIndex = m_startIndex;
        }
        
        // Set the animation duration:
        m_animDuration = 1.0f / fps;
    }
    #endregion	
    
    //======================================================================
    #region Properties
    //======================================================================
    public LoopType Type
    {
        set { m_loopType = value; }
        get { return m_loopType; }
    }
    #endregion
    
    //======================================================================
    #region Play / Stop / Update Functions
    //======================================================================
    public void Play()
    {
        m_animTimer = 0.0f;

        // A ONCE animation that ran to its end starts again from the start of its range:
        if(m_animMultiplier == 0)
        {
            m_currIndex = m_startIndex;
            m_animMultiplier = 1;
        }
    }
    
    public void Stop()
    {
        m_animTimer = -1.0f;
        
        if(m_target != null && m_arrSprite != null)
        {
            // Stop shows the first frame of the range, not the frame the animation is on.
            m_target.sprite = m_arrSprite[m_startIndex];
        }
    }
    
    public void Update(float deltaTime)
    {
        UpdateAnimation(deltaTime);
    }
    #endregion
    
    //======================================================================
    #region Internal Update Functions
    //======================================================================
    private void UpdateAnimation(float deltaTime)
    {
        if(m_target == null || m_arrSprite == null)
        {
            return;
        }
        
        if(m_animTimer != -1.0f)
        {
            m_animTimer += deltaTime;
            
            // If the animation timer has reached it's predefined animation duration:
            if(m_animTimer > m_animDuration)
            {
                // Add / subtract the current index by the animation speed multiplier:
                m_currIndex += m_animMultiplier;
                
                // Do things based on the animation loop style:
                switch(m_loopType)
                {
                    case LoopType.ONCE:
                        
                        // ONCE: we stop animating the sprite if we've reached the end
                        if(m_currIndex > m_endIndex)
                        {
                            m_animTimer = -1.0f;
                            // Holds the last frame.
                            m_currIndex = m_endIndex;
                            m_animMultiplier = 0;
                        }
                    break;
                    
                    case LoopType.CYCLE:
                        
                        // CYCLE: if we've reached the end, restart the animation again:
                        if(m_currIndex > m_endIndex)
                        {
                            m_currIndex = m_startIndex;
                        }
                        // If the animation loop is set to cycle, it will always be
                        // traversing forward, this is just in case the user sets a negative value when it reaches the start index:
                        else if(m_currIndex < m_startIndex)
                        {
                            m_currIndex = m_endIndex;
                        }
                        
                    break;
                    
                    case LoopType.BOUNCE:
                        
                        // BOUNCE: if we've reached the end, switch playback direction:
                        if(m_currIndex == m_startIndex || m_currIndex == m_endIndex)
                        {
                            m_animMultiplier *= -1;
                        }
                        
                    break;
                }
                
                Sprite frame = null;
                
                // Just in case it goes out of bould, clamps the current index:
                if(m_currIndex >= 0 && m_currIndex < m_arrSprite.Length)
                {
                    frame = m_arrSprite[m_currIndex];
                }
                
                // Finally, update the target's sprite renderer property to the new frame:
                m_target.sprite = frame;
                
                // Reset the animation timer back to 0:
                m_animTimer = 0.0f;
            }
        }
    }
    #endregion
} // End of SpritAnimator
