using System.Collections.Generic;
using Farm;

// The player's mailbox as the server keeps it, grouped for MailPanelHandler (friends' mails with the same gift go together).
public class MailManager
{
	public List<DisplayMailItem> displayMailList = new List<DisplayMailItem>();
	// new mails were read in and the mail panel has not shown them yet
	public bool isLoaded;

	private List<MailItem> mails = new List<MailItem>();

	// asks the server for the mailbox; the reply comes to loadMails
	public void loadNewMails()
	{
		if (UserData.instance != null)
		{
			UserData.instance.send_MailBoxInfo();
		}
	}

	public void loadMails(ResponseUserMailBox response)
	{
		mails.Clear();
		displayMailList = new List<DisplayMailItem>();
		foreach (MsgMail mail in response.Mail)
		{
			MailItem item = new MailItem(mail);
			mails.Add(item);
			bool grouped = false;
			foreach (DisplayMailItem group in displayMailList)
			{
				if (group.addMail(item))
				{
					grouped = true;
					break;
				}
			}
			if (!grouped)
			{
				DisplayMailItem group = new DisplayMailItem(mail.Type);
				group.addMail(item);
				displayMailList.Add(group);
			}
		}
		isLoaded = true;
	}

	public List<string> GetUnreadMailIds()
	{
		List<string> ids = new List<string>();
		foreach (MailItem mail in mails)
		{
			if (mail.getStatus() == Defines.Mail.MAIL_STATUS_NEW)
			{
				ids.Add(mail.getMailID());
			}
		}
		return ids;
	}
}
