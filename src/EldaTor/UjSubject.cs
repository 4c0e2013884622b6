using System.Collections;
using System.Collections.Generic;

namespace EldaTor
{
	/// <summary>
	/// Something that observers attach to; a notification reaches every observer attached at that
	/// moment, in the order they attached.
	/// </summary>
	public class UjSubject
	{
		private readonly List<NetObserverLinker> _linkers = new List<NetObserverLinker>();

		internal void Attach(NetObserverLinker linker) {
			if (!_linkers.Contains(linker))
				_linkers.Add(linker);
		}

		internal void Detach(NetObserverLinker linker) {
			_linkers.Remove(linker);
		}

		/// <summary>
		/// An observer may attach or detach observers while it is notified; one detached before its
		/// turn is not notified.
		/// </summary>
		protected void Notify(eSubjectKind notifyKind, ArrayList args) {
			foreach (NetObserverLinker linker in _linkers.ToArray()) {
				if (_linkers.Contains(linker))
					linker.SubjectNotified(this, notifyKind, args);
			}
		}
	}
}
