using UnityEngine;

/// <summary>
/// Watches the frame rate for the debug console: counts frames and, once a second, logs the rate
/// to the console when it falls below half of the target.
/// </summary>
public static class DebugWatcherMgr {
	private static int _frames = 0;
	private static float _lastTime = 0f;

	public static void init() {
		_frames = 0;
		_lastTime = Time.time;
	}

	public static void tick() {
		_frames++;
		float elapsed = Time.time - _lastTime;
		if (elapsed < 1f) {
			return;
		}
		float fps = _frames / elapsed;
		if (fps < UjApplicationSetting.TargetFps / 2f) {
			DebugConsoleBaseBehaviour.LogWarning("low frame rate: " + fps.ToString("0.0"));
		}
		_frames = 0;
		_lastTime = Time.time;
	}
}
