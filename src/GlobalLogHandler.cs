/*
 * Subscribes to Unity's threaded log callback while the component is enabled and sends each
 * message, by its LogType, to the main thread through UnityMainThreadDispatcher, since Unity
 * objects such as the debug panel must be touched from the main thread. Each handler adds
 * formatted text to Core's debug panel overlay when that panel exists. Errors and exceptions also
 * tween the overlay in when the panel is active, then call ReportCrash. ReportCrash builds a text
 * report of the platform, message, stack trace, and device, screen, locale, scene and version
 * details.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalLogHandler : MonoBehaviour {
	void Awake(){
    }

    private void OnEnable() {
        // The threaded variant fires for messages logged on any thread. Pairing this with the
        // removal in OnDisable stops OnLog from running once the component is disabled or
        // destroyed.
        Application.logMessageReceivedThreaded += OnLog;
    }

    private void OnDisable() {
        Application.logMessageReceivedThreaded -= OnLog;
    }
		
	/// <summary>
	/// The lambdas capture condition and stackTrace, so the formatting runs later on the main
	/// thread with the same values.
	/// </summary>
	private void OnLog(string condition, string stackTrace, LogType type) {
		switch(type) {
		case LogType.Assert:
			UnityMainThreadDispatcher.Instance().Enqueue(() => { LogAssertion(condition, stackTrace); }); break;
		case LogType.Error:
			UnityMainThreadDispatcher.Instance().Enqueue(() => { LogError(condition, stackTrace); }); break;
		case LogType.Exception:
			UnityMainThreadDispatcher.Instance().Enqueue(() => { LogException(condition, stackTrace); }); break;
		case LogType.Warning:
			UnityMainThreadDispatcher.Instance().Enqueue(() => { LogWarning(condition, stackTrace); }); break;
		case LogType.Log:
			UnityMainThreadDispatcher.Instance().Enqueue(() => { LogMessage(condition, stackTrace); }); break;
		}
    }

    private void LogAssertion(string condition, string stackTrace) {
        // Messages logged while the panel is null are not shown anywhere; they are not buffered.
        if (Core.Instance.debugPanelController != null) {
            Core.Instance.debugPanelController.AppendOverlayDebugText("ASSERTION: " + condition + "\nStack Trace: " + stackTrace);
        }
    }

    private void LogException(string condition, string stackTrace) {
        if (Core.Instance.debugPanelController != null) {
            // activeSelf checks only the panel's own GameObject flag, so the tween can run even
            // when a parent is inactive.
            if (Core.Instance.debugPanelController.gameObject.activeSelf) {
                Core.Instance.debugPanelController.overlayDebugTextPC.TweenIn();
            }
            Core.Instance.debugPanelController.AppendOverlayDebugText("<color=red>EXCEPTION!: " + condition + "\nStack Trace: " + stackTrace + "</color>");
        }

		ReportCrash(condition, stackTrace);
    }


    private void LogError(string condition, string stackTrace) {
        if (Core.Instance.debugPanelController != null) {
            if (Core.Instance.debugPanelController.gameObject.activeSelf) {
                Core.Instance.debugPanelController.overlayDebugTextPC.TweenIn();
            }
            Core.Instance.debugPanelController.AppendOverlayDebugText("<color=red>ERROR!: " + condition + "\nStack Trace: " + stackTrace + "</color>");
        }

		ReportCrash(condition, stackTrace);
    }

    private void LogWarning(string condition, string stackTrace) {
        if (Core.Instance.debugPanelController != null) {
            // Warnings and plain logs omit the stack trace, which keeps routine output short in
            // the overlay.
            Core.Instance.debugPanelController.AppendOverlayDebugText("<color=yellow>WARNING: " + condition + "</color>");
        }
    }

    private void LogMessage(string condition, string stackTrace) {
        if (Core.Instance.debugPanelController != null) {
            Core.Instance.debugPanelController.AppendOverlayDebugText("LOG: " + condition);
        }
    }


	private void ReportCrash(string message, string stack) {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine("HM4 " + Application.platform);
        builder.AppendLine();
        builder.AppendLine(message);
        builder.AppendLine(stack);
        // Placeholders 0 to 19 match the twenty arguments in order, so adding a field means
        // extending both the format string and the argument list. For example, {7}x {8} prints the
        // processor count followed by "x" and then the processor type.
        builder.AppendFormat("{0} {1} {2} {3}\n{4}, {5}, {6}, {7}x {8}\n{9}x{10} {11}dpi FullScreen {12}, {13}, {14} vmem: {15} Max Texture: {16}\nScene {17}, Unity Version {18}, Game Version {19}",
                             SystemInfo.deviceModel, SystemInfo.deviceName, SystemInfo.deviceType, SystemInfo.deviceUniqueIdentifier, SystemInfo.operatingSystem,
                             Lean.Localization.LeanLocalization.CurrentLanguage, SystemInfo.systemMemorySize, SystemInfo.processorCount, SystemInfo.processorType,
                             Screen.currentResolution.width, Screen.currentResolution.height, Screen.dpi, Screen.fullScreen,
                             SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceVendor, SystemInfo.graphicsMemorySize, SystemInfo.maxTextureSize,
                             SceneManager.GetActiveScene().name, Application.unityVersion, Application.version);
    }
}
