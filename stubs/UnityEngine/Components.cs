// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and the built-in components, which keep state only (the Animator also plays the states its prefab gives it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Components reach everything through their owning GameObject, and nearly all of them only
	/// keep what is set on them. The Animator alone moves on its own: Advance steps its playing
	/// state each frame and sends the state's animation event when it is done.
	/// </summary>
	public class Component : Object
	{
		GameObject owner;
		internal bool awoken, started, enableNotified;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.tag == t; }

		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { owner.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { owner.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (this is MonoBehaviour && awoken && !isDestroyed && gameObject.activeInHierarchy) {
					if (value) UnityHost.NotifyEnable(this); else UnityHost.NotifyDisable(this);
				}
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject.activeInHierarchy; } }
	}

	public class Renderer : Component
	{
		Material mat;
		Material[] mats;
		public bool enabled { get; set; } = true;
		public Material material {
			get { if (mat == null) mat = new Material(); return mat; }
			set { mat = value; }
		}
		public Material[] materials {
			get { return mats ?? new Material[] { material }; }
			set { mats = value; mat = value != null && value.Length > 0 ? value[0] : null; }
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		public float orthographicSize { get; set; } = 1f;

		// a 2D orthographic view of orthographicSize half-height centred on the camera
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 local = transform.InverseTransformPoint(p);
			float unit = Screen.height / (2f * orthographicSize);
			return new Vector3(local.x * unit + Screen.width * 0.5f, local.y * unit + Screen.height * 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = (2f * orthographicSize) / Screen.height;
			return transform.TransformPoint(new Vector3((p.x - Screen.width * 0.5f) * unit, (p.y - Screen.height * 0.5f) * unit, p.z));
		}
	}

	public class TrackedReference { }
	public sealed class AnimationState : TrackedReference
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
	}
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	/// Legacy animation: clips have length 0, so nothing is playing after Play.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
		public AnimationClip GetClip(string name) {
			AnimationClip c;
			if (!clips.TryGetValue(name, out c)) { c = new AnimationClip(); c.name = name; clips[name] = c; }
			return c;
		}
		/// <summary>
		/// Each read gives a new state, so a time or speed set on it is not kept. An unknown name
		/// gives a state with a new empty clip. Unity instead keeps one state per clip and gives
		/// null for an unknown name.
		/// </summary>
		public AnimationState this[string name] { get { return new AnimationState { name = name, clip = GetClip(name) }; } }
	}

	/// Plays the states of its controller as the prefab's editor set them (states; none for missing art): the
	/// default state (no parameter) each time the object becomes active, a parameter's state each time that
	/// bool is set true. When a state's clip has played, its animation event calls that method on the object.
	public class Animator : Behaviour
	{
		[Serializable]
		public class State { public string parameter; public float length; public string animationEvent; }
		public State[] states;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		static readonly List<Animator> all = new List<Animator>();
		State playing;
		float played;
		bool wasActive;

		public Animator() { all.Add(this); }
		public void SetBool(string name, bool value) { Refresh(); bools[name] = value; if (value) Play(name); }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

		void Play(string parameter) {
			State s = Array.Find(states ?? new State[0], x => (x.parameter ?? string.Empty) == parameter);
			if (s != null) { playing = s; played = 0f; }
		}
		// an object that has become active starts again from the default state, its parameters reset
		void Refresh() {
			bool active = isActiveAndEnabled;
			if (active && !wasActive) { bools.Clear(); playing = null; Play(string.Empty); }
			wasActive = active;
		}
		// once a frame, after Update: the playing states go on; a state that has played sends its event
		internal static void Advance() {
			all.RemoveAll(a => a.isDestroyed || (a.gameObject != null && a.gameObject.isAsset));
			foreach (Animator a in all.ToArray()) {
				if (a.gameObject == null) continue;
				a.Refresh();
				if (!a.wasActive || a.playing == null || (a.played += Time.deltaTime) < a.playing.length) continue;
				State done = a.playing;
				a.playing = null;
				if (!string.IsNullOrEmpty(done.animationEvent)) a.gameObject.SendMessage(done.animationEvent);
			}
		}
	}

	/// Keeps its clip, volume, loop flag and whether it plays; nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
		/// does not loop reaches its end.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// These do nothing in this stub, where Unity clears, starts or stops the emitted
		/// particles.
		/// </summary>
		public void Clear(bool withChildren) { }
		public void Play() { }
		public void Stop() { }
	}
}
