/*
 * Holds one pot type's constants read from a JSON node: prices, grow-time and experience bonuses,
 * upgrade rules and the items an upgrade requires.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;

public class PotConst {

	public int 		type;
	public string 	description;
	public bool 	enable;
	
	public int 		priceGold;
	public int 		priceDiamond;
	public int 		sellSprice;

	public int 		decreaseTime;
	public int 		gainExpPercent;

	public bool 	upgradeable;
	public int 		upgradeRequiredLevel;
	public int 		upgradeTime;

	public int 		upgradePriceGold;
	public int 		upgradePriceDiamond;
	public int		bonusHarvest;

	public List<CommonItem> upgradeRequiredItem;

	public PotConst(JSONNode info){
		type 					= info["m_id"].AsInt;
		description 			= info["m_description"].Value;
		enable 					= info["m_enable"].AsBool;
		
		priceGold 				= info["m_buyPriceGold"].AsInt;
		priceDiamond 			= info["m_buyPriceDiamond"].AsInt;
		sellSprice 				= info["m_sellPriceGold"].AsInt;

		// decreaseTime holds the m_bonusDecreaseGrowTimePercent value, so it is a percentage
		// despite the name.
		decreaseTime 			= info["m_bonusDecreaseGrowTimePercent"].AsInt;
		gainExpPercent 			= info["m_bonusGainExpPercent"].AsInt;

		upgradeable 			= info["m_upgradeable"].AsBool;
		upgradeRequiredLevel 	= info["m_upgradeRequireLevel"].AsInt;
		upgradeTime				= info["m_upgradeSec"].AsInt;

		upgradePriceGold 		= info["m_upgradePriceGold"].AsInt;
		upgradePriceDiamond 	= info["m_upgradePriceDiamond"].AsInt;
		bonusHarvest 			= info["m_bonusHarvest"].AsInt;

		// Each entry of the m_upgradeRequireItems array becomes a CommonItem from its id, type and
		// amount; an empty array leaves the list empty.
		JSONNode items 				= info["m_upgradeRequireItems"];
		upgradeRequiredItem			= new List<CommonItem>();
		for(int i = 0; i < items.Count;i++){ 
			int id 			= items[i]["id"].AsInt;
			// This local type is separate from the type field, which keeps the pot id.
			int type 		= items[i]["type"].AsInt;
			int amount		= items[i]["amount"].AsInt;
			
			upgradeRequiredItem.Add(new CommonItem(id, type, amount));
		}
	}


}
