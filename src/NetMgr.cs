using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using EldaTor;

/// <summary>
/// Talks to the game server. Each command is posted to the game server URL as the JSON text
/// {"cmd": number, "session": Session, "passkey": PassKey, "data": {...}}, one request at a time in
/// the order sent. The answer is a JSON array of reply objects; each goes by its "reply" number to
/// the reply handler of NetReplyCollect. A failed request, an answer that is not such an array and
/// a reply number without a handler are reported to the host's V_NetworkErrorHandle.
/// </summary>
public class NetMgr
{
    /// <summary>
    /// How many times sendLastCommand may resend before ResetAutoResetCounter is needed; a
    /// request that gets an answer starts the count again.
    /// </summary>
    private const int AUTO_RESET_LIMIT = 1;

    private class NetCommand
    {
        public int cmd;
        public JsonData data;
    }

    private readonly NetLibBehaviour _host;
    private string _gameServerURL = string.Empty;
    private readonly List<NetCommand> _cmdQueue = new List<NetCommand>();
    private readonly List<NetCommand> _batchCmds = new List<NetCommand>();
    private NetCommand _lastCmd = null;
    private WWW _www = null;
    private float _sendTime;
    /// <summary>
    /// Set when a request fails: the queue waits until sendLastCommand resends the failed command,
    /// or a new command is sent, which drops the waiting ones.
    /// </summary>
    private bool _halted = false;
    private int _autoResetCounter = 0;

    public string Session { get; set; }
    public int PassKey { get; set; }
    /// <summary>
    /// When set, each answer logs its command and how long it took.
    /// </summary>
    public bool ProfService { get; set; }

    /// <summary>
    /// True while a request is in flight or commands wait to be sent; false while the commands
    /// wait on the player after a failed request.
    /// </summary>
    public bool IsRequesting
    {
        get { return _www != null || (!_halted && _cmdQueue.Count > 0) || _batchCmds.Count > 0; }
    }

    public NetMgr(NetLibBehaviour host)
    {
        _host = host;
        Session = string.Empty;
    }

    /// <summary>
    /// Starts with the login server of the settings, so that commands sent before a server is
    /// chosen (error logs) have somewhere to go.
    /// </summary>
    public void perform_Awake()
    {
        SetGameServerURL(UjApplicationSetting.LoginPath);
    }

    public void SetGameServerURL(string url)
    {
        _gameServerURL = url;
    }

    public void sendData(eNetCmd cmd)
    {
        sendData(cmd, null, false);
    }

    public void sendData(eNetCmd cmd, JsonData data, bool bBatch)
    {
        addCommand((int)cmd, data, bBatch);
    }

    /// <param name="bBatch">True adds the command to the batch sent with the next frame.</param>
    public void sendData(eNetCmd_Shared cmd, JsonData data, bool bBatch)
    {
        addCommand((int)cmd, data, bBatch);
    }

    /// <summary>
    /// Sends the last command again, ahead of those waiting. False when there is none, or when it
    /// was already resent AUTO_RESET_LIMIT times without an answer.
    /// </summary>
    public bool sendLastCommand()
    {
        if (_lastCmd == null || _autoResetCounter >= AUTO_RESET_LIMIT)
            return false;
        _autoResetCounter++;
        _halted = false;
        _cmdQueue.Insert(0, _lastCmd);
        return true;
    }

    public void ResetAutoResetCounter()
    {
        _autoResetCounter = 0;
    }

    /// <summary>
    /// Each frame: runs the host's invokes, sends the batch gathered, hands on a finished answer and
    /// starts the next request.
    /// </summary>
    public void tick()
    {
        _host.IkTick();

        FlushBatch();

        if (_www != null && _www.isDone)
        {
            WWW www = _www;
            _www = null;
            receive(www);
        }

        if (_www == null && !_halted && _cmdQueue.Count > 0)
        {
            NetCommand next = _cmdQueue[0];
            _cmdQueue.RemoveAt(0);
            post(next);
        }
    }

    /// <summary>
    /// Queues the batch gathered so far as one BatchCommand whose data holds the commands in order,
    /// {"0": {"cmd": number, "data": {...}}, "1": ...}.
    /// </summary>
    internal void FlushBatch()
    {
        if (_batchCmds.Count == 0)
            return;
        JsonData batch = new JsonData();
        for (int i = 0; i < _batchCmds.Count; i++)
        {
            JsonData one = new JsonData();
            one["cmd"] = _batchCmds[i].cmd;
            one["data"] = _batchCmds[i].data;
            batch[i.ToString()] = one;
        }
        _batchCmds.Clear();
        addCommand((int)eNetCmd_Shared.BatchCommand, batch, false);
    }

    /// <summary>
    /// For a reply handler whose answer reports an error.
    /// </summary>
    internal void ReportNetworkError(NetErrorType errorType, string msg)
    {
        _host.NetworkErrorHandle(errorType, msg);
    }

    private void addCommand(int cmd, JsonData data, bool bBatch)
    {
        NetCommand netCmd = new NetCommand();
        netCmd.cmd = cmd;
        netCmd.data = dataOrEmpty(data);
        if (bBatch)
        {
            _batchCmds.Add(netCmd);
            return;
        }
        if (_halted)
        {
            // The player went on without resending: what waited belongs to the failed flow.
            _halted = false;
            _cmdQueue.Clear();
        }
        _cmdQueue.Add(netCmd);
    }

    private static JsonData dataOrEmpty(JsonData data)
    {
        if (data != null && (data.IsObject || data.IsArray))
            return data;
        JsonData empty = new JsonData();
        empty.SetJsonType(JsonType.Object);
        return empty;
    }

    private void post(NetCommand netCmd)
    {
        JsonData request = new JsonData();
        request["cmd"] = netCmd.cmd;
        request["session"] = Session;
        request["passkey"] = PassKey;
        request["data"] = netCmd.data;

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        _lastCmd = netCmd;
        _sendTime = Time.realtimeSinceStartup;
        _www = new WWW(_gameServerURL, Encoding.UTF8.GetBytes(request.ToJson()), headers);
    }

    private void receive(WWW www)
    {
        if (ProfService)
            Debug.Log(string.Format("NetMgr: cmd {0} answered in {1:0.000} s", _lastCmd.cmd, Time.realtimeSinceStartup - _sendTime));

        if (!string.IsNullOrEmpty(www.error))
        {
            _halted = true;
            NetErrorType errorType = www.error.StartsWith("404") ? NetErrorType.CONNECT_FAIL_404 : NetErrorType.CONNECT_FAIL;
            _host.NetworkErrorHandle(errorType, string.Format("cmd={0}, {1}", _lastCmd.cmd, www.error));
            return;
        }
        _autoResetCounter = 0;

        JsonData replies;
        try
        {
            replies = JsonMapper.ToObject(www.text);
        }
        catch (Exception e)
        {
            _host.NetworkErrorHandle(NetErrorType.ON_NET_REPLY_ERROR, string.Format("cmd={0}, {1}", _lastCmd.cmd, e.Message));
            return;
        }
        if (!replies.IsArray)
        {
            _host.NetworkErrorHandle(NetErrorType.ON_NET_REPLY_ERROR, string.Format("cmd={0}, not a reply list: {1}", _lastCmd.cmd, www.text));
            return;
        }

        for (int i = 0; i < replies.Count; i++)
        {
            JsonData reply = replies[i];
            if (!reply.IsObject || !reply.ContainsKey("reply") || !reply["reply"].IsInt)
            {
                _host.NetworkErrorHandle(NetErrorType.ON_NET_REPLY_ERROR, string.Format("cmd={0}, not a reply: {1}", _lastCmd.cmd, reply.ToJson()));
                return;
            }
            int replyCmd = (int)reply["reply"];
            NetReplyBase subject = NetReplyCollect.GetReplySubject(replyCmd);
            if (subject == null)
            {
                _host.NetworkErrorHandle(NetErrorType.UNKNOWN_REPLY, string.Format("cmd={0}, reply={1}", _lastCmd.cmd, replyCmd));
                return;
            }
            subject.OnNetReply(reply);
        }
    }
}
