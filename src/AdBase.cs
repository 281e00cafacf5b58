using UnityEngine;

/*===================================================
| Purpose: To serve as a base class for other ads to
|          inherit from. Constructor should always call
|            second to last parent's constructor.
====================================================*/
public class AdBase {
    /// <summary>
    /// Every virtual member is a no-op, and IsVisible reports false, until a subclass overrides it.
    /// </summary>
    public AdBase() {}
    
    // This function initializes the ad using
    // API-given functions.
    public virtual void Initialize () { }
    
    // This function generates the ad depending on the
    // platform.
    public virtual void Generate () { }
    
    // This function is called every frame to run
    // any API-specific functions (eg. advertising server update)
    public virtual void Request () { }
    
    // This function hides the ad for as long as user
    // is in specific scene, or app does not need it be
    // visible.
    public virtual void Hide () { }
    
    // This function destroys the data and frees memory
    // when app is closing.
    public virtual void Dispose () { }
    
    // This function returns the visibility of the ad. Used
    // to optimize physics and graphics rendering within scene
    public virtual bool IsVisible() { return false; }
}
