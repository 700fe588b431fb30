/*
 * Shows one bird egg in a nest and runs its opening. init stores the egg, builds the nest key from
 * bird id and spawning time, and shows the egg sprite; OpenEgg sends that key through UserData.
 * CallBackOpenEgg takes the gift list, hides the egg, plays the break animation and updates item
 * amounts at once. When the animation ends, the gifts are scattered from the egg's position and a
 * feed post is shown for each animal-category gift. init must run first, since the later steps
 * read info and Nest_Key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Farm;

public class BirdNestEggItem : MonoBehaviour
{
	public Image imgEgg;
	public Button btnReceive;
	public SkeletonAnimation animBreak;

	private MsgBirdEgg info = null;

	private List<MsgItem> eggGifts;

	public String Nest_Key = String.Empty;

	void Start()
	{
	}

	void Update()
	{
	}

	public void init(MsgBirdEgg anEgg)
	{
		info = anEgg;
		// The key is bird id and spawning time joined by an underscore, so bird 3 spawned at 1500
		// gives "3_1500".
		Nest_Key = String.Empty + info.BirdId + "_" + info.SpawningTime;
		imgEgg.gameObject.SetActive(true);
		animBreak.gameObject.SetActive(false);
		ResourceManager.getSprite("egg_" + info.BirdId, ref imgEgg, false, 1F);
	}

	public void OpenEgg()
	{
		UserData.instance.Bird_SendExchangeEgg(Nest_Key);
	}

	public void CallBackOpenEgg(List<MsgItem> gifts)
	{
		btnReceive.gameObject.SetActive(false);
		imgEgg.gameObject.SetActive(false);
		animBreak.gameObject.SetActive(true);
		ResourceManager.getAnim("break_egg" + info.BirdId, animBreak);
		// Reset comes before SetAnimation so the break plays from its start, and the callback
		// fires only when it finishes.
		animBreak.Reset();
		animBreak.state.SetAnimation(0, "act_break", false, () => AnimBreakEggEnd());
		eggGifts = gifts;
		// Gifts are kept for the end callback, while amounts are updated now, before the animation
		// ends.
		UserData.instance.updateItemAmount(eggGifts);
	}

	private void AnimBreakEggEnd()
	{
		// The hidden egg image still has a valid transform, so its position is used as the scatter
		// origin.
		Vector3 point = new Vector3(imgEgg.transform.position.x, imgEgg.transform.position.y, imgEgg.transform.position.z);
		animBreak.gameObject.SetActive(false);
		Global.SpamItem.SpamResource(eggGifts, point);
		UserData.instance.refreshHUD();

		//feed animal pot egg
		foreach (MsgItem temItem in eggGifts) {
			if (temItem.Category == (int)Enums.IngameItemCategory.ANIMAL) {
				string feedPotEggString = ResourceManager.getText("feed_got_pot_egg", Languages.Package.INGAME, Languages.Lang.NONE);;
				string eggName = String.Empty;
				string eggType = String.Empty;
				ActionType actionType;
				// Type 400 maps to "feed_egg400" and 401 to "feed_egg401"; any other animal type
				// falls through to "feed_egg402".
				if (temItem.Type == (int)Enums.IngameItemType.POT_EGG_400) {
					eggName = ResourceManager.getName((int)Enums.IngameItemCategory.ANIMAL, temItem.Type, Languages.Lang.NONE);
					actionType = ActionType.ZALO_FEED_POT_EGG_GREEN;
					eggType = "feed_egg400";
				} else if (temItem.Type == (int)Enums.IngameItemType.POT_EGG_401) {
					eggName = ResourceManager.getName((int)Enums.IngameItemCategory.ANIMAL, temItem.Type, Languages.Lang.NONE);
					actionType = ActionType.ZALO_FEED_POT_EGG_RED;
					eggType = "feed_egg401";
				} else {
					eggName = ResourceManager.getName((int)Enums.IngameItemCategory.ANIMAL, temItem.Type, Languages.Lang.NONE);
					actionType = ActionType.ZALO_FEED_POT_EGG_FIVECOLORS;
					eggType = "feed_egg402";
				}

				feedPotEggString = feedPotEggString.Replace("<name>", eggName);
				InteractiveDialogHandler.ShowFeed(feedPotEggString, actionType, eggType, 0, null, null);
			}
		}
	}

}
