// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and the yield instructions they understand.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int steppedFrame = -1;
		internal double resumeAt = -1;
		internal bool atEndOfFrame;
		internal WWW waitWww;
		internal Coroutine waitCo;

		internal bool Ready {
			get {
				if (waitCo != null) return waitCo.done;
				if (waitWww != null) return waitWww.isDone;
				return resumeAt < 0 || Time.now + 1e-5 >= resumeAt;
			}
		}

		// runs the routine to its next yield and records what it waits for
		internal void Step() {
			steppedFrame = Time.frameCount;
			waitCo = null; waitWww = null; resumeAt = -1; atEndOfFrame = false;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { done = true; UnityHost.ResumeWaiters(this); return; }
			object y = routine.Current;
			if (y is WaitForSeconds w) resumeAt = Time.now + w.seconds;
			else if (y is WaitForEndOfFrame) atEndOfFrame = true;
			else if (y is WWW www) waitWww = www;
			else if (y is Coroutine c) waitCo = c;
			else if (y is IEnumerator e) waitCo = owner.StartCoroutine(e);
		}
	}

	public class MonoBehaviour : Behaviour
	{


		public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = UnityHost.FindMethod(GetType(), methodName, value != null);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r;
			try { r = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			IEnumerator routine = r as IEnumerator;
			return routine == null ? null : UnityHost.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { UnityHost.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { UnityHost.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { UnityHost.StopCoroutines(this, c => c.methodName == methodName); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = string.Empty;
			UnityHost.InitSerialized(so);
			UnityHost.Call(so, "Awake");
			UnityHost.Call(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
