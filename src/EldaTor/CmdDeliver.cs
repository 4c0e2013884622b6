using System;
using LitJson;

namespace EldaTor
{
	/// <summary>
	/// One shared command: its fields are set in JsonSet, and Dispose sends it (once).
	/// </summary>
	public class CmdDeliver : IDisposable
	{
		private readonly eNetCmd_Shared _cmd;
		private readonly JsonData _jsonSet = new JsonData();
		private bool _sent = false;

		public CmdDeliver(eNetCmd_Shared cmd) {
			_cmd = cmd;
		}

		public JsonData JsonSet {
			get { return _jsonSet; }
		}

		public void Dispose() {
			if (_sent)
				return;
			_sent = true;
			MainBaseBehaviour.netMgr.sendData(_cmd, _jsonSet, false);
		}
	}
}
