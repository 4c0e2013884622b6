/*
 * Compares the server and client asset bundle versions and may quit or reload. Each field is
 * optional and defaults to 0 or false. A version mismatch forces a reload even when forceReload is
 * 0. When both versions are missing they both stay 0, so they match.
 */
using UnityEngine;
using EldaTor;

public class UpdateAssetBundleReply : NetReplyBase
{
    public UpdateAssetBundleReply()
    {

    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        bool isForceQuit = false;
        bool isForceReload = false;
        int server = 0;
        int client = 0;

        int status = (int)obj["status"];
        if (obj.Contains("forceQuit"))
        {
            // Any nonzero value counts as true, as it does for forceReload.
            isForceQuit = ((int)obj["forceQuit"] == 0) ? false : true;
        }
        if (obj.Contains("forceReload"))
        {
            isForceReload = ((int)obj["forceReload"] == 0) ? false : true;
        }
        if (obj.Contains("server"))
        {
            server = (int)obj["server"];
        }
        if (obj.Contains("client"))
        {
            client = (int)obj["client"];
        }

        Debug.Log("UpdateAssetBundleReply [S:C]=[" + server + ":" + client + "] Source=" + status + " reload=" + isForceReload + " quit=" + isForceQuit);

        // For example, server 7 with client 6 sets the reload flag regardless of what forceReload
        // said.
        if (server != client)
        {
            isForceReload = true;
        }

        // There is no return between these checks, so if both flags are set the reload call still
        // runs after Application.Quit.
        if (isForceQuit)
        {
            Application.Quit();
        }
        if (isForceReload)
        {
            MainBaseBehaviour.procMgr.ReLoginAndReLoadDesign();
        }

        // The server version is written into AbVersionHolder only when bundles are not loaded from
        // asset bundles.
        if (!UjApplicationSetting.IsLoadFromAssetBundle)
        {
            AbVersionHolder.ClientBoundleVersion = server;
        }
    }
}
