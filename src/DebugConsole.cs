using UnityEngine;
using System.Linq;

/// <summary>
/// The debug console on _GameEntry (added by name in MainBaseBehaviour.Awake). On creation it
/// takes the GM commands (GmInstruction). Its entry line, the child "DebugConsoleInput", is shown
/// and hidden by Tab; Return runs the line typed there.
/// </summary>
public class DebugConsole : DebugConsoleBaseBehaviour {
	private static DebugConsole _instance = null;
	public static DebugConsole Instance {
		get { return _instance; }
	}

	private UIInput _input = null;

	private void Awake() {
		_instance = this;
		GmInstruction.Instance.RegisterCommandCallbacks();

		GameObject entry = new GameObject("DebugConsoleInput");
		entry.transform.parent = transform;
		_input = entry.AddComponent<UIInput>();
		entry.SetActive(false);
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Tab)) {
			_input.gameObject.SetActive(!_input.gameObject.activeSelf);
		} else if (_input.gameObject.activeSelf && Input.GetKeyDown(KeyCode.Return)) {
			string line = _input.value.Trim();
			_input.value = string.Empty;
			if (line.Length > 0) {
				RunCommand(line);
			}
		}
	}

	/// <summary>
	/// A registered keyword runs its callback with the words after it; any other line goes to the
	/// server as a GM instruction ("showMem" stays local there).
	/// </summary>
	private void RunCommand(string line) {
		string[] words = line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		DebugCommand command;
		if (_commands.TryGetValue(words[0], out command)) {
			command(words.Skip(1).ToArray());
		} else {
			NetRequest.instance.requestGMCmd(line);
		}
	}

	private void OnDestroy() {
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
