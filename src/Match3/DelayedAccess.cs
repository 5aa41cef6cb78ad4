using UnityEngine;

/// <summary>
/// Grants access once the given real time has passed since the last grant; long loops use it to
/// yield a frame now and then.
/// </summary>
public class DelayedAccess {
	float delay;
	float lastTime;

	public DelayedAccess(float seconds) {
		delay = seconds;
		lastTime = Time.realtimeSinceStartup;
	}

	public bool GetAccess() {
		if (Time.realtimeSinceStartup - lastTime < delay) return false;
		lastTime = Time.realtimeSinceStartup;
		return true;
	}
}
