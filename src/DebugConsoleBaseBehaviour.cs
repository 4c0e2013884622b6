using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the in-game debug console: keeps the typed commands the console knows. Log lines have
/// nowhere to show in this build, so the static Log calls keep nothing.
/// </summary>
public class DebugConsoleBaseBehaviour : MonoBehaviour {
	public delegate void DebugCommand(params string[] args);

	protected readonly Dictionary<string, DebugCommand> _commands = new Dictionary<string, DebugCommand>();

	public static void Log(string message) {
	}

	public static void LogWarning(string message) {
	}

	public static void LogError(string message) {
	}
}
