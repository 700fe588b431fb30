/*
 * Holds one plant type's constants, read from a JSON node's m_-prefixed keys or, with no node, set
 * to fixed test values.
 */
using UnityEngine;

using SimpleJSON;

public class PlantConst
{	
	//P_Type	
	public int type; 			//id

	//P_Name	
	public string name; 		//m_name

	//P_Enable
	public bool enable;			//m_enable

	//P_UnlockGold
	public int unlockGold; 		//m_unlockGold (unlock)

	//P_UnlockDiamond
	public int unlockDiamond;

	//P_BuyPriceGold
	public int buyGold; 		//m_buyPriceGold

	//P_BuyPriceDiamond			
	public int buyDiamond;		//m_buyPriceCredit (buy)

	//P_GrowTotalTime
	public int growTime; 		//m_secGrowTotal

	//P_GrowTimeToAdult
	public int timeToAdult; 	//m_secNeedWater (water)
	
	//P_HarvestAmount
	public int harvestAmount; 

	//P_HarvestGainExp
	public int harvestGainExp; 	


	public PlantConst(JSONNode json = null)
	{	
		if(json == null)
		{
			// Test plant: type 1, buys for 2 gold, grows 120 seconds in total with 60 to
			// adulthood, and gives no harvest or experience.
			type 			= 1;

			name 			= "TEST";
			enable 			= true;

			unlockGold 		= 0;

			buyGold 		= 2;
			buyDiamond 		= 0;

			growTime 		= 120; 
			timeToAdult		= 60; 	

			harvestAmount 	= 0; 
			harvestGainExp 	= 0; 					
		}
		else
		{
			type 			= json["m_id"].AsInt;

			name 			= json["m_name"].Value;
			enable 			= json["m_enable"].AsBool;

			unlockGold 		= json["m_unlockGold"].AsInt; 

			buyGold 		= json["m_buyPriceGold"].AsInt;
			buyDiamond 		= json["m_buyPriceCredit"].AsInt; 

			growTime 		= json["m_secGrowTotal"].AsInt; 
			// timeToAdult comes from the m_secNeedWater key, the one the water note above the
			// field names.
			timeToAdult		= json["m_secNeedWater"].AsInt; 	

			harvestAmount 	= json["m_harvestAmount"].AsInt; 
			harvestGainExp 	= json["m_harvestGainExp"].AsInt; 		
		}
	}
}
