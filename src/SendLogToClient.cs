/*
 * Writes each server-sent message to the Unity console as a warning with its full JSON text, and
 * does nothing else.
 */
using UnityEngine;
using LitJson;
using EldaTor;

public class SendLogToClient : NetReplyBase
{
    public SendLogToClient()
    {

    }

    public override void OnNetReply(JsonData obj)
    {
        Debug.LogWarning(string.Format("SendLogToClient::OnNetReply {0}", obj.ToJson()));
    }
}
