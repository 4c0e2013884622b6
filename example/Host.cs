// The host's part: plays Unity's role for the game. It makes the scene's entry object `_GameEntry` with
// Main, runs frames through the engine stand-in, and carries out one command a line:
//   click <path>         a tap (OnPress true, OnPress false, OnClick) on the GameObject at that path;
//                        a part written name#n is the n-th active child of that name (from 1)
//   type <path> <text>   sets the UIInput at that path
//   key <KeyCode>        a key press
//   wait <seconds>       runs that much game time
//   show                 prints each active label's path and text, and each active sprite's name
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
				Frames((int)(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * FramesPerSecond));
				break;
			case "show":
				return Show();
			default:
				return "unknown command: " + words[0];
		}
		Settle();
		return result;
	}

	/// A tap reaches the object only where a touch would: input not locked and its collider on.
	string Click(string path)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy) return "not found: " + path;
		foreach (UICamera cam in go.transform.root.GetComponentsInChildren<UICamera>())
			if (cam.eventReceiverMask == 0) return "input locked";
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return "disabled: " + path;
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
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
