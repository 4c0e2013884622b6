/// <summary>
/// Start-up switches that gDefines takes from the web player's URL or from the settings file.
/// </summary>
public static class AppConfig {
	/// <summary>
	/// 1: bundles with a version go through the engine's download cache; 0: always downloaded.
	/// </summary>
	public static int Use_Unity_Cache = 1;
}
