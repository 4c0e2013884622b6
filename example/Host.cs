// The host's part: plays Unity's role for the game. It makes the scene's entry object `_GameEntry` with
// Main, runs frames through the engine stand-in, and carries out one command a line:
//   click <path>         a tap (OnPress true, OnPress false, OnClick) on the GameObject at that path;
//                        a part written name#n is the n-th active child of that name (from 1)
//   type <path> <text>   sets the UIInput at that path
//   drag <path> <onto or dx,dy>
//                        a drag of the object, over some frames, dropped on the object at the second path or
//                        moved by that many screen pixels
//   press <path> <seconds>  a long press
//   dclick <path>        a double tap
//   select <path> <entry>   chooses an entry of the popup list at that path
//   key <KeyCode>        a key press
//   wait <seconds>       runs that much game time
//   show                 prints each active label's path and text, each active sprite's name, each object
//                        whose collider is on (given by the game or a .prefab.json) and each popup list's entries
// While a touch lasts the pointer that Input reports (mouse position and first touch) moves with it.
// Its one argument, if given, is the file that keeps PlayerPrefs.
// After each command it runs frames until no server request is in flight, then two seconds of game time.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Host
{
	const int FramesPerSecond = 30;

	public global::Main Start()
	{
		UnityHost.Reset();
		GameObject entry = UnityHost.CreatePlaceholder("_GameEntry");
		global::Main main = entry.AddComponent<global::Main>();
		Settle();
		return main;
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			UnityHost.RunFrame();
	}

	public void Settle()
	{
		for (int i = 0; i < FramesPerSecond * 30 && InFlight(); i++)
		{
			UnityHost.RunFrame();
			if (InFlight())
				System.Threading.Thread.Sleep(2);
		}
		Frames(FramesPerSecond * 2);
	}

	static bool InFlight()
	{
		return UnityHost.PendingRequests > 0 || (EldaTor.MainBaseBehaviour.netMgr != null && EldaTor.MainBaseBehaviour.netMgr.IsRequesting);
	}

	public string Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return string.Empty;
		string result = string.Empty;
		switch (words[0])
		{
			case "click":
				result = Click(words[1]);
				break;
			case "dclick":
				result = Click(words[1]);
				Frames(3);
				if (result.Length == 0) result = Click(words[1]);
				if (result.Length == 0) UICamera.Notify(Find(words[1]), "OnDoubleClick", null);
				break;
			case "press":
				result = Touch(words[1], (int)(Seconds(words[2]) * FramesPerSecond), null, Vector2.zero);
				break;
			case "drag":
				GameObject onto = words[2].Contains(",") ? null : Find(words[2]);
				string[] by = words[2].Split(',');
				if (onto == null && by.Length != 2) return "not found: " + words[2];
				result = Touch(words[1], 0, onto, onto != null ? Vector2.zero : new Vector2(Seconds(by[0]), Seconds(by[1])));
				break;
			case "select":
				GameObject list = Find(words[1]);
				if (list == null || !list.activeInHierarchy) return "not found: " + words[1];
				UIPopupList popup = list.GetComponent<UIPopupList>();
				if (!popup.items.Contains(words[2])) return "no entry: " + words[2];
				result = Reachable(list);
				if (result.Length == 0) popup.value = words[2];
				break;
			case "type":
				GameObject input = Find(words[1]);
				if (input == null) return "not found: " + words[1];
				input.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : string.Empty;
				break;
			case "key":
				UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Frames(1);
				break;
			case "wait":
				Frames((int)(Seconds(words[1]) * FramesPerSecond));
				break;
			case "show":
				return Show();
			default:
				return "unknown command: " + words[0];
		}
		Settle();
		return result;
	}

	static float Seconds(string number)
	{
		return float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// A tap reaches the object only where a touch would: input not locked and its collider on.
	string Click(string path)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy) return "not found: " + path;
		string reach = Reachable(go);
		if (reach.Length > 0) return reach;
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		return string.Empty;
	}

	static string Reachable(GameObject go)
	{
		foreach (UICamera cam in go.transform.root.GetComponentsInChildren<UICamera>())
			if (cam.eventReceiverMask == 0) return "input locked";
		Collider collider = go.GetComponent<Collider>();
		return collider != null && !collider.enabled ? "disabled: " + Host.PathOf(go.transform) : string.Empty;
	}

	/// Where each touch starts: the middle of the screen.
	static Vector2 Pointer { get { return new Vector2(Screen.width / 2, Screen.height / 2); } }

	/// A touch on the object held for that many frames, or a drag of it: in five moves by that many
	/// screen pixels, or onto another object, which then lies under the touch and takes the drop.
	/// The game's frame sees the touch begin before the press, and end before the release.
	string Touch(string path, int frames, GameObject onto, Vector2 move)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy) return "not found: " + path;
		string reach = Reachable(go);
		if (reach.Length > 0) return reach;
		if (onto != null) move = onto.transform.position - go.transform.position;
		Vector2 at = Pointer;
		UnityHost.Touch(at, TouchPhase.Began);
		Frames(1);
		UICamera.lastHit = new RaycastHit { collider = go.GetComponent<Collider>() };
		UICamera.Notify(go, "OnPress", true);
		Frames(frames);
		bool dragged = onto != null || move != Vector2.zero;
		for (int i = 0; dragged && i < 5; i++)
		{
			at += move / 5f;
			UnityHost.Touch(at, TouchPhase.Moved);
			if (onto != null && i == 4) UICamera.lastHit = new RaycastHit { collider = onto.GetComponent<Collider>() };
			UICamera.Notify(go, "OnDrag", move / 5f);
			Frames(1);
		}
		UnityHost.Touch(at, TouchPhase.Ended);
		Frames(1);
		UICamera.Notify(go, "OnPress", false);
		if (onto != null) UICamera.Notify(onto, "OnDrop", go);
		else if (!dragged) UICamera.Notify(go, "OnClick", null);
		return string.Empty;
	}

	public static GameObject Find(string path)
	{
		int mark = path.IndexOf('#');
		if (mark < 0) return GameObject.Find(path);
		int start = path.LastIndexOf('/', mark);
		GameObject parent = GameObject.Find(path.Substring(0, start));
		return parent == null ? null : FindUnder(parent.transform, path.Substring(start + 1).Split('/'), 0);
	}

	static GameObject FindUnder(Transform t, string[] parts, int i)
	{
		if (i == parts.Length) return t.gameObject;
		string[] nameAndNumber = parts[i].Split('#');
		int n = nameAndNumber.Length > 1 ? int.Parse(nameAndNumber[1]) : 1;
		foreach (Transform child in t)
			if (child.name == nameAndNumber[0] && child.gameObject.activeInHierarchy && --n == 0)
				return FindUnder(child, parts, i + 1);
		return null;
	}

	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.name + "/" + path;
		return "/" + path;
	}

	public string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			screen.AppendLine(PathOf(label.transform) + " \"" + label.text + "\"");
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
			screen.AppendLine(PathOf(sprite.transform) + " [" + sprite.spriteName + "]");
		foreach (Collider collider in UnityEngine.Object.FindObjectsOfType<Collider>())
			if (collider.enabled) screen.AppendLine(PathOf(collider.transform) + " (touch)");
		foreach (UIPopupList popup in UnityEngine.Object.FindObjectsOfType<UIPopupList>())
			screen.AppendLine(PathOf(popup.transform) + " <" + popup.value + "> " + string.Join(" | ", popup.items));
		return screen.ToString();
	}

	public static void Main(string[] args)
	{
		Host host = new Host();
		if (args.Length > 0) UnityHost.PlayerPrefsPath = args[0];
		host.Start();
		string line;
		while ((line = Console.ReadLine()) != null && !UnityHost.QuitRequested)
		{
			string output = host.Do(line);
			if (output.Length > 0) Console.WriteLine(output.TrimEnd());
		}
		// The app closes: its objects go and PlayerPrefs are written, as when Unity quits.
		UnityHost.Reset();
	}
}
