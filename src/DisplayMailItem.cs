/*
 * Groups mail items for display, with at most five per group. addMail accepts a mail only when
 * canAddToThisGroup agrees. The group must not be full, the mail's type must match the group type,
 * and the mail's first gift must have the same category, type and amount as the group's item. The
 * group's item is taken from the first mail accepted. The internal getters all read the first
 * mail, so the group must not be empty when they are called.
 */
using System;
using System.Collections.Generic;

public class DisplayMailItem
{
	/**
	 * list of mails in one group
	 */
    public List<MailItem> mailInGroups;
    
    /**
     * group type
     */
    private int groupType;
    
    /**
     * item of mail gifts 
     */
    private CommonItem groupItem;

    public DisplayMailItem(int type)
    {
        groupType = type;
        mailInGroups = new List<MailItem>();
    }

    public bool isListFull()
    {
        // Full means exactly five; addMail refuses a mail once that count is reached.
        return mailInGroups.Count == 5;
    }

    public bool isSystemGifts()
    {
        // A type 2 group whose first mail carries this fixed sender ID counts as a system gift
        // group. Because it then already holds one mail, canAddToThisGroup accepts no further mail
        // into it.
        return groupType == 2 && mailInGroups.Count > 0 && mailInGroups[0].getSenderID() == "KimChi";
    }

    public int getGroupType()
    {
        return groupType;
    }

    public CommonItem getGroupItem()
    {
    	return groupItem;
    }
    
    /// <summary>
    /// An index at or above the count returns null. A negative index reaches the list indexer,
    /// which throws.
    /// </summary>
    public MailItem getMailAt(int index)
    {
    	if(index < mailInGroups.Count)
    	{
    		return mailInGroups[index];
    	}
    	
    	return null;
    }

    private bool canAddToThisGroup(MailItem mail)
    {
        if (isListFull())
        {
            return false;
        }

        if(isSystemGifts())
        {
        	if(count() == 0)
            {		
                return true;
            }
            else
            {
                return false;
            }
        }
        
        if (mail.getMailType() != getGroupType())
        {
			return false;
        }

		// Grouping compares only the mail's first gift.
		CommonItem foundItem = mail.getGiftAt(0);

        // The first mail that passes the type check sets the group's item, and every later mail
        // must match it.
        if (groupItem == null)
        {
            groupItem = foundItem;
            return true;
        }

        // For example, a gift with category 2, type 5 and amount 10 joins a group whose item is
        // 2/5/10, but not one whose amount is 5.
        if (groupItem.cat == foundItem.cat && groupItem.type == foundItem.type && groupItem.amount == foundItem.amount)
        {
            return true;
        }

        return false;
    }

    public bool addMail(MailItem mail)
    {
        if (canAddToThisGroup(mail))
        {
            mailInGroups.Add(mail);

            return true;
        }

        return false;
    }

    /// <summary>
    /// This getter and the ones below it read index 0, so they throw on an empty group.
    /// </summary>
    internal string getSystemDesc()
    {
        return mailInGroups[0].getDesc();
    }

    internal int count()
    {
        return mailInGroups.Count;
    }

    internal int getStatus()
    {
        return mailInGroups[0].getStatus();
    }

    internal int getType()
    {
        return mailInGroups[0].getType();
    }

    internal string getName()
    {
        return mailInGroups[0].getSenderName();
    }

    internal string getFirstSenderGameID()
    {
        return mailInGroups[0].getSenderID();
    }

    internal string getFirstSenderSNSID()
    {
        return mailInGroups[0].getSenderSnsID();
    }

    internal Farm.AccountType getFirstSenderSNSType()
    {
        return mailInGroups[0].getSenderSnsType();
    }
}
