/*
 * Shows a popup listing the user's bird-nest eggs in a scroll view. Show fills the list with one
 * item per egg in the user's nest, plays the opening tweens only while the static isShow flag is
 * false, and registers the popup. Hide plays the tweens in reverse and schedules deactive, which
 * clears the list and disables the container. Exchange responses are passed to the list item whose
 * nest key matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdNestEggControl : MonoBehaviour {
    public GameObject container;

    public ScrollViewController scrollViewControl;

    public TweenScale tweenscale;
    public TweenAlpha tweenalpha, tweenalphablackbg;

    public GameObject pf_item;

    static public bool isShow = false;
    /// <summary>
    /// The delay plus the duration decides when Hide's deactive runs: with 0 and 0.3 it fires 0.3
    /// seconds after Hide.
    /// </summary>
    private float delayPlayShow = 0, durationPlayShow = .3f;
    // Use this for initialization
    static public BirdNestEggControl instance = null;
    void Start () {
        instance = this;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Show() {
        scrollViewControl.reset(true);
        container.SetActive(true);
        StopAllCoroutines();
        init();
        // Calling Show while the popup is already open skips the animation but still rebuilds the
        // list and adds the popup again.
        if (isShow == false)
        {
            isShow = true;
            // Cancels a deactive still pending from a recent Hide, which would otherwise disable
            // the popup just after it reopens.
            if (IsInvoking("deactive")) CancelInvoke("deactive");
            tweenscale.delay = delayPlayShow;
            tweenalpha.delay = delayPlayShow;
            tweenscale.duration = durationPlayShow;
            tweenalpha.duration = durationPlayShow;
            tweenscale.PlayForward();
            tweenalpha.PlayForward();
			tweenalphablackbg.PlayForward ();
            Global.sound.play_popup_open();
            UIManager.instance.setEnableGround(false);
        }
        Global.popupList.AddPopup(PopupList.BirdNestEggPopup);
    }
    public void init()
    {
        LoadBirdNest();
    }
    public void LoadBirdNest() {
        int index = 0;
        foreach (Farm.MsgBirdEgg egg in UserData.instance.userNest.Nest)
        {
            // A new item is made from pf_item only when the scroll view returns no object to
            // reuse.
            GameObject go = scrollViewControl.GetDestroyedObjNoKey();
            if (go == null)
            {
                go = Instantiate(pf_item) as GameObject;
            }
            BirdNestEggItem script = go.GetComponent<BirdNestEggItem>() as BirdNestEggItem;
            script.init(egg);
            scrollViewControl.addChild(go, false);
            scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false, 100);
            scrollViewControl.onchangeValueOfScrollBar();
            index++;
        }
    }
    public void Hide()
    {
        tweenscale.delay = 0;
        tweenalpha.delay = 0;
        tweenscale.PlayReverse();
        tweenalpha.PlayReverse();
        tweenalphablackbg.PlayReverse();
        // Waiting before deactive lets the reverse tweens finish before the container is disabled.
        Invoke("deactive", durationPlayShow + delayPlayShow);
        Global.sound.play_popup_close();
        UserData.instance.refreshHUD();  
        Global.popupList.RemovePopup(PopupList.BirdNestEggPopup);
    }
    public void deactive() {
        if (container.activeSelf) InterfaceHandler.HideAPopup();
        isShow = false;
        scrollViewControl.reset(true);
        container.SetActive(false);
        isShow = false;
    }
    public void BirdNestExchangeCallback(Farm.ResponseExchangeBirdEgg resp)
    {
        List<RectTransform> list = scrollViewControl.getAllChild();
        foreach (RectTransform c in list)
        {
            BirdNestEggItem script = c.gameObject.GetComponent<BirdNestEggItem>() as BirdNestEggItem;
            // Every item whose key matches receives the gifts, and items with other keys are left
            // alone.
            if (resp.NestKey == script.Nest_Key)
            {
                script.CallBackOpenEgg(resp.Gifts);
            }
        }
    }
}
