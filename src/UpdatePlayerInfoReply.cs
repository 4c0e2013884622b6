/*
 * Receives the player-info reply and takes no action on it.
 */
using UnityEngine;
using LitJson;
using EldaTor;

public class UpdatePlayerInfoReply : NetReplyBase
{
    public UpdatePlayerInfoReply()
    {
    }

    public override void OnNetReply(JsonData jd)
    {

    }
}
