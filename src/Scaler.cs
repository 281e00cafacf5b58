using UnityEngine;

/*
 * [Scaler]
 * Provides the basic functionality to scale game objects from 0% to 100% with time.
 */
public class Scaler {
    
    #region Member Variables
    private Transform m_target;						// Target game object
    private Vector3 m_initScale = Vector3.zero;		// Initial scale for calculation purpose
    #endregion

    //======================================================================
    #region Constructor(s)
    //======================================================================
    public Scaler(Transform target)
    {
        m_target = target;
        // The scale at construction becomes the 100% reference.
        m_initScale = m_target.localScale;
    }
    
    public Scaler(Transform target, Vector3 initScale)
    {
        m_target = target;
        m_initScale = initScale;
    }
    #endregion
    
    //======================================================================
    #region Update Functions
    //======================================================================
    public void Scale(float multiplier)
    {
        if(m_target == null)
        {
            return;
        }
        
        Vector3 scale = m_initScale;
        // Z is left alone, so the depth scale of a sprite is kept.
        scale.x *= multiplier;
        scale.y *= multiplier;
        m_target.localScale = scale;
    }
    #endregion
} // End of Scaler
