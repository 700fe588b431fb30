/*
 * Shows a "coming soon" notice when this location is clicked. The notice is moved under this
 * object and placed at position. Its alpha and scale tweens restart from the beginning, its
 * AutoHide component is re-armed, and the popup sound plays. These components are looked up once
 * in Start, so a click needs Start to have run.
 */
using UnityEngine;

public class ComingSoonLocationHandler : MonoBehaviour {

    public RectTransform comingSoonNotify;
    public Vector2 position = new Vector2(0, 100);
    public float TimeAutoHide = 5f;
    private TweenAlpha tweenAlpha;
    private TweenScale tweenScale;
    private AutoHide autoHide;

    void Start() {
        tweenAlpha = comingSoonNotify.gameObject.GetComponent<TweenAlpha>();
        tweenScale = comingSoonNotify.gameObject.GetComponent<TweenScale>();
        autoHide = comingSoonNotify.gameObject.GetComponent<AutoHide>();
    }

    void Update() {
    }

    public void OnClickComingSoonLocation() {
        if (!comingSoonNotify.gameObject.activeInHierarchy) {
            comingSoonNotify.gameObject.SetActive(true);
       }
        // Reparenting first makes anchoredPosition relative to this location.
        comingSoonNotify.parent = this.gameObject.transform;
        comingSoonNotify.anchoredPosition = position;
        PlayTweenAnim();
        SetAutoHide();

        Global.sound.play_popup_open();

    }

    
    void SetAutoHide() {
        autoHide.Init();
    }

    void PlayTweenAnim() {
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }
}
