/*
 * Plays the chest-opening sequence and hands out the chest's items one at a time. InitValue picks
 * the chest skeleton by type and stores the item list, remaining count, done callback and its
 * parameter. ShowChestAnim activates the zone and starts the first open, which releases an item
 * after one second. Each later click releases one more item and plays the next clip, or the end
 * clip after the last item. A click after the count reaches zero hides everything and calls the
 * done callback.
 */
using UnityEngine;
using System.Collections.Generic;


public class OpenChestAnimZoneHandler : MonoBehaviour 
{
    #region Variables
    enum ChestAnimState
    {
        START_OPEN = 0,
        OPEN_NEXT,
        IDLE,
        END
    }

    public SkeletonAnimation ChestAnim;
    public TextMesh TxtNumberItem;
    public ItemChestFlyOut ItemChest;

    ChestAnimState      m_CurrentAnimState;
    int                 m_NumberItemRemain;
    List<Farm.MsgItem>  m_ListItems;
    SMysteryChestManager.OpenChestCB   CallbackDone;
    Farm.MsgUserMysteryChest Param;
    #endregion

    #region Func
    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    #region Init
    public void InitValue(int type, List<Farm.MsgItem> list, SMysteryChestManager.OpenChestCB callback, Farm.MsgUserMysteryChest param)
    {
        SetChestAnim(type);
        m_ListItems = list;
        // The list is kept by reference, so RemoveAt in ShowAnimFlyOut also shrinks the caller's
        // list. The count and the list fall together, one per item.
        SetNumberItemRemain(m_ListItems.Count);
        CallbackDone = callback;
        Param = param;
    }
    #endregion


    #region Public
    /// <summary>
    /// show chest anim, play start
    /// </summary>
    public void ShowChestAnim()
    {
        gameObject.SetActive(true);
        HideTextNumber();
        OpenFirst();
    }

    public void HideChestAnim()
    {
        gameObject.SetActive(false);
    }

    void GetOneItem()
    {
        // Cancels the pending one-second Invoke, so a click before it fires releases the first
        // item only once.
        CancelInvoke("GetOneItem");
        Global.sound.play(enumSound.SFX_OpenChestItem);
        // The decrement updates the field and passes the new value, e.g. 3 becomes 2 and the text
        // shows "2".
        SetNumberItemRemain(m_NumberItemRemain -= 1);
        ShowTextNumber();
        ShowAnimFlyOut();
    }

    void ShowAnimFlyOut()
    {
        // Guards against calls after the list is empty, so nothing flies then.
        if (m_ListItems.Count > 0)
        {
            Farm.MsgItem item = m_ListItems[0];
            ItemChest.Fly(item);
            m_ListItems.RemoveAt(0);
        }
    }

    /// <summary>
    /// Unity calls this only for clicks on this object's collider.
    /// </summary>
    void OnMouseDown()
    {
        OpenNext();
    }
    #endregion
   
    #region Private
    /// <summary>
    /// open first time
    /// </summary>
    void OpenFirst()
    {
        // With zero items nothing plays; a click then goes straight to HideAndResetAll.
        if(m_NumberItemRemain <= 0)
        {
            return;
        }
        ChangeToStateOpenFirst();
    }

    /// <summary>
    /// open next
    /// </summary>
    void OpenNext()
    {
        // Without a loaded skeleton, clicks do nothing and the done callback never fires.
        if (ChestAnim.skeleton != null)
        {
            if (m_NumberItemRemain <= 0)
            {
                HideAndResetAll();
                return;
            }

            {
                GetOneItem();
                ShowTextNumber();

                // E.g. with 3 items: the timed first release leaves 2, a click leaves 1 and plays
                // the next clip, a click leaves 0 and plays the end clip, and a final click hides
                // and calls back.
                if (m_NumberItemRemain > 0)
                    ChangeToStateOpenNext();
                else
                    OpenEnd();
            }
        }
    }

    /// <summary>
    /// set chest anim
    /// </summary>
    /// <param name="type"></param>
    void SetChestAnim(int type)
    {
        // Gold and DIAMON get their own skeletons; any other type falls back to the default.
        if(type == (int)CHESTTYPE.GOLD)
        {
            ResourceManager.getAnim("chest_gift_2", ChestAnim);
        }
        else if(type == (int)CHESTTYPE.DIAMON)
        {
            ResourceManager.getAnim("chest_gift_3", ChestAnim);
        }
        else
        {
            ResourceManager.getAnim("chest_gift_1", ChestAnim);
        }
    }

    void ShowTextNumber()
    {
        // Toggles the text's parent, so the whole counter group shows or hides together.
        TxtNumberItem.GetComponent<RectTransform>().parent.gameObject.SetActive(true);
    }

    void HideTextNumber()
    {
        TxtNumberItem.GetComponent<RectTransform>().parent.gameObject.SetActive(false);
    }

    #region State Logic
    void SetNumberItemRemain(int number)
    {
        m_NumberItemRemain = number;
        this.TxtNumberItem.text = number.ToString();
    }

    void OpenEnd()
    {
        ChangeState(ChestAnimState.END);

        if (ChestAnim.skeleton != null)
        {
            ChestAnim.skeleton.SetToSetupPose();
            // On completion, the end clip switches to the looping end idle; the open and next
            // clips return to "act_openidle" instead.
            ChestAnim.state.SetAnimation(0, "act_open_end", false, ChangeToStateOpenEnd );
        }
    }

    void ChangeToStateOpenFirst()
    {
        Global.sound.play(enumSound.SFX_Chest_open);
        ChangeState(ChestAnimState.START_OPEN);

        if (ChestAnim.skeleton != null)
        {
            ChestAnim.skeleton.SetToSetupPose();
            ChestAnim.state.SetAnimation(0, "act_open", false, ChangeToStateOpenIdle);
            // The item release is timed on its own, one second after the clip starts, rather than
            // from clip completion.
            Invoke("GetOneItem", 1f);
        }
    }

    void ChangeToStateOpenNext()
    {
        ChangeState(ChestAnimState.OPEN_NEXT);

        if (ChestAnim.skeleton != null)
        {
            ChestAnim.skeleton.SetToSetupPose();
            ChestAnim.state.SetAnimation(0, "act_open_next", false, ChangeToStateOpenIdle);
        }
    }

    void ChangeToStateOpenIdle()
    {
        ChangeState(ChestAnimState.IDLE);

        if (ChestAnim.skeleton != null)
        {
            ChestAnim.skeleton.SetToSetupPose();
            ChestAnim.state.SetAnimation(0, "act_openidle", true, null);
        }
    }

    void ChangeToStateOpenEnd()
    {
        ChangeState(ChestAnimState.END);

        if (ChestAnim.skeleton != null)
        {
            ChestAnim.skeleton.SetToSetupPose();
            ChestAnim.state.SetAnimation(0, "act_openidle_end", true, null);
        }
    }

    #endregion


    /// <summary>
    /// hide and reset all
    /// </summary>
    void HideAndResetAll()
    {
        HideChestAnim();
        HideTextNumber();
        ItemChest.Hide();
        if (CallbackDone != null)
        {
            // Param is the message stored by InitValue, handed back unchanged.
            CallbackDone(Param);
        }
    }

    void ChangeState(ChestAnimState state)
    {
        if(m_CurrentAnimState != state)
        {
            m_CurrentAnimState = state;
        }
    }

    /// <summary>
    /// reset all
    /// </summary>
    public void Reset()
    {
        // Only the pose and the fly-out item are reset; the count, list and callback keep their
        // values until the next InitValue.
        if (ChestAnim.skeleton != null)
        {
            ChestAnim.skeleton.SetToSetupPose();
        }

        ItemChest.Reset();
    }
    #endregion
    #endregion
}
