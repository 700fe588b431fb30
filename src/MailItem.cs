/*
 * Wraps a MsgMail record and reads its fields through getters, either around a received message or
 * around a randomly filled test mail. The test constructor picks type, sender, attachments, status
 * and send time at random, and getGiftAt turns one attachment into a CommonItem.
 */
using System.Collections.Generic;
using UnityEngine;
using Farm;

public class MailItem
{
    public const int SYSTEM_MAIL = 0; // 운영자 공지
    public const int FRIEND_MAIL = 1;

    public const int FRIEND_ASK = 0; // 요청
    public const int FRIEND_SEND = 1; // 전달

    private MsgMail mailData;

    public MailItem(string id)
    { // test mail
        mailData = new MsgMail();
        mailData.MailId = id;
        // Random.Range with ints excludes the upper bound, so Type is 1 or 2.
        mailData.Type = Random.Range(1, 3);
        mailData.MailText = "Sender " + id;
        mailData.MList = new List<MsgItem>();
        int cnt = 5;

        // Type 2 has an even chance of a named sender with one attachment or an empty sender with
        // five; type 1 gets sender "unknown" and five attachments.
        if (mailData.Type == 2)
        {
            if (Random.Range(0, 2) < 1)
            {
                mailData.SenderId = "sender" + id;
                cnt = 1;
            }
            else
            {
                mailData.SenderId = string.Empty;
            }
        }
        else
        {
            mailData.SenderId = "unknown";
        }

        for (int i = 0; i < cnt; i++ )
        {
            // Every attachment gets amount 1, category 9 and a type from 1 to 3.
            MsgItem item = new MsgItem();
         
            if (cnt == 1)
            {
                item.Amount = 1;
                item.Category = 9;
                item.Type = Random.Range(1, 4);
            }
            else
            {
                item.Amount = 1;
                item.Category = 9;
                item.Type = Random.Range(1, 4);
            }

            mailData.MList.Add(item);
        }

        mailData.UserName = "TEST ";
        mailData.UserAvatar = string.Empty;
        // Status is 3 or 4.
        mailData.Status = Random.Range(3, 5);
        // The int cast applies before the multiply, so 12.7 seconds gives 120000 plus 1 to 9999.
        mailData.SentTime = (int)Time.realtimeSinceStartup * 10000 + Random.Range(1, 10000);
    }

    // Use this for real data.
    public MailItem(MsgMail mail)
    {
        // The record is kept as given, and every getter reads from it.
        mailData = mail;
    }

    internal string getSenderID()
    {
        return mailData.SenderId;
    }

    internal string getSenderAvatar()
    {
        return mailData.UserAvatar;
    }

    internal AccountType getSenderSnsType()
    {
        return mailData.SenderSnsType;
    }

    internal string getSenderSnsID()
    {
        // A null value is replaced in the record itself, so later calls also return the empty
        // string.
        if (mailData.SenderSnsId == null)
            mailData.SenderSnsId = string.Empty;

        return mailData.SenderSnsId;
    }

    internal int getSentTime()
    {
        return mailData.SentTime;
    }

    internal string getMailID()
    {
        return mailData.MailId;
    }

    public int getMailType()
    {
        return mailData.Type;
    }

    public int getStatus()
    {
        return mailData.Status;
    }

    public int getType()
    {
        return mailData.Type;
    }

    public CommonItem getGiftAt(int index)
    {
        // An index past the end, a null list or a null entry yields null, but a negative index
        // passes this check and makes the list indexer throw.
        if (mailData.MList != null && mailData.MList.Count > index)
        {
            if(mailData.MList[index] != null)
                return new CommonItem(mailData.MList[index].Category,
                mailData.MList[index].Type,
                (long)(int)mailData.MList[index].Amount);
        }

        return null;
    }

    internal string getDesc()
    {
        return mailData.MailText;
    }

    internal string getSenderName()
    {
        return mailData.UserName;
    }
}
