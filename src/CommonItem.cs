/*
 * Holds an item as a category, type and amount, plus an optional price and price type, all in
 * public fields. Both constructors pass their values through init, and clone builds a new instance
 * from the current field values.
 */
using UnityEngine;
 
 public class CommonItem
 {
     public int cat;
     public int type;
     public long amount;
     
     public int price;
     public int priceType;
     /// <summary>
     /// These enum members take their values from the boost category and boost type constants.
     /// </summary>
     public enum CATEGORY { FOOT_BATH_ITEM = Defines.Category.CATEGORY_BOOST }
     public enum FOOT_BATH_ITEM_TYPE { FERT = Defines.Boost.BOOST_FERTILIZER, SPRAY = Defines.Boost.BOOST_SPRAY }
     
     public CommonItem(int cat_ = 0, int type_ = 0, long amount_ = 0, int price_ = 0, int pricetype_ = 0)
     {
        init(cat_, type_, amount_, price_, pricetype_);
     }
     
     public CommonItem(Farm.MsgItem info, int price_ = 0, int pricetype_ = 0)
     {
     	init(info.Category, info.Type, (int)info.Amount, price_, pricetype_);
     }
     
     public void init(int cat_, int type_, long amount_, int price_ = 0, int priceType_ = 0)
     {
     	cat = cat_;
        type = type_;
        amount = amount_;
        
        price = price_;
        priceType = priceType_;
     }
     
     public CommonItem clone()
     {
     	// Every field is a value type, so the copy shares no state with the original.
     	return new CommonItem(cat, type, amount, price, priceType);
     }
 }
