using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Handler of one reply number: NetMgr hands it each answer object of that number, and the screens
/// that wait for the answer attach to its observer and get what it notifies.
/// </summary>
public abstract class NetReplyBase : UjSubject
{
    /// <summary>
    /// The subject to attach to with attachNetReplyObserver.
    /// </summary>
    public UjSubject observer
    {
        get { return this; }
    }

    public abstract void OnNetReply(JsonData obj);

    protected void SubjectNotify(eSubjectKind notifyKind, ArrayList args = null)
    {
        Notify(notifyKind, args);
    }
}
