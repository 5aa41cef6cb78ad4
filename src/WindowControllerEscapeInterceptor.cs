/*
 * Lets a window handle Escape itself: while enabled, the window's own close-on-back is switched
 * off and OnEscapePressed is invoked instead.
 */
using UnityEngine;

[RequireComponent (typeof (WindowController))]
public class WindowControllerEscapeInterceptor : MonoBehaviour 
{
	WindowController windowController;
	public delegate bool CodititionChecker();
	public CodititionChecker CodititionCheckerDelegate;
	bool savedState;

	public UnityEngine.Events.UnityEvent OnEscapePressed;

    void OnEnable() {
		windowController = GetComponent<WindowController>();
		// Saved so that OnDisable can restore the window's previous setting.
		savedState = windowController.closableByPressingBack;
		windowController.closableByPressingBack = false;
    }

	void OnDisable () {
		windowController.closableByPressingBack = savedState;
	}

	void Update () {
		// Escape counts only while input is unblocked, the window isn't tweening and it is the
		// active window.
		if (!Singleton<Core>.Instance.blockInput && Input.GetKeyDown (KeyCode.Escape) 
		&& windowController != null && !windowController.isTweening && Singleton<Core>.Instance.windowManager.currentActiveWindow == gameObject) {
			OnEscapePressed.Invoke ();
		}
	}
}
