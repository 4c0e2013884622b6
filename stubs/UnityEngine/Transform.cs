// Stand-in for the Unity engine (UnityEngine): Transform, the scene graph node with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale {
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent {
			get { return parentT; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == parentT) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			bool was = gameObject.activeInHierarchy;
			Detach();
			if (p != null) AttachTo(p);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				if (p != null) { Vector3 ps = p.lossyScale; localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
				else localScl = ws;
			}
			bool now = gameObject.activeInHierarchy;
			if (was != now) { if (now) UnityHost.Activate(gameObject); else UnityHost.Deactivate(gameObject); }
		}
		internal void AttachTo(Transform p) {
			parentT = p;
			p.children.Add(this);
		}
		internal void Detach() {
			if (parentT != null) parentT.children.Remove(this);
			parentT = null;
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentT != null) t = t.parentT;
				return t;
			}
		}
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
		/// throws its own exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string name) {
			if (!gameObject.isPlaceholder) return FindExisting(name);
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = t.ChildNamed(part);
				if (next == null) {
					if (!t.gameObject.isPlaceholder) return null;
					GameObject made = new GameObject(part, false);
					made.isPlaceholder = true;
					next = made.transform;
					next.AttachTo(t);
					if (!t.root.gameObject.isAsset) UnityHost.Register(made);
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		internal Transform FindExisting(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				if (part.Length == 0) continue;
				t = t.ChildNamed(part);
				if (t == null) return null;
			}
			return t;
		}
		Transform ChildNamed(string n) {
			foreach (Transform c in children) if (c.gameObject.name == n && !c.isDestroyed) return c;
			return null;
		}
	}
}
