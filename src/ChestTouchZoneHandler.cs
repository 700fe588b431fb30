/*
 * Drives the chest shown for mystery chests. Clicking it opens the chest info popup.
 * ChangeToChestID runs a chain through callbacks: the trade effect ends in OnDoneEffectTrade,
 * which hides the effect, loads the chest skeleton for the stored type and runs the chest's
 * ScaleEffect, whose callback then loops the get-gift animation. Init loads a chest for a type
 * without any effect, and ResetChestAnim returns to the looping idle animation.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;

public class ChestTouchZoneHandler : MonoBehaviour {
    public SkeletonAnimation chestAnim;
    public SkeletonAnimation effectTrade;
    int type = 0;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnMouseDown()
    {
        SMysteryChestManager.Instance.ShowInfoChestPopup();
    }

    public void Init(int type)
    {
        SetType(type);
        UpdateCurrentChestTypeImage();
    }
    public void SetType(int type)
    {
        this.type = type;
    }

    public void ChangeToChestID(int currentChestId)
    {
        // The type is stored before the effect starts because OnDoneEffectTrade reads it later to
        // pick the chest skeleton.
        SetType(currentChestId);

        PlayEffectTrade();
    }

    public void UpdateCurrentChestTypeImage()
    {
        ResourceManager.getAnim(GetAnimNameByType(type), chestAnim);
    }

    public void PlayEffectChestScale(Callback cb = null)
    {
        chestAnim.gameObject.GetComponent<ScaleEffect>().Play(cb);
    }

    public void PlayEffectTrade()
    {
        effectTrade.gameObject.SetActive(true);
        effectTrade.skeleton.SetToSetupPose();
        effectTrade.state.SetAnimation(0, "act", false, OnDoneEffectTrade);
    }

    public void OnDoneEffectTrade()
    {
        effectTrade.gameObject.SetActive(false);
        UpdateCurrentChestTypeImage();
        PlayEffectChestScale(PlayChestAnimGetGift);
    }

    public void PlayChestAnim(string animName)
    {
        chestAnim.skeleton.SetToSetupPose();
        chestAnim.state.SetAnimation(0, animName, true);
    }

    public void PlayChestAnimGetGift()
    {
        PlayChestAnim("act_getgift");
    }

    public void ResetChestAnim()
    {
        // Each part is reset only if its skeleton has been loaded.
        if(chestAnim.skeleton != null)
        {
            chestAnim.skeleton.SetToSetupPose();
            chestAnim.state.SetAnimation(0, "act_idle", true);
        }
        if(effectTrade.skeleton != null)
        {
            effectTrade.skeleton.SetToSetupPose();
            effectTrade.gameObject.SetActive(false);
        }
    }

    public string GetAnimNameByType(int type)
    {
        List<MsgMysteryChestConst> listChest = SMysteryChestManager.s_MysteryChestConstList.MysteryChestConst;
        int count = listChest.Count;
        // Compares against the Ids of the last and second-to-last entries of the chest constant
        // list, since the pre-decrements step count from Count-1 to Count-2. Every other id,
        // including earlier entries, gets chest_gift_1.
        if (type == listChest[--count].Id)
        {
            return "chest_gift_3";
        }
        else if (type == listChest[--count].Id)
        {
            return "chest_gift_2";
        }

        return "chest_gift_1";
    }

    public int GetChestType()
    {
        return type;
    }
}
