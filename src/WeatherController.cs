/*
 * Shows day and night sky background sprites, cross-fading between them with alpha tweens and
 * deactivating the faded-out layer after a delay. Start fills the sprite name table, registers the
 * component in Global.weather and applies the user's saved background with no transition. A
 * background change first loads the new sprite into a day_change or night_change overlay and fades
 * that overlay in. With no delay, dayChange or nightChange runs at once to apply the background
 * and hide the overlay. Every frame both layers are rescaled to cover the camera view.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {

	/// <summary>
	/// Number of background ids; ids 1 to MAX_BACKGROUND index spritebgDaysname at id - 1.
	/// </summary>
	public const int MAX_BACKGROUND = 10;

	string[] spritebgDaysname ;

	public GameObject bgDay;
	public TweenAlphaForSkyFarm twDay;
	public GameObject bgNight;
	public TweenAlphaForSkyFarm twNight;
	public float timeTransition = 5f;


	Vector3 posFront = new Vector3 (0, 0, 20);
	Vector3 posBack = new Vector3 (0, 0, 25);
	float zBack = 1.1f;

	/// <summary>
	/// 12*3600 is 43200 seconds, which is twelve hours.
	/// </summary>
	float timeDay 	= 12*3600;
	float timeNight 	= 12*3600;

	public bool isDay = true;
	public float curTime;
	public bool isPause ;
	public GameObject day_change;
	public GameObject night_change;

	bool IsPreview;
	int curPreviewID;
	void Start () {
		spritebgDaysname = new string[MAX_BACKGROUND];
		// Fills the day sprite name for each slot; for example i = 0 gives "bg1_day", i = 7 gives
		// n = 8, remapped to "bg1_day", and i = 9 gives n = 10, remapped to "bg3_day".
		for (int i=0; i<MAX_BACKGROUND; i++) {
			int n = i + 1;

			if (n == MAX_BACKGROUND)
				n = 3;
			else if (n == 8)
				n = 1;

			spritebgDaysname [i] = "bg" + n + "_day"; 
		}
		Global.weather = this;
		twDay.duration =timeTransition;
		twNight.duration =timeTransition;
		
		// Applies the saved background as a non-preview change with no server send and no fade.
		whatTimeIsIt ();

		ResizeSpriteToScreen();
	}
	public void whatTimeIsIt(){
		changeToBackGround(UserData.instance.curBackGround,false,false,false);
	}

	/// <summary>
	/// Scales both layers so the sprite, minus its nine-slice border share, covers the orthographic
	/// view. The larger ratio wins, so one axis may be cropped. A 20x10 view and a 10x10 sprite
	/// give ratios 2 and 1, so the scale is 2. The night sprite is measured when the day layer has
	/// none.
	/// </summary>
	void ResizeSpriteToScreen() {
		if (CameraManager.instance == null)
			return;
		SpriteRenderer bg = bgDay.GetComponent<SpriteRenderer>();
		if(bg == null|| bg.sprite == null){
			bg = bgNight.GetComponent<SpriteRenderer>();
			if(bg == null|| bg.sprite == null)
				return;
		}
		float width = bg.sprite.bounds.size.x;
		float height = bg.sprite.bounds.size.y;

		// Fraction of the texture width taken by the left and right borders, removed from the
		// measured width below.
		float rx = (bg.sprite.border.x + bg.sprite.border.z) / bg.sprite.textureRect.width;
		float ry = (bg.sprite.border.y + bg.sprite.border.w) / bg.sprite.textureRect.height;
		width = width - width * rx;
		height = height - height * ry;

		float worldScreenHeight = CameraManager.GetMainCamera().orthographicSize * 2.0f;
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		float widthRaio = worldScreenWidth/width;
		float heighRatio = worldScreenHeight/height;

		float max = Mathf.Max(widthRaio,heighRatio);

		bgDay.transform.localScale = bgNight.transform.localScale = new Vector3(max,max,1);
	}


	void Update () {
		UserData.instance.updateAllBackgroundEndTime ();
		ResizeSpriteToScreen();
	}
	/// <summary>
	/// Puts the day layer behind and the night layer in front, then fades night out while day fades
	/// in. With usedelay false, both tweens shrink to 0.1 seconds and night is hidden at once. A
	/// saved background of 0 is clamped to index 0.
	/// </summary>
	void changeToDay(bool usedelay=true){
		isDay = true;
		SpriteRenderer sprite_ = bgDay.GetComponent<SpriteRenderer>();
		int i = UserData.instance.curBackGround - 1;
		if (i < 0)
			i = 0;
		 ResourceManager.getSprite(spritebgDaysname[i],ref sprite_);

		bgDay.SetActive(true);
		bgNight.SetActive(true);

		bgDay.transform.position = posBack;
		bgNight.transform.position = posFront;
		curTime = 0;

		
		if(!usedelay){
			twNight.duration =0.1f;
			twDay.duration =0.1f;
			setDisableNight();
			day_change.SetActive(false);
		}
		else
		{
			
			twNight.duration =timeTransition;
			twDay.duration =timeTransition;
			StartDisableNight();
		}
		twDay.PlayForward();
	}

	void StartDisableNight(){
		twNight.PlayReverse();
		// Invoke looks up the method by name, so renaming setDisableNight also requires updating
		// this string and cleanAllInvok.
		Invoke("setDisableNight",timeTransition);
	}

	void setDisableNight(){
		bgNight.SetActive(false);
		night_change.SetActive(false);
	}

	void changeToNight(bool usedelay =true){
		isDay = false;
		SpriteRenderer sprite_ = bgNight.GetComponent<SpriteRenderer>();
		bgDay.SetActive(true);
		bgNight.SetActive(true);

		bgDay.transform.position = posFront;
		bgNight.transform.position = posBack;
		curTime = 0;

		if(!usedelay){
			twNight.duration =0.1f;
			twDay.duration =0.1f;
			setDisableDay();
			night_change.SetActive(false);
		}
		else
		{
			twNight.duration =timeTransition;
			twDay.duration =timeTransition;
			StartDisableDay();
		}
		twNight.PlayForward();
	}

	void StartDisableDay()
	{
		twDay.PlayReverse();
		Invoke("setDisableDay",timeTransition);
	}

	void setDisableDay(){
		bgDay.SetActive(false);
		day_change.SetActive(false);
	}

	/// <summary>
	/// Cancels pending deactivations so a layer scheduled to hide by an earlier transition does not
	/// disappear after a new change.
	/// </summary>
	void cleanAllInvok(){
		CancelInvoke("StartDisableDay");
		CancelInvoke("setDisableDay");

		CancelInvoke("StartDisableNight");
		CancelInvoke("setDisableNight");
	}

	/// <summary>
	/// An id of 0 is treated as 1, and ids from 1 to MAX_BACKGROUND are expected. A non-preview
	/// change stores the id as current unless the user is in a friend's garden, and can notify the
	/// server. A preview stores the id only in curPreviewID, which dayChange and nightChange then
	/// read in place of the saved id.
	/// </summary>
	public void changeToBackGround(int id,bool isPreview = false,bool isSendSever = true,bool isDelay = true){
		if (id == 0)
			id = 1;
		cleanAllInvok ();
		
		if (!isPreview) {
			IsPreview = false;
			if(!UserData.s_isInFriendGarden)
				UserData.instance.curBackGround = id;

			if(isSendSever)
				UserData.instance.send_changeBackGround(id);
		} else {
			IsPreview = true;
			curPreviewID = id;
		}

		if (isDay) {
			SpriteRenderer sprite_ = day_change.GetComponent<SpriteRenderer>();
			ResourceManager.getSprite(spritebgDaysname[id-1],ref sprite_);

			// Restarts the overlay tween from its start so a repeated change fades in fully again.
			if(isDelay){
				day_change.SetActive(true);
				day_change.GetComponent<TweenAlphaForSkyFarm>().ResetToBeginning();
				day_change.GetComponent<TweenAlphaForSkyFarm>().PlayForward();
			}
			else
			{
				dayChange(id);
			}
		}else
		{
			SpriteRenderer sprite_ = night_change.GetComponent<SpriteRenderer>();
			if(isDelay){
				night_change.SetActive(true);
				night_change.GetComponent<TweenAlphaForSkyFarm>().ResetToBeginning();
				night_change.GetComponent<TweenAlphaForSkyFarm>().PlayForward();
			}
			else
			{
				nightChange(id);
			}
		}
	}

	/// <summary>
	/// Loads the day sprite straight onto the day layer, with no overlay fade and nothing saved.
	/// </summary>
	public void changeToBackGroundFriend(int id)
	{
		cleanAllInvok ();
		
		if (isDay) {
			SpriteRenderer sprite_ = bgDay.GetComponent<SpriteRenderer>();
			ResourceManager.getSprite(spritebgDaysname[id-1],ref sprite_);
		}else
		{
			SpriteRenderer sprite_ = bgNight.GetComponent<SpriteRenderer>();
		}
	}

	/// <summary>
	/// The parameter is not read; the index comes from the preview id while previewing, otherwise
	/// from the saved background.
	/// </summary>
	public void dayChange(int id_ = 0)
	{
		int id = UserData.instance.curBackGround - 1;
		if(IsPreview)
			id = curPreviewID - 1;

		SpriteRenderer sprite_ = bgDay.GetComponent<SpriteRenderer>();
		 ResourceManager.getSprite(spritebgDaysname[id],ref sprite_);

		// Clears and hides the overlay once the day layer shows the same background.
		day_change.GetComponent<SpriteRenderer>().sprite = null;
		day_change.SetActive(false);
	}

	public void nightChange(int id_ = 0)
	{
		int id = UserData.instance.curBackGround - 1;
		if(IsPreview)
			id = curPreviewID - 1;

		SpriteRenderer sprite_ = bgNight.GetComponent<SpriteRenderer>();

		night_change.GetComponent<SpriteRenderer>().sprite = null;
		night_change.SetActive(false);
	}
	/// <summary>
	/// Builds "bg&lt;id&gt;_day" or "bg&lt;id&gt;_night" from isDay; for example, id 2 at night
	/// gives "bg2_night".
	/// </summary>
	string getnamebackGround(int id)
	{
		string str = "bg"+id+"_";
		if(isDay)
			str+="day";
		else
			str+="night";
		return str;
	}
}
