/*
 * Holds one quest's reward. SetRewardImage stores the item and loads its sprite, SetNumberReward
 * shows the count, and GetGloveItem sends a flying glove toward the given progress handler.
 * GetGloveItem reads the stored item, so SetRewardImage must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MysteryQuestReward : MonoBehaviour 
{
    #region Variables
    public Text txtNumber;
    public FlyingGloveHandler flyingGlove;
    public Image rewardImage;

    Farm.MsgItem itemInfo;
    int          NumberReward;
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

    public void SetNumberReward(int value)
    {
        NumberReward = value;
        txtNumber.text = "x" + NumberReward.ToString();
    }

    public Vector2 GetRewardImagePosition()
    {
        return gameObject.transform.position;
    }

    public void GetGloveItem(MysteryQuestProgressHandler progress)
    {
        flyingGlove.SetImage(itemInfo);
        // The flown amount comes from the stored item, not from NumberReward.
        flyingGlove.Fly(progress, (int)itemInfo.Amount);
    }

    public void SetRewardImage(Farm.MsgItem item)
    {
        this.itemInfo = item;
        ResourceManager.getSprite(item, ref rewardImage);
    }

    #endregion
}
