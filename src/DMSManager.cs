/*
 * Runs a top-up popup. Start registers the singleton and asks UserData for the payment constants,
 * which come back through UpdateConst and fill the Google price labels. Show picks which container
 * to open from the UserData flags, and ShowSMD opens the main container; Hide plays the tweens
 * backward and schedules deactive to hide whichever container is active. The channel click
 * handlers pass a channel name and amount to UserData.requestConfirmDMS. Apple purchase strings
 * are held in transIDList and in up to ten PlayerPrefs slots until HandleconfirmAppleIAP removes
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using Farm;

public class DMSManager : MonoBehaviour {

    /// <summary>
    /// Prefix for PlayerPrefs keys; a digit 0 to 9 is appended to name the ten slots that hold
    /// pending Apple purchase strings.
    /// </summary>
    private const string RETRY_IAP_APPLE = "transID_";
    public static DMSManager instance = null;

    public GameObject mainContainer;
    public GameObject othersContainer;

    public TweenScale tweenscale;
    public TweenAlpha tweenalpha;
    public TweenAlpha tweenalphablackbg;

    public Button btnDMSGG;

    public bool isShow = false;
    private ResponseDMSConst response;

    public Text[] smdOptionPrice;
    public Text[] smdOptionDiamondAmount;



    private int count = 0;
    /// <summary>
    /// Maps a transaction id (the second comma field) to its full purchase string; entries stay
    /// until HandleconfirmAppleIAP receives that id.
    /// </summary>
    private Dictionary<string, string> transIDList = new Dictionary<string, string>();
    void Start ()
    {
        instance = this;
        UserData.instance.requestDMSConst();
	}

    /// <summary>
    /// Resends only the first pending entry, because the loop breaks after one call.
    /// </summary>
    void retry_IAP_APPLE()
    {
        if (transIDList.Count > 0)
        {
            foreach (string key in transIDList.Keys)
            {
                confirmAppleIAP(transIDList[key]);
                break;
            }
        }
    }

    void Update()
    {

    }
	
    public ResponseDMSConst getDMSConst()
    {
        return response;
    }

    /// <summary>
    /// Fills one price label and one diamond label for each entry of GoogleIapDiamond, using the
    /// same index in GoogleIapUsd and in both Text arrays, so those must be at least as long; for
    /// example, a Usd entry of 0.99 shows as "$0.99".
    /// </summary>
    public void UpdateConst(ResponseDMSConst res)
    {
        response = res;
        for (int i = 0; i < response.GoogleIapDiamond.Count; i++)
        {
            Text opt = smdOptionPrice[i];
            Text dima = smdOptionDiamondAmount[i];
            if (opt != null && dima != null && response.GoogleIapUsd[i]  != null)
            {
                dima.text = Utils.convertNumberToStringWithCommas(response.GoogleIapDiamond[i]);
                opt.text = "$" + response.GoogleIapUsd[i] ;
            }
        }
    }

    /// <summary>
    /// Sends the Google product id at index with amount "0"; a null list, an out-of-range index or
    /// a null entry sends nothing.
    /// </summary>
    public void OnClickSMDOption(int index)
    {
        if (response.GoogleIapId != null)
        {
            if (index >= 0 && index < response.GoogleIapId.Count)
            {
                if (response.GoogleIapId[index]  != null)
                {
                    UserData.instance.requestConfirmDMS("0", "GOOGLE_WALLET", response.GoogleIapId[index]);
                    return;
                }
            }
        }
    }

    
    public void OnClickDMSSCHANNEOL75()
    {
        // SMS channel with a fixed amount string of 5000; the next handler sends 15000.
        UserData.instance.requestConfirmDMS("5000", "SMS", string.Empty);
    }

    public void OnClickDMSSCHANNEOL715()
    {
        UserData.instance.requestConfirmDMS("15000", "SMS", string.Empty);
    }

    public void OnClickSMDCHANEOL4()
    {
        UserData.instance.requestConfirmDMS("0", "TELCO_VIETTEL", string.Empty);
    }

    public void OnClickSMDCHANEOL5()
    {
        UserData.instance.requestConfirmDMS("0", "TELCO_VINAPHONE", string.Empty);
    }

    public void OnClickSMDCHANEOL3()
    {
        UserData.instance.requestConfirmDMS("0", "TELCO_MOBI", string.Empty);
    }

    public void OnClickSMDCHANEOL1()
    {
        UserData.instance.requestConfirmDMS("0", "ZING_CARD", string.Empty);
    }

    public void OnClickSMDCHANEOL6()
    {
        UserData.instance.requestConfirmDMS("0", "ATM", string.Empty);
    }

    public void OnClickSMDChannelGG()
    {
        mainContainer.SetActive(false);
        othersContainer.SetActive(true);
    }

    public void Hide(bool haveSound = true)
    {
        tweenscale.PlayReverse();
        tweenalpha.PlayReverse();
        tweenalphablackbg.PlayReverse();
        // The 0.25 second delay lets the reverse tweens play before deactive hides the container;
        // ShowSMD and Show cancel this pending call so a quick reopen is not hidden.
        Invoke("deactive", 0.25f);
        if (haveSound)
            Global.sound.play_popup_close();
        isShow = false;
        UIManager.instance.setEnableGround(true);
        Global.popupList.RemovePopup(PopupList.DMS_POPUP);
    }

    public void deactive()
    {
        // Hides only one container per call, checking the main one first.
        if (mainContainer.activeSelf)
        {
            InterfaceHandler.HideAPopup();
            mainContainer.SetActive(false);
        }
        else if (othersContainer.activeSelf)
        {
            InterfaceHandler.HideAPopup();
            othersContainer.SetActive(false);
        }
    }

    public void OnClickBtnPlusGold()
    {

    }

    public void OnClickBtnPlusDiamond()
    {
        // Opens the popup only while Global.focus is not showing.
        if (Global.focus.isShow == false)
            Show();
    }
    public void ShowSMD()
    {
        if (mainContainer.activeSelf == false)
        {
            mainContainer.SetActive(true);
            InterfaceHandler.ShowAPopup();
        }
        if (isShow == false)
        {
            // The Google button is turned off first and back on only when the Google flag is set,
            // so each open reflects the current flag.
            btnDMSGG.gameObject.SetActive(false);

            if (UserData.s_bDmsGoogleOn == true)
            {
                btnDMSGG.gameObject.SetActive(true);
            }

            isShow = true;
            if (IsInvoking("deactive"))
                CancelInvoke("deactive");
            tweenscale.PlayForward();
            tweenalpha.PlayForward();
            tweenalphablackbg.PlayForward();
            Global.sound.play_popup_open();

            Global.popupList.AddPopup(PopupList.DMS_POPUP);
        }
    }

    /// <summary>
    /// Checks run in order: tutorial, event popups, DMS off, Zalo, then Google, and the first match
    /// decides; with both Zalo and Google on, the main container opens through ShowSMD.
    /// </summary>
    public void Show()
    {
        if (TutorialManager.IsInTutorial())
        {
            return;
        }
        if (UIEventCollectManager.instance.isEventCollectShow ||
            UIEventCollectManager.instance.isShowLucky)
        {
            return;
        }

        // check dms 
        if (UserData.s_bDmsOn == false)
        {
            //DMS off None
            NotifyController.printID("payment_not_available");
            return;
        }

        // dms co ~ or dms zalo
        if (UserData.s_bDmsZaloOn == true)
        {
            ShowSMD();
            Global.popupList.AddPopup(PopupList.DMS_POPUP);
            return;
        }
        if (UserData.s_bDmsGoogleOn == true)
        {
            if (othersContainer.activeSelf == false)
            {
                othersContainer.SetActive(true);
                InterfaceHandler.ShowAPopup();
            }
            if (isShow == false)
            {
                isShow = true;
                if (IsInvoking("deactive"))
                    CancelInvoke("deactive");
                tweenscale.PlayForward();
                tweenalpha.PlayForward();
                tweenalphablackbg.PlayForward();
                Global.sound.play_popup_open();
                UIManager.instance.setEnableGround(false);
                Global.popupList.AddPopup(PopupList.DMS_POPUP);
            }
        }
        else
        {
            NotifyController.printID("payment_not_available");
        }
    }

    /// <summary>
    /// Closes without sound; does nothing when no instance exists or the popup is not shown.
    /// </summary>
    public static void HideSilence()
    {
        if (instance != null && instance.isShow == true)
        {
            instance.Hide(false);
            UIManager.instance.setEnableGround(true);
        }
    }

    //confirmAppleIAP
    public void confirmAppleIAP(string response)
    {
        Utils.debug(" confirmAppleIAP:" + response, false);

        // Field 1 of the comma split is used as the transaction id and fields 0 to 2 are sent on,
        // so the string needs at least three fields.
        string[] array = response.Split(',');
        if (!transIDList.ContainsKey(array[1]))
        {
            bool isInserted = false;
            // Stores the string in the first free slot of ten; when all are taken, slot 9 is
            // overwritten. The confirm request is sent even when the id was already stored, so a
            // retry just resends it.
            for (int i = 0; i < 10; i++)
            {
                string key = RETRY_IAP_APPLE + i;
                if (!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetString(key, response);
                    transIDList.Add(array[1], response);
                    isInserted = true;
                    break;
                }
            }
            if (!isInserted)
            {
                string key = RETRY_IAP_APPLE + 9;
                PlayerPrefs.SetString(key, response);
                transIDList.Add(array[1], response);
            }
        }
        UserData.instance.sendRequestConfirmAppleIPA(array[0], array[1], array[2]);
    }

    /// <summary>
    /// Removes the id from memory and deletes every slot whose second field equals it; an id not in
    /// transIDList leaves PlayerPrefs untouched.
    /// </summary>
    public void HandleconfirmAppleIAP(string transID)
    {
        if(transIDList.ContainsKey(transID))
        {
            transIDList.Remove(transID);
            for (int i = 0; i < 10; i++)
            {
                string key = RETRY_IAP_APPLE + i;
                if (PlayerPrefs.HasKey(key))
                {
                    string[] array = PlayerPrefs.GetString(key).Split(',');
                    if (array[1] == transID)
                    {
                        PlayerPrefs.DeleteKey(key);
                    }
                }
            }
        }
    }
}
