/*
 * Lists the sound effects as an enum whose implicit values count up from 0 in declaration order.
 */
using UnityEngine;

public enum enumSound
{
    SFX_harvest1, //  0
    SFX_harvest2, //  1
    SFX_WaterSlash, //2
    SFX_panelMove,  // 3
    SFX_popup_open, //   4
    SFX_popup_close,    // 5   
    SFX_click_open,     // 6
    SFX_click_open2,    // 7
    SFX_coin,           // 8
    SFX_levelup,        // 9
    SFX_spray,          // 10
    SFX_Fert,           // 11
    SFX_Achievement,    // 12
    SFX_Chest_open,    // 13
    SFX_Click_tip,     // 14
    SFX_Dog,           // 15
    SFX_Dog_Harrass,    // 16
    SFX_Flower_Plant,   // 17
    SFX_Flower_Remove,  // 18
    SFX_PickUp,         // 19
    SFX_Pot_upgrade,    // 20
    SFX_Put_bug,    // 21
    SFX_DogCallHelp,    // 22
    SFX_PlantGrownUP,   // 23
    SFX_Bird,   // 24
    SFX_Worm_Small,  // 25
    SFX_Packing,    // 26
    SFX_Order_Complete,    // 27
    SFX_Cat,            //28
    SFX_OpenChestItem,     // 29

    /// <summary>
    /// NONE is 30, the count of sounds before it; inserting a sound shifts NONE and every later
    /// value, and the numbered comments do not update themselves.
    /// </summary>
    NONE, // 30
}
