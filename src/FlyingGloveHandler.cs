/*
 * Animates a glove icon from its resting spot to a target supplied by SMysteryChestManager, then
 * credits an amount to a quest progress bar. Fly records where the icon lives, reparents it beside
 * the target and starts a one-second tween, and a delayed OnDoneTween applies the progress, plays
 * the target's effects and puts the icon back hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class FlyingGloveHandler : MonoBehaviour {

    public TweenPosition tweenPosition;
    public Image image;
    public RectTransform target;

    /// <summary>
    /// Captured only when a flight starts from rest, so a chained flight still returns to the
    /// original spot.
    /// </summary>
    private Transform oldParent;
    private Vector3 oldPos;
    private bool isFlying = false;

    MysteryQuestProgressHandler progress;
    int amount;
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Fly(MysteryQuestProgressHandler progress, int amount)
    {
        if (!isFlying)
        {
            oldParent = this.gameObject.transform.parent;
            oldPos = this.gameObject.transform.localPosition;
            isFlying = true;
        }
        else
        {
            // Finishing the pending flight immediately credits its amount and restores the icon
            // before the new one starts.
            CancelInvoke("OnDoneTween");
            OnDoneTween();
            isFlying = true;
        }
        target = SMysteryChestManager.Instance.GetPositionFlyTo();
        this.gameObject.transform.parent = target.parent;
        this.gameObject.SetActive(true);
        // Setting parent keeps world position, so this local position shares the target's space.
        tweenPosition.from = this.gameObject.transform.localPosition;
        tweenPosition.to = target.localPosition;
        tweenPosition.duration = 1;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
        this.progress = progress;
        this.amount = amount;

        // The callback delay uses the tween duration so both end together.
        Invoke("OnDoneTween", tweenPosition.duration);
    }

    public void OnDoneTween()
    {
        if (progress != null)
        {
            progress.AddProgressBarValue(amount);
            // When the bar is full, the sound, effects and restore steps are skipped.
            if (progress.ProgressBar.isFull()) return;
        }

        Global.sound.play(enumSound.SFX_Pot_upgrade, false);
        ScaleEffect effect = target.gameObject.GetComponent<ScaleEffect>();
        if(effect != null)
        {
            effect.Play();
        }

        AnimBackgroundHandler anim = target.gameObject.GetComponent<AnimBackgroundHandler>();
        if (anim != null)
        {
            anim.PlayAnim();
        }

        this.gameObject.transform.parent = oldParent;
        this.gameObject.transform.localPosition = oldPos;
        this.gameObject.SetActive(false);
        isFlying = false;
    }

    void OnDisable()
    {
        CancelInvoke("OnDoneTween");
        this.gameObject.SetActive(false);
    }

    public void SetImage(MsgItem info)
    {
        ResourceManager.getSprite(info, ref image, true);
    }
}
