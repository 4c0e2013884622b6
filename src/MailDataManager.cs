using System.Collections.Generic;

/// <summary>
/// The player's mails keyed by mail id, and the order the mail list shows them in.
/// </summary>
public class MailDataManager
{
	private Dictionary<uint, MailData> _mailList = new Dictionary<uint, MailData>();
	private List<uint> _keyIndexArray = new List<uint>();

	public MailDataManager()
	{
	}

	/// <summary>
	/// A mail id already held is replaced by the new mail.
	/// </summary>
	public void AddMail(MailData mail)
	{
		_mailList[mail.UID] = mail;
	}

	/// <summary>
	/// Appends the mail id to the shown order.
	/// </summary>
	public void AddKeyIndexArray(uint UID)
	{
		if (!_keyIndexArray.Contains(UID))
		{
			_keyIndexArray.Add(UID);
		}
	}

	/// <summary>
	/// Newest mail (highest id) first.
	/// </summary>
	public void SortMailList()
	{
		_keyIndexArray.Sort(delegate(uint x, uint y)
		{
			return (-1) * x.CompareTo(y);
		});
	}

	public bool ListContainKey(uint UID)
	{
		return _mailList.ContainsKey(UID);
	}

	/// <summary>
	/// Null when the mail id is not held.
	/// </summary>
	public MailData GetMail(uint UID)
	{
		if (!_mailList.ContainsKey(UID))
		{
			return null;
		}
		return _mailList[UID];
	}

	/// <summary>
	/// The id of the mail at that place in the shown order.
	/// </summary>
	public int GetKeyByIndex(int index)
	{
		return (int)_keyIndexArray[index];
	}

	public int GetMailListCount()
	{
		return _keyIndexArray.Count;
	}

	public void RemoveMail(uint UID)
	{
		_mailList.Remove(UID);
		_keyIndexArray.Remove(UID);
	}

	public void ClearAllMail()
	{
		_mailList.Clear();
		_keyIndexArray.Clear();
	}
}
