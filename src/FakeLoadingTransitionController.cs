using UnityEngine;
using UnityEngine.UI;

public class FakeLoadingTransitionController : MonoBehaviour {
	public GameObject icon,bar;
	public Image blank;
	public TweenAlpha twAlpha;
	public TweenPosition twPosIcon,twPosBar;
	
	void Awake(){
		
	}
	// Use this for initialization
	void Start () {
		
	}

	public void playTransition(){
		twAlpha.PlayForward();
		twPosIcon.PlayForward();
		twPosBar.PlayForward();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void destroy(){
		Destroy(transform.root.gameObject);
	}
}
