/*
 * Draws one pot combo row and turns a MsgPotComboConst into one localized line of text made of a
 * name, a bonus and an effect. init handles six fixed combo ids with their own text keys. Any
 * other combo takes its name from the pot in its first requirement. Any part with nothing to show
 * stays an empty string. Pressing a row hands its combo id to
 * UserData.instance.ComboPot_UpdateSend. The tick is set only through UpdateStatus, which compares
 * the id with the garden's ActivePotCombo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Farm;
public class ComboHintEntry : MonoBehaviour,IPointerDownHandler
{
    /// <summary>
    /// Kept equal to whether the check image is shown, because setCheck updates both together.
    /// </summary>
    public bool isCheck;
    public Text detailCombo;
    public Image check; 

    /// <summary>
    /// Public so other code can read it, hidden from the Inspector, and filled by init.
    /// </summary>
    [HideInInspector]
    public MsgPotComboConst combo;   
    // Use this for initialization
    void Start()
    {
             
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void init(MsgPotComboConst info)
    {

        combo = info;

        string nameCombo = string.Empty;
        string bonus = string.Empty;
        string effect = string.Empty;
        // Fetched for every combo but read only in the final else branch, for combos without their
        // own text keys.
        List<MsgPotComboRequirement> listConditions = UserData.instance.Combo_GetComboRequireMent(this.combo.Id);
        // Each named combo branch follows the same pattern: a fixed name key, a bonus key only
        // when GetTextBonus returns text, and an effect key only when Effect is above 0.
        if (combo.Id == (int)PotCombo.COMBO_ZODIAC)
        {         
            nameCombo = ResourceManager.getText("combo_zodiac_pot_name", Languages.Package.INGAME, Languages.Lang.NONE);     
            string strBonus = GetTextBonus();     
            if (strBonus.Length > 0)
            {     
                bonus = ResourceManager.getTextWithPara("combo_zodiac_pot_bonus", strBonus, Languages.Package.INGAME);
            }          
            if (combo.Effect > 0)
            {
                effect = ResourceManager.getTextWithPara("combo_zodiac_pot_effect", GetEffectName(combo.Effect), Languages.Package.INGAME);
            }

        }
        else if (combo.Id == (int)PotCombo.COMBO_HOLY_TUXEDOCAT)
        {
            nameCombo = ResourceManager.getText("combo_holy_pot_name", Languages.Package.INGAME, Languages.Lang.NONE);
            string strBonus = GetTextBonus();
            if(strBonus.Length > 0)
            {           
                bonus = ResourceManager.getTextWithPara("combo_holy_pot_bonus", strBonus, Languages.Package.INGAME);
            }
          
            if (combo.Effect > 0)
            {
                effect = ResourceManager.getTextWithPara("combo_holy_pot_effect", GetEffectName(combo.Effect), Languages.Package.INGAME);
            }

        }
        else if (combo.Id == (int)PotCombo.COMBO_BUTTERFLY)
        {
            nameCombo = ResourceManager.getText("combo_butterfly_pot_name", Languages.Package.INGAME, Languages.Lang.NONE);
            string strBonus = GetTextBonus();
            if (strBonus.Length > 0)
            {          
                bonus = ResourceManager.getTextWithPara("combo_butterfly_pot_bonus", strBonus, Languages.Package.INGAME);
            }
          
            if (combo.Effect > 0)
            {
                effect = ResourceManager.getTextWithPara("combo_butterfly_pot_effect", GetEffectName(combo.Effect), Languages.Package.INGAME);
            }

        }
        else if (combo.Id == (int)PotCombo.COMBO_SUMMER)
        {
            nameCombo = ResourceManager.getText("combo_summer_pot_name", Languages.Package.INGAME, Languages.Lang.NONE);
            string strBonus = GetTextBonus();
            if (strBonus.Length > 0)
            {
                bonus = ResourceManager.getTextWithPara("combo_summer_pot_bonus", strBonus, Languages.Package.INGAME);
            }
          
            if (combo.Effect > 0)
            {
                effect = ResourceManager.getTextWithPara("combo_summer_pot_effect", GetEffectName(combo.Effect), Languages.Package.INGAME);
            }

        }
        else if (combo.Id == (int)PotCombo.COMBO_EGG_TRIANGLE)
        {
            nameCombo = ResourceManager.getText("combo_eggs_pot_name", Languages.Package.INGAME, Languages.Lang.NONE);
            string strBonus = GetTextBonus();
            if (strBonus.Length > 0)
            {          
                bonus = ResourceManager.getTextWithPara("combo_eggs_pot_bonus", strBonus, Languages.Package.INGAME);
            }
          
            if (combo.Effect > 0)
            {
                effect = ResourceManager.getTextWithPara("combo_eggs_pot_effect", GetEffectName(combo.Effect), Languages.Package.INGAME);
            }

        }
        else if (combo.Id == (int)PotCombo.COMBO_AUTUMN)
        {       
            nameCombo = ResourceManager.getText("combo_autumn_pot_name", Languages.Package.INGAME, Languages.Lang.NONE);
            string strBonus = GetTextBonus();
            if (strBonus.Length > 0)
            {             
                bonus = ResourceManager.getTextWithPara("combo_autumn_pot_bonus", strBonus, Languages.Package.INGAME);
            }
            if (combo.Effect > 0)
            {
                effect = ResourceManager.getTextWithPara("combo_autumn_pot_effect", GetEffectName(combo.Effect), Languages.Package.INGAME);
            }

        }
        else
        {
            // The -1 values mark "not found". If the first requirement has no positive pot id and
            // amount, name, bonus and effect all stay empty.
            int potId = -1;
            int amount = -1;
            int plantId = -1;
            if (listConditions.Count > 0)
            {
                // Only the first requirement is read, and only the first entry of each map. The
                // pot map gives the pot id as Key and the amount as Value, and the effect map's
                // Value is used as plantId.
                List<MsgIntMapEntry> potCondition = listConditions[0].PotRequire;
                if (potCondition != null && potCondition.Count > 0)
                {
                    potId = potCondition[0].Key;
                    amount = potCondition[0].Value;
                }
                List<MsgIntMapEntry> effectCondition = listConditions[0].EffectRequire;
                if (effectCondition != null && effectCondition.Count > 0)
                {
                    plantId = effectCondition[0].Value;
                }
            }
            if (potId > 0 && amount > 0)
            {
                nameCombo = ResourceManager.getTextWithPara("combo_pot_entry_name", ResourceManager.getName((int)Kind.POT, potId, Languages.Lang.NONE), Languages.Package.INGAME);
                string strBonus = GetTextBonus();
                if (strBonus.Length > 0)
                {
                    // The plural key puts the amount first. For example, amount 3 with bonus text
                    // B gives the parameters "3" and B, while amount 1 uses the singular key with
                    // B alone.
                    if (amount > 1)
                    {                    
                        bonus = ResourceManager.getTextWithParas("combo_pot_entrys_bonus", Languages.Package.INGAME, new string[] { "" + amount, strBonus });
                    }
                    else
                    {
                        bonus = ResourceManager.getTextWithPara("combo_pot_entry_bonus", strBonus, Languages.Package.INGAME);
                    }
                }
                if (combo.Effect > 0)
                {                   
                    // If EffectRequire was null or empty, plantId is still -1 and is passed as the
                    // string "-1".
                    effect = ResourceManager.getTextWithParas("combo_pot_entry_effect", Languages.Package.INGAME, new string[] { "" + plantId, GetEffectName(combo.Effect) });
                }
            }
        }
        // Always written, even when all three parts are empty, so a row never keeps text from an
        // earlier init.
        detailCombo.text = ResourceManager.getTextWithParas("combo_pot_entry", Languages.Package.INGAME, new string[] { nameCombo, bonus, effect });
    }
    public string GetTextBonus()
    {
        string str = string.Empty;
        // Basis points are divided by 100 to give a percent, so 250 becomes 2.5. Exp only, gold
        // only and both each use their own key, and when neither is positive the result is empty,
        // which callers use to skip the bonus text.
        if (combo.BonusExpBasispoint > 0 || combo.BonusGoldBasispoint > 0)
        {
            float bonusExp = (float)combo.BonusExpBasispoint / 100f;
            float bonusGold = (float)combo.BonusGoldBasispoint / 100f;
            if (combo.BonusExpBasispoint > 0 && combo.BonusGoldBasispoint <= 0)
            {
                str = ResourceManager.getTextWithPara("combo_bonus_exp", "" + bonusExp, Languages.Package.INGAME);
            }
            else if (combo.BonusExpBasispoint <= 0 && combo.BonusGoldBasispoint > 0)
            {
                str = ResourceManager.getTextWithPara("combo_bonus_gold", "" + bonusGold, Languages.Package.INGAME);
            }
            else
            {
                str = ResourceManager.getTextWithParas("combo_bonus_expgold", Languages.Package.INGAME, new string[] { "" + bonusExp, "" + bonusGold });
            }
        }
        return str;
    }

    public string GetEffectName(int Effectid)
    {
        // The id is appended to a fixed prefix with no padding, so Effectid 3 gives
        // "combo_effect_03" and 12 gives "combo_effect_012".
        return ResourceManager.getText("combo_effect_0" + Effectid, Languages.Package.INGAME, Languages.Lang.NONE);
    }
    public void setCheck(bool b)
    {
        this.isCheck = b;
        check.gameObject.SetActive(b);
    }
    /// <summary>
    /// Plays the click sound and sends the request; the tick is not changed here and follows only
    /// from a later UpdateStatus call.
    /// </summary>
    public void OnPointerDown(PointerEventData dataName)
    {        
        Global.sound.play(enumSound.SFX_click_open, false);        
        UserData.instance.ComboPot_UpdateSend(this.combo.Id);
    }
    public void UpdateStatus()
    {
        // Clearing first means the row ends unticked whenever userGarden or its PotCombo is null,
        // or the ids differ.
        setCheck(false);
        if (UserData.instance.userGarden != null)
        {
            if (UserData.instance.userGarden.PotCombo != null)
            {             
                if (this.combo.Id == UserData.instance.userGarden.PotCombo.ActivePotCombo)
                {
                    setCheck(true);
                }
            }
        }
    }
}
