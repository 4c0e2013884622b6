using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the in-game debug console: keeps the latest log lines and the typed commands the
/// console knows. The static Log calls write to the console on the scene, if there is one.
/// </summary>
public class DebugConsoleBaseBehaviour : MonoBehaviour {
	public delegate void DebugCommand(params string[] args);

	/// <summary>
	/// Oldest lines are dropped beyond this.
	/// </summary>
	private const int MAX_LINES = 200;

	private static DebugConsoleBaseBehaviour _console = null;

	protected readonly List<string> _lines = new List<string>();
	protected readonly Dictionary<string, DebugCommand> _commands = new Dictionary<string, DebugCommand>();

	protected virtual void Awake() {
		_console = this;
	}

	protected virtual void OnDestroy() {
		if (_console == this) {
			_console = null;
		}
	}

	public static void Log(string message) {
		AddLine(message);
	}

	public static void LogWarning(string message) {
		AddLine("[Warning] " + message);
	}

	public static void LogError(string message) {
		AddLine("[Error] " + message);
	}

	private static void AddLine(string line) {
		if (_console == null) {
			return;
		}
		_console._lines.Add(line);
		if (_console._lines.Count > MAX_LINES) {
			_console._lines.RemoveAt(0);
		}
	}
}
