using System;

/// <summary>
/// One mail from the server. The text of a system mail or a system notice comes from its design
/// table row (ContentID), with ContentMsg holding the comma-separated values for the row's {0},
/// {1}...; any other mail carries its text in ContentMsg itself. A mail may carry an item to
/// collect.
/// </summary>
public class MailData
{
	// ContentType values.
	private const int CONTENT_TYPE_SYSTEM = 1;
	private const int CONTENT_TYPE_NOTICE = 2;

	// Longest title cut from a mail's text.
	private const int TITLE_LENGTH = 12;

	public uint UID;
	public int EffectiveTime;
	public int ContentType;
	public int ContentID;
	public string ContentMsg = string.Empty;
	public int ItemID;
	public int ItemAmount;
	public int ItemParam1;
	public int ItemParam2;

	public string Icon = string.Empty;
	public bool IsRead;
	// A mail without an item has nothing left to collect.
	public bool IsGot = true;

	private string _name = string.Empty;
	private string _title = string.Empty;
	private string _comment = string.Empty;

	public MailData()
	{
	}

	// Sender shown in the list and the mail.
	public string Name
	{
		get { return _name; }
	}

	public string Title
	{
		get { return _title; }
	}

	public string Comment
	{
		get { return _comment; }
	}

	/// <summary>
	/// False when a row the mail needs is missing: its text row, or the row of the item it carries.
	/// </summary>
	public bool CheckDesignDataExist()
	{
		if (ContentType == CONTENT_TYPE_SYSTEM && DesignTableMgr.Instance.GetMailSystemStrData((uint)ContentID) == null)
		{
			return false;
		}
		if (ContentType == CONTENT_TYPE_NOTICE && DesignTableMgr.Instance.GetSystemNoticeCustomData((uint)ContentID) == null)
		{
			return false;
		}
		if (ItemID > 0 && DesignTableMgr.Instance.GetItemData((uint)ItemID) == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Fills sender, title and text from the design tables.
	/// </summary>
	public void SetMailTableData()
	{
		switch (ContentType)
		{
			case CONTENT_TYPE_SYSTEM:
				{
					StrMailSystemRow row = DesignTableMgr.Instance.GetMailSystemStrData((uint)ContentID);
					_name = DefConst.DefString.System;
					_title = row.stringName;
					_comment = FillContent(row.stringDescription);
				}
				break;
			case CONTENT_TYPE_NOTICE:
				{
					StrSystemNoticeCustomRow row = DesignTableMgr.Instance.GetSystemNoticeCustomData((uint)ContentID);
					_name = DefConst.DefString.SystemNotice;
					_title = row.stringName;
					_comment = FillContent(row.stringDescription);
				}
				break;
			default:
				_name = DefConst.DefString.System;
				_comment = ContentMsg;
				break;
		}
	}

	/// <summary>
	/// A mail with no title of its own is titled by the first line of its text, cut to
	/// TITLE_LENGTH characters with "..." after a cut.
	/// </summary>
	public void AutoCreateTitle()
	{
		if (!string.IsNullOrEmpty(_title) || string.IsNullOrEmpty(_comment))
		{
			return;
		}

		string line = _comment.Split('\n')[0];
		if (line.Length > TITLE_LENGTH)
		{
			line = line.Substring(0, TITLE_LENGTH) + "...";
		}
		_title = line;
	}

	private string FillContent(string text)
	{
		if (string.IsNullOrEmpty(ContentMsg))
		{
			return text;
		}
		return string.Format(text, ContentMsg.Split(','));
	}
}
