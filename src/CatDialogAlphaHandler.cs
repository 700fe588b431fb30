using UnityEngine;

public class CatDialogAlphaHandler : MonoBehaviour {

	public CanvasGroup canvasGroup;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelUpControl.isShow) {
			canvasGroup.alpha = 0;
		} else {
			canvasGroup.alpha = 1;
		}
	}
}
