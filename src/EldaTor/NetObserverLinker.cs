using System.Collections;
using System.Collections.Generic;

namespace EldaTor
{
	/// <summary>
	/// Observer of reply subjects: attaches to the subjects it wants and receives their
	/// notifications in onNetReplySubjectNotify, which hands them on to V_onNetReplySubjectNotify.
	/// </summary>
	public class NetObserverLinker
	{
		private readonly List<UjSubject> _subjects = new List<UjSubject>();

		public void attachNetReplyObserver(UjSubject observer) {
			observer.Attach(this);
			if (!_subjects.Contains(observer))
				_subjects.Add(observer);
		}

		/// <summary>
		/// Detaches from every subject attached so far.
		/// </summary>
		public void ObserverLinker_Destroy() {
			foreach (UjSubject subject in _subjects)
				subject.Detach(this);
			_subjects.Clear();
		}

		internal void SubjectNotified(UjSubject suject, eSubjectKind notifyKind, ArrayList args) {
			onNetReplySubjectNotify(suject, notifyKind, args);
		}

		protected virtual void onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args) {
			V_onNetReplySubjectNotify(suject, notifyKind, args);
		}

		protected virtual void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args) {
		}
	}
}
