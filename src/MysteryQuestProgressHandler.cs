/*
 * Drives the chest progress panel, where the bar counts progress toward opening the current chest.
 * CheckChestAnimAndUI keeps the chest animation, the open button and the upgrade section in step
 * with whether the bar is full. Init sets the bar and the chest, then syncs. AddProgressBarValue
 * adds progress, resyncs and asks the manager for the upgrade popup when the bar is full. Opening
 * disables the button and hands ShowBtnOpen to the manager so it can re-enable it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// hanle logic 
/// </summary>
public class MysteryQuestProgressHandler : MonoBehaviour 
{
    #region Variables
    public Button ButtonOpen;
    public ProgressBarHandler ProgressBar;
    public ChestTouchZoneHandler ChestZone;
    public RectTransform ImageGlove;
    public ScaleEffect GloveScaleEffect;
    public AnimBackgroundHandler GloveAnimBG;
    public MC_UpgradeSectionHandler UpgradeSection;

    #endregion

    #region Func
    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Init(int chestID, int max, int current)
    {
        // Disabled first; CheckChestAnimAndUI then enables it only if the bar starts full.
        ButtonOpen.interactable = false;
        SetProgressBarValue(max, current);
        ChestZone.Init(chestID);
        CheckChestAnimAndUI();
    }
        

    public void SetProgressBarValue(int max, int current)
    {
        ProgressBar.InitValue(max, ProgressBarHandler.TypeText.SLASH, current);
    }

    public void AddProgressBarValue(int value)
    {
        ProgressBar.AddCurrentValue(value);
        CheckChestAnimAndUI();
        if(ProgressBar.isFull())
        {
            // Runs after every add that leaves the bar full, not just the one that fills it.
            SMysteryChestManager.Instance.ShowUpgradeChestPopup();
        }
    }

    public bool CheckFullAfterAdd(int value)
    {
        // Predicts fullness without touching the bar, e.g. current 8, max 10, value 2 gives 8+2 ≥
        // 10, so true.
        if (value + ProgressBar.GetCrValue() >= ProgressBar.GetMaxValue())
        {
            return true;
        }
        return false;
    }

    public void AddOneValue()
    {
        AddProgressBarValue(1);
    }

    public void CheckChestAnimAndUI()
    {
        if (ProgressBar.isFull())
        {
            ChestZone.PlayChestAnim("act_getgift");
            ProgressBar.gameObject.SetActive(false);
            ButtonOpen.interactable = true;
            UpgradeSection.Show(ChestZone.GetChestType());
        }
        else
        {
            ChestZone.PlayChestAnim("act_idle");
            ProgressBar.gameObject.SetActive(true);
            ButtonOpen.interactable = false;
            UpgradeSection.Hide();
        }
    }

    /// <summary>
    /// reset process
    /// </summary>
    public void ResetProgress()
    {
        // Sets the not-full UI directly here rather than calling CheckChestAnimAndUI.
        ProgressBar.SetCurrentValue(0);
        ChestZone.ResetChestAnim();
        ProgressBar.gameObject.SetActive(true);
        ButtonOpen.interactable = false;

        GloveScaleEffect.Stop();
        GloveAnimBG.StopAnim();
    }

    /// <summary>
    /// play effect trade current glove
    /// </summary>
    public void PlayEffectTrade()
    {
        ChestZone.PlayEffectTrade();
    }
    

    #region button callback
    public void OnClickBtnOpenChest()
    {
        Global.sound.play_click_open();
        ButtonOpen.interactable = false;
        SMysteryChestManager.Instance.OnClickOpenChest(ChestZone.GetChestType(), ShowBtnOpen);
    }

    public void ShowBtnOpen()
    {
        ButtonOpen.interactable = true;
    }
    #endregion

    /// <summary>
    /// Returns the RectTransform itself, not a position value.
    /// </summary>
    public RectTransform GetImageGlovePosition()
    {
        return ImageGlove;
    }
    #endregion
}
