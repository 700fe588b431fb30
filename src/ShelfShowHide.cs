/*
 * Toggles a shelf between the two ends of its position tween on each show call, flipping the arrow
 * vertically to match, and ignores calls during the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShelfShowHide : MonoBehaviour {

	public TweenPosition twPos;
	public Image arrow;
	bool isShow = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void show() {
        if(!TutorialManager.IsInTutorial()) {
            // isShow starts true, so the first call plays forward.
            if (isShow == true) {
                twPos.PlayForward();
                isShow = false;
                arrow.transform.localScale = new Vector3(1, 1, 1);
            } else {
                twPos.PlayReverse();
                isShow = true;
                arrow.transform.localScale = new Vector3(1, -1, 1);
            }
        }
	}
}
