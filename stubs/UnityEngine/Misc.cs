// Stand-in for the Unity engine (UnityEngine): Time, Debug, Input, Application, Screen, SystemInfo, settings, attributes and Android bridge.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		const float Step = 1f / 30f;
		internal static double now, realNow;
		static float scale = 1f;
		static int frames;

		/// <summary>
		/// Fixed at 1/30 s times timeScale for every frame. In Unity it is the measured duration of
		/// the last frame.
		/// </summary>
		public static float deltaTime { get { return Step * scale; } }
		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get { return (float)realNow; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Advance() {
			now += Step * scale;
			realNow += Step;
			frames++;
		}
		internal static void Reset() { now = 0; realNow = 0; scale = 1f; frames = 0; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) {
			Console.Error.WriteLine(exception);
			Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		static void Write(LogType type, object message) {
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Error) Console.Error.WriteLine(text);
			else Console.WriteLine(type == LogType.Warning ? "Warning: " + text : text);
			string trace = type == LogType.Error ? new System.Diagnostics.StackTrace(2, false).ToString() : string.Empty;
			Application.Raise(text, trace, type);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return current.Contains(key); }
		/// <summary>
		/// True in the same frame as the press, just like GetKeyDown. In Unity the key-up comes in
		/// a later frame, once the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		// the pointer the host moves: one touch while it is down, the mouse at its last place
		static Touch touch;
		static bool touching;
		public static Vector3 mousePosition { get { return touch.position; } }
		public static int touchCount { get { return touching ? 1 : 0; } }
		/// <summary>
		/// Any index returns the one touch here. Unity throws for an index outside touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return touch; }

		internal static void Press(KeyCode key) { pressed.Add(key); }
		internal static void Touch(Vector2 position, TouchPhase phase) { touch.position = position; touch.phase = phase; touching = true; }
		internal static void BeginFrame() {
			current.Clear();
			current.UnionWith(pressed);
			pressed.Clear();
		}
		internal static void EndFrame() {
			current.Clear();
			if (touch.phase == TouchPhase.Ended) touching = false;
			touch.phase = TouchPhase.Stationary;
		}
		internal static void Reset() { pressed.Clear(); current.Clear(); touch = new Touch(); touching = false; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback registered;
		static bool raising;

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string absoluteURL { get { return string.Empty; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string persistentDataPath {
			get {
				string p = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		public static void ExternalEval(string script) { }
		public static void OpenURL(string url) { }
		public static void Quit() { UnityHost.QuitRequested = true; }
		public static void RegisterLogCallback(LogCallback handler) { registered = handler; }

		internal static void Raise(string condition, string stackTrace, LogType type) {
			if (raising) return;
			raising = true;
			try {
				registered?.Invoke(condition, stackTrace, type);
			}
			finally { raising = false; }
		}
		internal static void Reset() {
			registered = null;
			runInBackground = false;
			targetFrameRate = -1;
			backgroundLoadingPriority = ThreadPriority.BelowNormal;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		internal static void Reset() { width = 960; height = 640; sleepTimeout = SleepTimeout.SystemSetting; }
	}
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier {
			get {
				uint h = 2166136261;
				foreach (char c in Environment.MachineName) h = (h ^ c) * 16777619;
				return "unity-" + h.ToString("x8");
			}
		}
		public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static string operatingSystem { get { return "Android OS"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return "ARMv7"; } }
		public static int systemMemorySize { get { return 1024; } }
	}

	public static class QualitySettings
	{
		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int level { get; private set; } = 3;
		public static void SetQualityLevel(int index) { level = index; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// The Java bridge does nothing off the phone.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
