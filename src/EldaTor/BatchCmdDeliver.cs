using System;
using LitJson;

namespace EldaTor
{
	/// <summary>
	/// A shared command that goes out in a batch: its fields are set in JsonSet, and Dispose adds
	/// it to the batch, which NetMgr sends as one BatchCommand with the next frame.
	/// </summary>
	public class BatchCmdDeliver : IDisposable
	{
		private readonly eNetCmd_Shared _cmd;
		private readonly bool _bBatch;
		private readonly bool _bFlush;
		private readonly JsonData _jsonSet = new JsonData();
		private bool _sent = false;

		/// <param name="bBatch">False sends the command alone, as CmdDeliver does.</param>
		/// <param name="bFlush">True sends the batch at Dispose instead of with the next frame.</param>
		public BatchCmdDeliver(eNetCmd_Shared cmd, bool bBatch = true, bool bFlush = false) {
			_cmd = cmd;
			_bBatch = bBatch;
			_bFlush = bFlush;
		}

		public JsonData JsonSet {
			get { return _jsonSet; }
		}

		public void Dispose() {
			if (_sent)
				return;
			_sent = true;
			MainBaseBehaviour.netMgr.sendData(_cmd, _jsonSet, _bBatch);
			if (_bBatch && _bFlush)
				MainBaseBehaviour.netMgr.FlushBatch();
		}
	}
}
