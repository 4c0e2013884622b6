// Stand-in for the Unity engine (UnityEngine): GameObject with components, active flags, placeholders and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isPlaceholder;
		internal bool dontDestroy;
		internal bool isAsset;
		internal bool touched;
		readonly Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register) {
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			if (register) UnityHost.Register(this);
		}

		/// Blank art stand-in: answers Find/GetComponent of what it lacks by adding it.
		public bool IsPlaceholder { get { return isPlaceholder; } }

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeChain && !trans.root.gameObject.isAsset; } }
		// active flags of the object and its parents (a prefab asset counts as active here)
		internal bool activeChain {
			get {
				for (Transform t = trans; t != null; t = t.parentT)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}
		public void SetActive(bool value) {
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) UnityHost.Activate(this); else UnityHost.Deactivate(this);
		}
		/// <summary>
		/// A tag that was never defined simply compares unequal here, while Unity reports an error
		/// for it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) {
			Type type = UnityHost.FindType(className);
			if (type == null) {
				Debug.LogError("AddComponent: Can't add component because class '" + className + "' doesn't exist!");
				return null;
			}
			return AddComponent(type);
		}
		public Component AddComponent(Type componentType) {
			if (componentType == typeof(Transform)) return trans;
			// Unlike Unity, this adds none of the components named by [RequireComponent] and does
			// not check [DisallowMultipleComponent], so a second copy of any component type goes
			// through.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			UnityHost.ComponentAdded(c, true);
			return c;
		}

		// answers the component asked of a placeholder that lacks it by adding one; while a touch is handled,
		// the touched object grows none of the game's own scripts: it holds what its prefab and setup gave it
		internal Component Supply(Type type) {
			if (!isPlaceholder || isDestroyed || (touched && type.Assembly != typeof(GameObject).Assembly)) return null;
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)) return null;
			return AddComponent(type);
		}

		internal Component FindComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			return null;
		}
		/// <summary>
		/// When no live component matches, a placeholder grows one through Supply; Unity's
		/// GetComponent returns null for a missing component.
		/// </summary>
		public Component GetComponent(Type type) { return FindComponent(type) ?? Supply(type); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) {
			Type t = UnityHost.FindType(type);
			return t == null ? null : GetComponent(t);
		}
		public Component[] GetComponents(Type type) {
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.isDestroyed) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.isDestroyed) list.Add(t);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type) {
			Component found = FindInChildren(trans, type);
			// As in GetComponent, an active placeholder answers a miss by adding the component to
			// itself, where Unity would give null.
			if (found == null && activeChain) found = Supply(type);
			return found;
		}
		static Component FindInChildren(Transform t, Type type) {
			if (!t.gameObject.activeChain) return null;
			Component c = t.gameObject.FindComponent(type);
			if (c != null) return c;
			foreach (Transform child in t.children) {
				c = FindInChildren(child, type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			CollectInChildren(trans, includeInactive, list);
			return list.ToArray();
		}
		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list) {
			if (!includeInactive && !t.gameObject.activeChain) return;
			foreach (Component c in t.gameObject.components)
				if (c is T x && !c.isDestroyed) list.Add(x);
			foreach (Transform child in t.children) CollectInChildren(child, includeInactive, list);
		}
		public T GetComponentInParent<T>() {
			// Components on inactive parents are returned too, while Unity's GetComponentInParent
			// without includeInactive skips components on inactive objects.
			for (Transform t = trans; t != null; t = t.parentT) {
				Component c = t.gameObject.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = activeInHierarchy && Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			bool received = Broadcast(trans, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(Transform t, string methodName, object parameter) {
			if (!t.gameObject.activeInHierarchy) return false;
			bool received = t.gameObject.Deliver(methodName, parameter);
			foreach (Transform child in t.children.ToArray()) received |= Broadcast(child, methodName, parameter);
			return received;
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			for (Transform t = trans; t != null; t = t.parentT)
				if (t.gameObject.activeInHierarchy) received |= t.gameObject.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}
		internal bool Deliver(string methodName, object value) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c.isDestroyed || !(c is MonoBehaviour)) continue;
				received |= UnityHost.Call(c, methodName, value, true);
			}
			return received;
		}

		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0) {
				foreach (GameObject go in UnityHost.AllObjects())
					if (go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in UnityHost.AllObjects()) {
				if (go.name != parts[0] || (rooted && go.trans.parentT != null)) continue;
				Transform t = FindActive(go.trans, rest.Split('/'), 0);
				if (t != null) return t.gameObject;
			}
			return null;
		}
		// the first active object along the path, whichever of same-named siblings leads to it
		static Transform FindActive(Transform t, string[] path, int i) {
			if (i == path.Length) return t.gameObject.activeInHierarchy ? t : null;
			foreach (Transform c in t.children) {
				if (c.gameObject.name != path[i] || c.isDestroyed) continue;
				Transform found = FindActive(c, path, i + 1);
				if (found != null) return found;
			}
			return null;
		}
	}
}
