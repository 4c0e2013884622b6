using UnityEngine;

/// <summary>
/// The debug console on _GameEntry (added by name in MainBaseBehaviour.Awake). On creation it
/// takes the GM commands (GmInstruction).
/// </summary>
public class DebugConsole : DebugConsoleBaseBehaviour {
	private static DebugConsole _instance = null;
	public static DebugConsole Instance {
		get { return _instance; }
	}

	protected override void Awake() {
		base.Awake();
		_instance = this;
		GmInstruction.Instance.RegisterCommandCallbacks();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (_instance == this) {
			_instance = null;
		}
	}

	/// <summary>
	/// A later registration of the same command replaces the earlier one.
	/// </summary>
	public void RegisterCommandCallback(string commandString, DebugCommand commandCallback) {
		_commands[commandString] = commandCallback;
	}
}
