using System;
using System.Collections.Generic;

namespace EldaTor
{
	/// <summary>
	/// Keeps one reply handler per reply number, made on first use by ReplySubjectMakerCb.
	/// </summary>
	public static class NetReplyCollect
	{
		/// <summary>
		/// Kinds the shared replies notify besides those of eSubjectKind_Shared; the value lies
		/// outside both kind ranges (shared 1 to 99, game from 101).
		/// </summary>
		public enum eKind
		{
			END_REPLY = 100,
		}

		private static readonly Dictionary<int, NetReplyBase> _replySubjects = new Dictionary<int, NetReplyBase>();
		private static Func<int, NetReplyBase> _replySubjectMakerCb = null;

		/// <summary>
		/// Makes the handler of a reply number, or null for a number that has none. Set once as the
		/// game starts (Main.on_Awake); the handlers made before, with the screens that observe them,
		/// are dropped.
		/// </summary>
		public static Func<int, NetReplyBase> ReplySubjectMakerCb {
			get { return _replySubjectMakerCb; }
			set {
				_replySubjectMakerCb = value;
				_replySubjects.Clear();
			}
		}

		/// <summary>
		/// Null when the number has no handler.
		/// </summary>
		public static NetReplyBase GetReplySubject(int replyCmd) {
			NetReplyBase subject;
			if (_replySubjects.TryGetValue(replyCmd, out subject))
				return subject;
			subject = ReplySubjectMakerCb(replyCmd);
			if (subject != null)
				_replySubjects.Add(replyCmd, subject);
			return subject;
		}

		public static NetReplyBase GetReplySubject(eNetCmd replyCmd) {
			return GetReplySubject((int)replyCmd);
		}

		public static NetReplyBase GetReplySubject(eNetCmd_Shared replyCmd) {
			return GetReplySubject((int)replyCmd);
		}
	}
}
