using Farm;
using UnityEngine;
using UnityEngine.UI;

// a gift box in the garden: hired or not, and the gift in it with the avatar of who put it there
public class GiftboxHandler : MonoBehaviour
{
	public GameObject hiredObj;
	public GameObject giftObj;
	public Image imgGift;
	public Text txtAmount;
	public AvatarLoader senderAvatar;

	public MsgGift currentBoxInfo;

	public void LoadBoxInfo(MsgGift info)
	{
		currentBoxInfo = info;
		hiredObj.SetActive(info != null);
		LoadContentBox(info != null ? info.MGift : null);
	}

	public void LoadContentBox(MsgItem gift)
	{
		bool hasGift = gift != null && gift.Amount > 0;
		if (currentBoxInfo != null)
		{
			currentBoxInfo.MGift = gift;
		}
		giftObj.SetActive(hasGift);
		if (hasGift)
		{
			ResourceManager.getSprite(gift, ref imgGift);
			txtAmount.text = "x" + Utils.convertNumberToStringWithCommas(gift.Amount);
			if (currentBoxInfo != null && !string.IsNullOrEmpty(currentBoxInfo.SenderAvatar))
			{
				senderAvatar.load(currentBoxInfo.SenderAvatar, true);
			}
		}
	}

	// a friend's hired box takes one gift
	public bool CanDropGift()
	{
		return currentBoxInfo != null && (currentBoxInfo.MGift == null || currentBoxInfo.MGift.Amount <= 0);
	}
}
