/*
 * Shows a popup that lists every pot combo in UserData.instance.potCombo.Items, with one
 * ComboHintEntry row cloned from pf_Item for each combo. Show builds the rows, adds them to the
 * scroll view, then ticks the active combo through UpdateStatusCheck. Hide reverses the touch
 * block and popup registration and destroys the rows through clean. iShow guards against building
 * the list twice, and instance is only set once Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class ComboHintControl : MonoBehaviour
{
	public static ComboHintControl instance;	
    public GameObject mainContainer;
    public ScrollViewController scrollViewController;
    public GameObject comboContainer;
    public ComboHintEntry pf_Item;
    /// <summary>
    /// Replaced with a new empty list by clean, so it stays null until the first Show or Hide.
    /// </summary>
    List<ComboHintEntry> listCombo;
    public bool iShow;
    // Use this for initialization
    void Start()
    {
        instance = this;
        iShow = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {     
        // A second Show while the popup is open is ignored, so rows are never duplicated.
        if(iShow)
        {
            return;
        }
        mainContainer.SetActive(true);       
        scrollViewController.reset(false);
        //reset data
        clean();

        foreach (var combo in UserData.instance.potCombo.Items)
        {
            var Item = (GameObject)GameObject.Instantiate(pf_Item.gameObject);
            // The clone is activated explicitly, so the template pf_Item itself can stay inactive
            // in the scene.
            Item.SetActive(true);
            Item.transform.SetParent(comboContainer.transform, false);           
            ComboHintEntry entry = Item.GetComponent<ComboHintEntry>();           
            entry.init(combo);            
            listCombo.Add(entry);
            scrollViewController.addChild(Item, true);
            // Runs inside the loop, so the scroll area is resized after each added row rather than
            // once at the end.
            scrollViewController.updateSizeOfScrollRectDependOnChildCount(false, 30);   
        }

        // Rows are ticked only after all are built, because each row compares its own combo id
        // with the garden's active combo.
        UpdateStatusCheck();
        iShow = true;
        Global.UImanager.preventUserTouchOn();
        Global.popupList.AddPopup((int)PopupEnum.COMBOPOTHINT);

    }
    public void UpdateStatusCheck()
    {
        if (listCombo != null)
        {  
            foreach (var item in listCombo)
            {              
                item.UpdateStatus();
            }
        }
    }

    /// <summary>
    /// There is no iShow check here, so calling Hide while closed still calls preventUserTouchOff
    /// and RemovePopup.
    /// </summary>
    public void Hide()
    {
        Global.UImanager.preventUserTouchOff();
        iShow = false;
        mainContainer.SetActive(false);       

        scrollViewController.reset(false);       
        clean();
        Global.popupList.RemovePopup((int)PopupEnum.COMBOPOTHINT);
    }

    public void clean()
    {
        if (listCombo != null)
        {
            foreach (var item in listCombo)
            {
                Destroy(item.gameObject);
            }
        }
        // A fresh list replaces the old one after its rows are destroyed, which leaves no
        // references to destroyed objects.
        listCombo = new List<ComboHintEntry>();
    }

}
