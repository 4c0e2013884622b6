// Stand-in for the Unity engine (UnityEngine): UnityHost, the host's entry that runs frames of the scene like the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		/// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }
		/// File that holds PlayerPrefs; default playerprefs.json under Application.persistentDataPath.
		public static string PlayerPrefsPath { get; set; }
		/// Count of WWW requests still in flight.
		public static int PendingRequests { get { return WWW.pending; } }

		/// Makes Input report the key as down, held and released during the next frame.
		public static void PressKey(KeyCode key) { Input.Press(key); }
		/// Puts the pointer (the first touch, and the mouse) at a screen position, in that phase until the frame ends.
		public static void Touch(Vector2 position, TouchPhase phase) { Input.Touch(position, phase); }

		/// A blank placeholder GameObject (what the scene or a missing prefab gives).
		public static GameObject CreatePlaceholder(string name) {
			GameObject go = new GameObject(name, false);
			go.isPlaceholder = true;
			Register(go);
			return go;
		}

		/// One frame: pending Starts, FixedUpdate, Update, coroutines, animators, LateUpdate, end-of-frame coroutines, destroys, time step.
		public static void RunFrame() {
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
			// per frame to keep a fixed timestep.
			ForEachRunning("FixedUpdate");
			ForEachRunning("Update");
			RunStarts();
			StepCoroutines(false);
			Animator.Advance();
			ForEachRunning("LateUpdate");
			StepCoroutines(true);
			RunDestroys();
			Time.Advance();
			Input.EndFrame();
		}

		/// Destroys every object and resets time, input and the stand-in's statics (the PlayerPrefs file is kept).
		public static void Reset() {
			foreach (GameObject go in objects.ToArray())
				if (!go.isDestroyed && go.transform.parentT == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Screen.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			QuitRequested = false;
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}
		internal static List<GameObject> AllObjects() {
			List<GameObject> list = new List<GameObject>(objects.Count);
			foreach (GameObject go in objects) if (!go.isDestroyed) list.Add(go);
			return list;
		}

		internal static Type FindType(string name) {
			Type t;
			if (typesByName.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type x in types)
					if (x != null && (x.FullName == name || x.Name == name) && typeof(Object).IsAssignableFrom(x)) { t = x; break; }
				if (t != null) break;
			}
			typesByName[name] = t;
			return t;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, bool withArg) {
			MethodInfo[] ms = Methods(type, name);
			return withArg ? ms[1] ?? ms[0] : ms[0] ?? ms[1];
		}
		static MethodInfo[] Methods(Type type, string name) {
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n < 2 && found[n] == null) found[n] = m;
				}
			methods[key] = found;
			return found;
		}

		// calls a message by reflection; Unity logs what it throws and goes on
		// a player message (Awake, Update, ...): parameterless methods only
		internal static bool Call(Object target, string name) {
			MethodInfo m = Methods(target.GetType(), name)[0];
			return m != null && Invoke(target, m, null);
		}
		internal static bool Call(Object target, string name, object value, bool withArg) {
			MethodInfo m = FindMethod(target.GetType(), name, withArg && value != null);
			return m != null && Invoke(target, m, value);
		}
		static bool Invoke(Object target, MethodInfo m, object value) {
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new object[] { value != null && pt.IsInstanceOfType(value) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try {
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		// ---- lifecycle ----

		// fresh: added by AddComponent (Awake/OnEnable now if active); else a clone, woken with its hierarchy
		internal static void ComponentAdded(Component c, bool fresh) {
			if (fresh) InitSerialized(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (fresh && c.gameObject.activeInHierarchy) Wake(mb);
		}
		static void Wake(MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.enableNotified && !mb.isDestroyed && mb.gameObject.activeInHierarchy) NotifyEnable(mb);
		}
		internal static void NotifyEnable(Behaviour b) {
			b.enableNotified = true;
			Call(b, "OnEnable");
		}
		internal static void NotifyDisable(Behaviour b) {
			if (!b.enableNotified) return;
			b.enableNotified = false;
			Call(b, "OnDisable");
		}

		// the object's hierarchy just became active: Awake and OnEnable as Unity does
		internal static void Activate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !c.isDestroyed) Wake(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}
		internal static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !c.isDestroyed) {
					NotifyDisable(mb);
					StopCoroutines(mb, x => true);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		// Unity's serializer gives public and [SerializeField] lists, arrays, strings and plain serializable classes a value
		internal static void InitSerialized(Object o) {
			FieldInfo[] fields;
			Type type = o.GetType();
			if (!serializedFields.TryGetValue(type, out fields)) {
				List<FieldInfo> list = new List<FieldInfo>();
				foreach (FieldInfo f in Cloner.Fields(type)) {
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string) || (ft.IsArray && ft.GetArrayRank() == 1) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						|| (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.Namespace != "System.Collections.Generic" && ft.GetConstructor(Type.EmptyTypes) != null))
						list.Add(f);
				}
				fields = list.ToArray();
				serializedFields[type] = fields;
			}
			foreach (FieldInfo f in fields) {
				if (f.GetValue(o) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(o, string.Empty);
				else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else f.SetValue(o, Activator.CreateInstance(ft));
			}
		}

		// ---- frame phases ----

		static bool Running(MonoBehaviour mb) {
			return !mb.isDestroyed && mb.enabledFlag && mb.awoken && mb.gameObject.activeInHierarchy;
		}
		static void RunStarts() {
			for (int pass = 0; pass < 10; pass++) {
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && Running(mb)) {
						mb.started = true;
						any = true;
						Call(mb, "Start");
					}
				if (!any) break;
			}
		}
		static void ForEachRunning(string message) {
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Running(mb)) Call(mb, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) return null;
			if (owner.isDestroyed || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			c.Step();
			return c;
		}
		// a finished coroutine lets those that yielded it go on at once
		internal static void ResumeWaiters(Coroutine finished) {
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.waitCo == finished && !c.owner.isDestroyed && c.owner.gameObject.activeInHierarchy) c.Step();
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
		}
		static void StepCoroutines(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.atEndOfFrame != endOfFrame) continue;
				if (!endOfFrame && c.steppedFrame == Time.frameCount) continue;
				if (c.Ready) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj, float delay) {
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}
		static void RunDestroys() {
			List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(p => p.Value <= Time.now + 1e-5);
			destroyQueue.RemoveAll(p => p.Value <= Time.now + 1e-5);
			foreach (KeyValuePair<Object, double> p in due)
				if (!p.Key.isDestroyed) DestroyNow(p.Key);
			behaviours.RemoveAll(b => b.isDestroyed);
			objects.RemoveAll(g => g.isDestroyed);
		}

		internal static void DestroyNow(Object obj) {
			if (obj.isDestroyed) return;
			if (obj is GameObject go) {
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb) { NotifyDisable(mb); StopCoroutines(mb, x => true); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.isDestroyed) Call(mb, "OnDestroy");
				go.transform.Detach();
				foreach (GameObject g in all) {
					foreach (Component c in g.components) c.isDestroyed = true;
					g.isDestroyed = true;
				}
			}
			else if (obj is Component c) {
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				if (c is MonoBehaviour mb) {
					NotifyDisable(mb);
					StopCoroutines(mb, x => true);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.isDestroyed = true;
				c.gameObject.components.Remove(c);
			}
			else {
				obj.isDestroyed = true;
			}
		}
		static void Collect(GameObject go, List<GameObject> all) {
			all.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, all);
		}
	}
}
