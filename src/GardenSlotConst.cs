/*
 * Holds one garden slot's constants read from a JSON node: id, gold and diamond unlock prices, and
 * the pot type from m_potId.
 */
using UnityEngine;
using SimpleJSON;

public class GardenSlotConst {

	public int id;
	public int unlockPriceGold;
	public int unlockPriceDiamond;
	public int potType;

	public GardenSlotConst(JSONNode info){
		id			= info["m_id"].AsInt;
		unlockPriceGold = info["m_unlockPriceGold"].AsInt;
		unlockPriceDiamond = info["m_unlockPriceDiamond"].AsInt;
		potType	= info["m_potId"].AsInt;
	}

}
