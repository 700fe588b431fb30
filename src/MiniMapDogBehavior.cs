/*
 * Animates a dog on the minimap as a small random state machine. SetState plays the animation for
 * a state, and when an idle animation calls OnEndAnim, the next state is picked uniformly at
 * random; OnEndTween picks one the same way. Walking tweens the dog to a random x inside limitX at
 * a fixed speed and mirrors it to face the way it moves. Nothing happens while the skeleton is not
 * loaded.
 */
using UnityEngine;
using System;

public class MiniMapDogBehavior : MonoBehaviour {
    private enum BehaviorState
    {
        IDLE = 0,
        WALKING = 1,
        BARKING = 2,
    }

    public TweenPosition tweenPosition;

    [SerializeField]
    private SkeletonAnimation skeAnim;
    [SerializeField]
    private BehaviorState m_State;

    [SerializeField]
    [Tooltip("The limit range X dimension of dog. The first value is left")]
    private Vector2 limitX;

    [Tooltip("The velocity of the dog")]
    [SerializeField]
    private float WALKING_VELOCITY = 20f;

    private RectTransform rectTransform;

    void Start()
    {
        SetState(BehaviorState.IDLE);
        rectTransform = gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
    }

    #region UPDATE BEHAVIOR STATE METHOD
    private void SetState(BehaviorState state)
    {
        // Returning before m_State is assigned leaves the previous state in place when the
        // skeleton is missing.
        if (skeAnim == null || skeAnim.skeleton == null) return;
        m_State = state;
        switch (m_State)
        {
            case BehaviorState.IDLE:
                UpdateStateIdle();
                break;
            case BehaviorState.WALKING:
                UpdateStateWalking();
                break;
            // BARKING reuses the idle routine, so it also plays a random idle animation.
            case BehaviorState.BARKING:
                UpdateStateIdle();
                break;
            default:
                break;
        }
    }

    private void UpdateStateIdle()
    {
        // Range with int arguments excludes the upper bound, giving 1 to 3, which selects
        // act_idle, act_idle2 or act_idle3.
        int random = UnityEngine.Random.Range(1, 4);
        string animName = "act_idle";
        if(random != 1)
        {
            animName += random.ToString();
        }
        PlayAnim(animName, OnEndAnim);
    }

    private void UpdateStateWalking()
    {
        // The walk loops without an animation callback, so leaving this state relies on
        // OnEndTween.
        PlayAnim("act_walk" , isLoop: true);

        Vector2 prePos = rectTransform.anchoredPosition;
        tweenPosition.from = prePos;
        prePos.x = UnityEngine.Random.Range(limitX.x, limitX.y);
        tweenPosition.to = prePos;
        float range = tweenPosition.to.x - tweenPosition.from.x;
        // The duration keeps the speed constant: moving from x 10 to x 110 at 20 units per second
        // takes 5 seconds.
        tweenPosition.duration = Mathf.Abs(range) / WALKING_VELOCITY;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        // Flip ske
        Vector3 localScale = this.transform.localScale;
        // Moving left keeps a positive x scale and moving right makes it negative, so the skeleton
        // is mirrored when it walks right.
        if(range < 0)
        {
            localScale.x = Mathf.Abs(localScale.x);
        }else
        {
            localScale.x = -Mathf.Abs(localScale.x);
        }
        this.transform.localScale = localScale;

    }


    private void UpdateStateBarking()
    {

    }
    #endregion

    #region HANDLE ANIMATION METHOD
    private void PlayAnim(string animIndex, Callback cb = null, bool isLoop = false)
    {
        skeAnim.skeleton.SetToSetupPose();
        skeAnim.state.SetAnimation(0, animIndex, isLoop , cb);
    }

    private void OnEndAnim()
    {
        SetState(GetRandomState());
    }

    public void OnEndTween()
    {
        SetState(GetRandomState());
    }
    #endregion

    #region UTILITY METHOD
    private BehaviorState GetRandomState()
    {
        Array valueArray = Enum.GetValues(typeof(BehaviorState));
        return (BehaviorState)valueArray.GetValue(UnityEngine.Random.Range(0, valueArray.Length));
    }
    #endregion

    #region UNITY CALLBACK
    private void OnEnable()
    {
        SetState(BehaviorState.IDLE);
    }
    #endregion
}
