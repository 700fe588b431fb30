/*
 * Decides when to offer a bonus background in category 10 and when to announce its end. The offer
 * flag is set when the user has no bonus background yet, is at least MIN_LEVEL and holds at most
 * one category-10 item. Update then waits until no popup is open and the user is not in a friend's
 * garden, shows the moving NPC, and opens the offer dialog once the NPC's tween has run. Once user
 * data holds an end time for category 10, ShowExpireDialog is scheduled for the remaining seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BonusBGHandler : MonoBehaviour
{
    #region Member variables

    public int MIN_LEVEL = 5;
    public int MAX_LEVEL = 10;
    private static BonusBGHandler m_Instance;

    private bool m_UpdateFlag;
    private Dictionary<int, long> m_ListBackground;

    private bool m_IsShowDialog;
    private bool m_IsFoundTimeEnd;

    public GameObject popUpContainer;
    public GameObject popUpExpire;
    #endregion

    #region Unity interface methods
    void Awake()
    {
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_ListBackground = new Dictionary<int, long>();
        if (m_ListBackground.Count <= 0)
        {
            m_ListBackground = UserData.instance.getCategogy(10, true);
        }
        CheckUpdateFlag();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_UpdateFlag && CheckConditionToShow())
        {
            NPCMovingScript.GetInstance().Show();
            // Opening the dialog waits for the NPC tween's duration; clearing the flag makes this
            // run once for each time CheckUpdateFlag sets it.
            Invoke("ShowDialog", NPCMovingScript.GetInstance().m_TweenPos.duration);
            m_UpdateFlag = false;
        }

        // Ensures that only one ShowExpireDialog is scheduled from Update.
        if(!m_IsFoundTimeEnd)
        {
            if(UserData.instance.GetListBackgroundEndTimeInfo().ContainsKey(10))
            {
                long expireTime = 0;
                UserData.instance.GetListBackgroundEndTimeInfo().TryGetValue(10, out expireTime);
                Invoke("ShowExpireDialog", (float)UserData.getRemainTime((int)expireTime));
                m_IsFoundTimeEnd = true;
            }
        }
    }
    #endregion

    #region Member methods
    /// <summary>
    /// If reading the popup state throws, showing is treated as allowed.
    /// </summary>
    private bool CheckConditionToShow()
    {
        try
        {
            if(Global.popupList.GetLastpopup() > 0 || UserData.s_isInFriendGarden)
            {
                return false;
            }

            return true;
        }
        catch(Exception)
        {
            return true;
        }
    }

    public void CheckUpdateFlag()
    {
        if (UserData.instance != null && !UserData.instance.currentUserIndexer.HasBonusBg)
        {
            if(IsMatchConditionReceive())
            {
                m_UpdateFlag = true;
            }
        }
    }

    private void ShowDialog()
    {
        // m_IsShowDialog is set only here, so the offer dialog opens at most once for each
        // instance of this component.
        if(!m_IsShowDialog)
        {
            popUpContainer.GetComponent<PopUpBonusBG>().Show();
            m_IsShowDialog = true;
        }
    }

    private bool IsMatchConditionReceive()
    {
        // For example, level 5 with one category-10 item qualifies; level 4, or two such items,
        // does not.
        if(UserData.instance.level >= MIN_LEVEL && UserData.instance.getCategogy(10, true).Count <= 1)
        {
            return true;
        }
        return false;
    }

    public void ShowExpireDialog()
    {
        if(CheckConditionToShow())
        {
            if(popUpExpire.GetComponent<PopUpExpiredBonusBG>() != null)
            {
                popUpExpire.GetComponent<PopUpExpiredBonusBG>().Show();
            }
        }
        else
        {
            // While showing is blocked, the check is retried every second until the expiry dialog
            // can open.
            Invoke("ShowExpireDialog", 1);
        }
    }

    public void SendRequestChangeToTempBackground()
    {
        UserData.instance.SendRequestBonusBackground();
        NPCMovingScript.GetInstance().Hide();
        popUpContainer.GetComponent<PopUpBonusBG>().Hide();
    }
    #endregion

    #region Public methods

    public static BonusBGHandler GetInstance()
    {
        return m_Instance;
    }
    #endregion
}
