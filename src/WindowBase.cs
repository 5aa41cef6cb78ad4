using UnityEngine;

/// <summary>
/// Base class of all the Windows with custom functions 
/// </summary>
public class WindowBase : MonoBehaviour {
    /// <summary>
    /// Called when a window is closed with the close animation
    /// </summary>
    public virtual void OnWindowClosed() { }

    /// <summary>
    /// Called when a window has finished loading and is already initialized
    /// </summary>
    public virtual void OnWindowOpen() { }

    /// <summary>
    /// Called when a window is being deactivated
    /// </summary>
    public virtual void OnWindowDeactivated() { }

    /// <summary>
    /// Called when an active window has been activated
    /// </summary>
    public virtual void OnWindowActivated() { }

    /// <summary>
    /// Called before OnWindowActivated() when a window that was at an inactive state is set as the active one.
    /// </summary>
    public virtual void OnWindowReactivated() { }

    /// <summary>
    /// Use this to give the dialogue something to init with the data passed
    /// </summary>
    /// <param name="data"></param>
    public virtual void InitWithData(object data) { }
}
