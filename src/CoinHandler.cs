using UnityEngine;

public class CoinHandler : MonoBehaviour {
	
	public TweenPosition tDropOut;
	public TweenPosition tFlyUp;
	
	public SpriteRenderer coinSprite;
	
	public GameObject pf_effect;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public GoldStackHandler stackHandler;
	
	private bool isPlaying = false;
	private bool isPicking = false;
	private bool isDropping = false;
	private bool stayAfterDrop = false;
	private bool isOut = false;
	private bool noUpdateCurrentPick = false;
	private int coinIndex = 0;
	
	public bool IsPlayingAnim() {
		return isPlaying;
	}
	
	public bool IsPicking() {
		return isPicking;
	}
	
	public bool IsDropping() {
		return isDropping;
	}
	
	/// <summary>
	/// A coin can be picked only while it is active and not already in a drop or pick animation.
	/// </summary>
	public bool CanPick() {
		return gameObject.activeSelf && !isDropping && !isPicking;
	}
	
	public bool IsOut() {
		return gameObject.activeSelf && isOut;
	}
	
	/// <summary>
	/// Cancelling the pending OnCoinFliedUp call keeps a coin stopped mid-pick from later clearing
	/// its flags or adding to the stack's picked count.
	/// </summary>
	public void Stop() {
		isDropping = false;
		isPlaying = false;
		isPicking = false;
		if (IsInvoking("OnCoinFliedUp")) {
			CancelInvoke("OnCoinFliedUp");
		}
		gameObject.SetActive(false);
		isOut = false;
		stayAfterDrop = false;
		noUpdateCurrentPick = false;
	}
	
	/// <summary>
	/// The coin stays visible only if dropOut asked it to stay and the stack is not marked clean.
	/// The stack gains one coin unless it is marked clean.
	/// </summary>
	public void OnCoinDroppedOut() {
		isDropping = false;
		isPlaying = false;
		if (stayAfterDrop && !stackHandler.IsMarkedClean()) {
			coinSprite.enabled = true;
		} else {
			gameObject.SetActive(false);
		}
		if (!stackHandler.IsMarkedClean()) {
			stackHandler.updateCurrentCoins(1);
		}
	}
	
	/// <summary>
	/// Runs two seconds after flyUp through Invoke. The picked count grows unless that flyUp call
	/// asked it not to.
	/// </summary>
	public void OnCoinFliedUp() {
		isPicking = false;
		isPlaying = false;
		gameObject.SetActive(false);
		isOut = false;
		if (stayAfterDrop) {
			stayAfterDrop = false;
		}
		if (noUpdateCurrentPick) {
			noUpdateCurrentPick = false;
		} else {
			stackHandler.currentCoinPicked ++;
		}
	}
	
	public void dropOut(Vector3 fromPosition, bool stay, int index = 0) {
		isDropping = true;
		isPicking = false;
		isPlaying = true;
		
		gameObject.SetActive(true);
		coinSprite.enabled = true;
		tFlyUp.enabled = false;
		tDropOut.from = new Vector3(fromPosition.x, fromPosition.y, fromPosition.z);
		// The tween rises four units straight up, so starting from (1, 2, 0) it ends at (1, 6, 0).
		tDropOut.to = new Vector3(fromPosition.x, fromPosition.y + 4f, fromPosition.z);
		tDropOut.ResetToBeginning();
		tDropOut.PlayForward();
		
		stayAfterDrop = stay;
		
		coinIndex = index;
		isOut = true;
	}
	
	/// <summary>
	/// The stack loses its coin at once, while the pick completes two seconds later in
	/// OnCoinFliedUp.
	/// </summary>
	public void flyUp(Vector3 fromPosition, bool updatePick, bool noUpdateCPick) {
		noUpdateCurrentPick = noUpdateCPick;
		isDropping = false;
		isPicking = true;
		isPlaying = true;
		
		gameObject.SetActive(true);
		coinSprite.enabled = false;
		playCoinFly (fromPosition);
		tDropOut.enabled = false;
		
		Invoke ("OnCoinFliedUp", 2f);
		
		stackHandler.updateCurrentCoins(-1);
		stackHandler.lastPickTime = Time.time;
		if (updatePick)
			stackHandler.pickCount ++;
		Global.sound.play(enumSound.SFX_coin, false);
		
	}
	
	void playCoinFly(Vector3 fromPosition) {
		// The effect is moved two units toward negative z, so a z of 0 becomes -2.
		fromPosition.z -= 2f;
		Instantiate(pf_effect, fromPosition, pf_effect.transform.rotation);
	}
	
}
