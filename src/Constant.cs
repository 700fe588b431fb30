/*
 * Holds shared game constants: item category ids, pot state ids, the pot grid size and spacing,
 * GUI depth values and cost type ids. It also has an enum of flower animation states with a lookup
 * to their animation names, a class whose init does nothing, and two item classes that derive a
 * growth stage time from a total time.
 */
using System;
using UnityEngine;

public class Constants
{
    public Constants()
    {
    }
    
    public const int ITEMCAT_GOLD = 0;
    public const int ITEMCAT_DIAMOND = 1;
    public const int ITEMCAT_SEED = 2;
    public const int ITEMCAT_SUPPORT = 3;
    public const int ITEMCAT_POT = 4;
    public const int ITEMCAT_PLANT = 5;
    public const int ITEMCAT_PLANT_TOTAL = 15;
    
    public const int POT_EMPTY = 0;
    public const int POT_GROWING = 1;
    public const int POT_ADULT = 2;
    public const int POT_FINISH = 3;

    public const int POT_COL = 5;
    public const int POT_ROW = 3;
    /// <summary>
    /// Equals POT_COL times POT_ROW, 5 x 3 = 15.
    /// </summary>
    public const int TOTAL_POT = 15;

    public const float POT_GAP_X = 280f;
    public const float POT_GAP_Y = -305f;

    public const int DEPTH_GUI = 1000;
    public const int NGUIRenderQueue = 3000;

    public const int COSTTYPE_GOLD = 0;
    public const int COSTTYPE_DIAMOND = 1;
    public const int COSTTYPE_WATER = 2;   

    public enum StateAnimFlower
    {
        PLANT = 0,
        IDLE_SMALL = 1,
        THIRSTY = 2,
        FEED = 3,
        IDLE1 = 4,
        IDLE2 = 5,
        JUMP = 6,
        PREJUMBACK = 7,
        JUMPBACK = 8,
        JUMPBACKPLANDING = 9,
        WALK1 = 10,
        WALK2 = 11,
        REMOVE = 12

    }
    
   /// <summary>
   /// Has 13 entries, one per StateAnimFlower value, and is indexed by the value itself.
   /// </summary>
   static string[] FlowerAnimName = {
                                "10",//PLANT
                                "20",//IDLE_SMALL   
                                "30",//THIRSTY
                                "40",//FEED
                                "50",//IDLE1 
                                "51",//IDLE2 
                                "60",//JUMP
                                "61",//PREJUMBACK 
                                "62",//JUMPBACK 
                                "63",//JUMPBACKPLANDING 
                                "70",//WALK1 
                                "71",//WALK2
                                "80"//REMOVE                                
                                };
    /// <summary>
    /// Takes the state as an int. A value outside 0 to 12 throws IndexOutOfRangeException.
    /// </summary>
    public static  String getAnimFlower(int state) {
        
       return FlowerAnimName[state];
       
    }
}
public class ConstantsItem
{
    public ConstantsItem()
	{
        init();
	}
    public void init()
    {
    }
}        
public class FlowerConst : CommonItem
{
    public float time;
    public float timeToAdult;
    public FlowerConst(int cat_ = 0, int type_ = 0, int amount_ = 0, float time_ = 0, int price_ = 0)
        : base()
    {
        init(cat_, type_, amount_, price_, 0);
        time = time_;
        // Set to one third of the total time, so a time of 90 gives 30.
        timeToAdult = time / 3;
    }
}

public class StockConst : FlowerConst
{
    public float time;
    public float timeToAdult;
    public int lastPrice;
    /// <summary>
    /// base() first runs FlowerConst's constructor with all defaults, which calls init with zeros.
    /// The init call below then sets the real values.
    /// </summary>
    public StockConst(int cat_ = 0, int type_ = 0, int amount_ = 0, float time_ = 0, int price_ = 0, int lastPrice_ = 0)
        : base()
    {
        init(cat_, type_, amount_, price_, 0);
        time = time_;
        timeToAdult = time / 3;
        lastPrice = lastPrice_;
    }
}
