// Stand-in for the Unity engine (UnityEngine): the base Object with Unity's null semantics, Instantiate, Destroy and lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int instanceId = ++nextId;
		string objName = string.Empty;
		internal bool isDestroyed;

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && isDestroyed; }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			UnityHost.ScheduleDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child's root is marked to stay here; Unity accepts only root objects and, for a
			// child, only logs a warning.
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object Instantiate(Object original) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return Cloner.CloneHierarchy(go);
			if (original is Component c) {
				GameObject cloneGo = Cloner.CloneHierarchy(c.gameObject);
				return cloneGo.components[c.gameObject.components.IndexOf(c)];
			}
			// Other objects are copied shallowly, so lists and other references stay shared with
			// the original; Unity's Instantiate copies their serialized data instead.
			return Cloner.WithNewId((Object)original.MemberwiseClone(), original.name + "(Clone)");
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
		// the active and enabled objects of the type, or with inactiveToo every one of them
		internal static Object[] FindObjectsOfType(Type type, bool inactiveToo) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in UnityHost.AllObjects()) {
				if (!inactiveToo && !go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.isDestroyed && (inactiveToo || !(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}
	}

	/// Copies GameObject hierarchies as Unity's Instantiate does.
	static class Cloner
	{
		static readonly FieldInfo idField = typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic);
		static int cloneIds = 1 << 24;

		internal static Object WithNewId(Object copy, string name) {
			idField.SetValue(copy, ++cloneIds);
			copy.name = name;
			return copy;
		}

		internal static GameObject CloneHierarchy(GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObjects(original, null, map, pairs);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (KeyValuePair<Component, Component> p in pairs) UnityHost.ComponentAdded(p.Value, false);
			if (root.activeInHierarchy) UnityHost.Activate(root);
			return root;
		}

		static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject go = new GameObject(src.name, false);
			go.isPlaceholder = src.isPlaceholder;
			go.activeSelfFlag = src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			UnityHost.Register(go);
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) t.AttachTo(parent);
			foreach (Component c in src.components) {
				if (c is Transform || c.isDestroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in st.children.ToArray())
				CloneObjects(child.gameObject, t, map, pairs);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] Fields(Type type) {
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					list.Add(f);
			if (typeof(Behaviour).IsAssignableFrom(type)) list.RemoveAll(f => f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour));
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map) {
			// Every instance field is copied here, private unserialized ones too; Unity copies
			// only serialized fields and leaves the others at their defaults.
			foreach (FieldInfo f in Fields(src.GetType())) {
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				object v = f.GetValue(src);
				object nv;
				if (TryCopy(v, map, out nv)) f.SetValue(dst, nv);
			}
			if (src is Behaviour sb) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
		}

		// Values, strings, Objects (remapped) and plain references are copied; arrays, lists and [Serializable]
		// classes deeply; delegates and other collections keep the fresh instance's own value, as in Unity.
		static bool TryCopy(object v, Dictionary<object, object> map, out object result) {
			result = v;
			if (v == null) return true;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return true;
			if (v is Object o) { object m; if (map.TryGetValue(o, out m)) result = m; return true; }
			if (map.TryGetValue(v, out result)) return true;
			if (t.IsArray) {
				Array a = (Array)v;
				if (a.Rank != 1) { result = a.Clone(); return true; }
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) { object e; TryCopy(a.GetValue(i), map, out e); na.SetValue(e, i); }
				result = na; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)v, nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in l) { object ne; TryCopy(e, map, out ne); nl.Add(ne); }
				result = nl; return true;
			}
			if (t.IsValueType) return true;
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object e; if (TryCopy(f.GetValue(v), map, out e)) f.SetValue(n, e);
					}
				result = n; return true;
			}
			if (t.Namespace == "System.Collections.Generic" || v is Delegate) { result = null; return false; }
			return true;
		}
	}
}
