using UnityEngine;
using System.Collections.Generic;

namespace EldaTor
{
	/// <summary>
	/// Base of the root behaviour: keeps the named repeating invokes, which the net manager steps
	/// once a frame, and receives the network errors.
	/// </summary>
	public class NetLibBehaviour : MonoBehaviour
	{
		public delegate void IK_Func(object args);

		/// <summary>
		/// A named invoke: func(args) runs every interval seconds of game time, the first time one
		/// interval after it is registered, until the name is unregistered.
		/// </summary>
		public class RegInvokeData
		{
			public readonly string nameID;
			public readonly float interval;
			public readonly IK_Func func;
			public readonly object args;
			internal float nextTime;

			public RegInvokeData(string nameID, float interval, IK_Func func, object args = null) {
				this.nameID = nameID;
				this.interval = interval;
				this.func = func;
				this.args = args;
			}
		}

		private readonly Dictionary<string, RegInvokeData> _invokeMaps = new Dictionary<string, RegInvokeData>();

		public bool IkContain(string nameID) { return _invokeMaps.ContainsKey(nameID); }

		/// <summary>
		/// Duplicate names are refused with a warning; the first invoke stays in place.
		/// </summary>
		public void IkRegInvoke(RegInvokeData data) {
			if (_invokeMaps.ContainsKey(data.nameID)) {
				Debug.LogWarning("IkRegInvoke: already has nameID = " + data.nameID);
				return;
			}
			data.nextTime = Time.time + data.interval;
			_invokeMaps.Add(data.nameID, data);
		}

		public void IkUnRegInvoke(string nameID) {
			_invokeMaps.Remove(nameID);
		}

		/// <summary>
		/// Runs the invokes that are due. An invoke may register or unregister invokes, its own
		/// too, while it runs; one unregistered earlier in the same step does not run.
		/// </summary>
		internal void IkTick() {
			if (_invokeMaps.Count == 0)
				return;
			float now = Time.time;
			foreach (RegInvokeData data in new List<RegInvokeData>(_invokeMaps.Values)) {
				RegInvokeData current;
				if (!_invokeMaps.TryGetValue(data.nameID, out current) || current != data)
					continue;
				if (now < data.nextTime)
					continue;
				data.nextTime = now + data.interval;
				data.func(data.args);
			}
		}

		/// <summary>
		/// Called by the net manager when a request fails or its answer can't be used.
		/// </summary>
		protected virtual void V_NetworkErrorHandle(NetErrorType errorType_ = NetErrorType.NO_NETWORK, string msg = "") {
			Debug.LogWarning(string.Format("V_NetworkErrorHandle: {0}, msg={1}", errorType_, msg));
		}

		internal void NetworkErrorHandle(NetErrorType errorType, string msg) {
			V_NetworkErrorHandle(errorType, msg);
		}
	}
}
