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
	// which box of the garden it is (from 1), as the gift box screen gives it
	public int giftId;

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

	// a touch on one of my boxes: an unhired box offers the hire, a box holding a gift gives it to me
	public void OnClickBox()
	{
		if (currentBoxInfo == null)
		{
			FriendGiftboxesHandler.instance.ShowPopUpHire(new MsgGift { GiftId = giftId });
		}
		else if (giftObj.activeSelf)
		{
			UserData.instance.requestAcceptGiftbox(giftId);
		}
	}

	// the box's reject button: the gift in it is thrown away
	public void OnClickReject()
	{
		UserData.instance.requestRejectGiftbox(giftId);
	}

	// a friend's hired box takes one gift
	public bool CanDropGift()
	{
		return currentBoxInfo != null && (currentBoxInfo.MGift == null || currentBoxInfo.MGift.Amount <= 0);
	}
}
