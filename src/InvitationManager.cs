using System.Collections.Generic;

/// <summary>
/// Friend requests the player has received, keyed by the sender's player id.
/// </summary>
public class InvitationManager
{
	public enum InvitationListOrderType
	{
		ORDER_BY_EXPIRATION_TIME_DESC,
	}

	private Dictionary<string, Invitation> _invitationList = new Dictionary<string, Invitation>();

	public InvitationManager()
	{
	}

	/// <summary>
	/// A sender already in the list is replaced by the new request.
	/// </summary>
	public void AddInvitation(Invitation invitation)
	{
		_invitationList[invitation.uid] = invitation;
	}

	public void RemoveInvitation(string uid)
	{
		_invitationList.Remove(uid);
	}

	/// <summary>
	/// Null when there is no request from that player.
	/// </summary>
	public Invitation GetInvitation(string uid)
	{
		if (!_invitationList.ContainsKey(uid))
		{
			return null;
		}
		return _invitationList[uid];
	}

	public void ClearAllInvitation()
	{
		_invitationList.Clear();
	}

	/// <summary>
	/// A new list, the request that expires last first.
	/// </summary>
	public List<Invitation> getInvitationListByOrder(InvitationListOrderType orderType)
	{
		List<Invitation> list = new List<Invitation>(_invitationList.Values);

		list.Sort(delegate(Invitation x, Invitation y)
		{
			return (-1) * x.expirationTime.CompareTo(y.expirationTime);
		});

		return list;
	}
}
