using UnityEngine;

/*
 * [Rotator]
 * Provides the basic functionality to rotate game objects with time.
 */
public class Rotator {
    
    #region Member Variables
    private Transform m_transform;					// (Game Object) transform to rotate
    private float m_rotationSpeed;					// Speed and direction at which to rotate
    /// <summary>
    /// It is scaled by speed and delta, so a non-unit axis changes the real speed.
    /// </summary>
    private Vector3 m_axis = Vector3.zero;			// Axis of rotation: (1, 0, 0), (0, 1, 0) or (0, 0, 1)
    #endregion

    //======================================================================
    #region Constructor(s)
    //======================================================================
    public Rotator(Transform target, Vector3 axisOfRotation, float rotationSpeed)
    {
        m_transform = target;
        m_axis = axisOfRotation;
        m_rotationSpeed = rotationSpeed;
    }
    #endregion
    
    //======================================================================
    #region Update
    //======================================================================
    public void Update(float deltaTime)
    {
        if(m_transform == null)
        {
            return;
        }
        
        Vector3 angle = m_transform.localEulerAngles;
        
        // For example, speed 90 about (0,0,1) at 0.5 s adds 45 degrees to z.
        angle += (deltaTime * m_rotationSpeed * m_axis);
        
        m_transform.localEulerAngles = angle;
    }
    #endregion
} // End of Rotator
