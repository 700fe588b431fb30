/*
 * Drives one farm bird on screen: it loads the bird's server data, hides it once its expiry time
 * has passed, and counts down to its next egg. A layered state machine runs in Update. The top
 * State chooses between idling, wandering, heading to the nest and laying. Inside Wander, the Zone
 * and ZoneWanderer sub-states pick random legs between points held by BirdsBankHandler, or move
 * the bird between land, air, tree and water. A single TweenPosition moves the bird, and its
 * finish callbacks (OnFinishMoveNormal, OnFinishPrepairChangeZone, OnLanding, OnTakeOff,
 * OnReachWater, OnReachNest) push the state machine forward. Each zone also sets the bird's Spine
 * animation and its z depth.
 */
using UnityEngine;
using Spine.Unity;

public class BirdMoveHandler : MonoBehaviour
{

	private enum State
	{
		None,
		Idle,
		Wander,
		PrepareLayEgg,
		LayEgg,
		FlyToWater
	}
	/// <summary>
	/// Top-level behaviour; SetState runs the entry actions for a new value before storing it.
	/// </summary>
	private State currentState;
	/// <summary>
	/// Zone the bird is in now; it picks the walk, fly or swim speed and animation and the z depth.
	/// </summary>
	private Zone currentZone;
	/// <summary>
	/// Zone being moved into; set by PrepairChangeZone and ChangeZone and read by the tween
	/// callbacks when the move ends.
	/// </summary>
	private Zone targetZone;


	private enum Wanderer
	{
        RandomInZone,
        GoAir,
        GoLand,
        GoLake,
        GoTree
	}
	private Wanderer wandererState;

	private enum Zone
	{
		Land,
		Air,
        Water,
        Tree
	}

	private enum ZoneWanderer
	{
		TakeDecision,
		Move,
		Stand,
		ChangeZone,
		MovingToChangeZonePoint
	}
	/// <summary>
	/// Sub-state of Wander; the MovingToChangeZonePoint and ChangeZone values do nothing per frame
	/// and only wait for a tween callback.
	/// </summary>
	private ZoneWanderer aZoneWanderer;



	/// <summary>
	/// Zero means the bird is hidden and Update returns early; positive values choose the per-type
	/// zone rules below.
	/// </summary>
	private int birdType;

	/// <summary>
	/// Seconds before the egg is due at which the bird starts heading to the nest.
	/// </summary>
	private const int PREPARE_LAY_EGG_TIME = 10;
	private const int LAY_EGG_TIME = 1;
	private const int IDLE_TIME = 4;

    /// <summary>
    /// Used as the magnitude of the skeleton's x scale; its sign turns the bird to face the way it
    /// moves.
    /// </summary>
    private const int VERTICAL_CHANGE_GAP = 100;

    private const float WALK_SPEED = 150f;
    private const float FLY_SPEED = 500f;
    /// <summary>
    /// Besides swim speed, this value of 100 is also the vertical offset for take-off and landing
    /// tweens and the skeleton's y scale.
    /// </summary>
    private const float SWIM_SPEED = 100f;

    /// <summary>
    /// Depth per zone: water is deepest at 50 and flying birds are nearest at 10; Land and Air add
    /// a small y-based term in Update.
    /// </summary>
    private const float Z_WATER = 50f;
    private const float Z_GROUND = 40f;
    private const float Z_BRANGE = 30f;
    private const float Z_ON_BRANGE = 20f;
    private const float Z_FLY = 10f;
    /// <summary>
    /// Reference y for the land depth offset in Update.
    /// </summary>
    private const float BASE_Y = -283f;

	public RectTransform birdTransform;

	public SkeletonAnimation skeAnim;
	public TweenPosition twPosition;

	public GameObject hintObject;
	public TextMesh textMesh;

	private const string ANIM_IDLE_1 = "1_idle";
	private const string ANIM_IDLE_2 = "2_dle2";
	private const string ANIM_IDLE_3 = "3_idle3";
	private const string ANIM_WALK = "7_walk";
	private const string ANIM_SWIM = "8_swim";
	private const string ANIM_FLY_UP = "4_fly1";
    private const string ANIM_FLY = "5_fly2";
    private const string ANIM_FLY_DOWN = "6_fly3";
    private const string ANIM_LAY_EGG = "9_birth";

	/// <summary>
	/// Server time at which the next egg is due, in the same units as UserData.getServerTimeLong.
	/// </summary>
	private long nextEggTime;
    private long expireTime;
	private float lastIdleTime;
    private bool lastDecisionIsChangeZone = false;
    /// <summary>
    /// Legs still to walk before a new decision; set to 4 on entering Move, or 300 in a tree.
    /// </summary>
    private int rerouteTimes = 0;
    private const float DECIDE_IDLE = 0.4f;
    private const float DECIDE_CHANGE_ZONE_GROUND_CHANCE = 0.4f;
    private const float DECIDE_CHANGE_ZONE_AIR_CHANCE = 0.2f;
    private const int REROUTE_TIMES_UNTIL_TAKE_DECISION = 4;
    /// <summary>
    /// True while a wandering leg's tween is playing; OnFinishMoveNormal and the zone callbacks
    /// clear it.
    /// </summary>
    private bool isMoving = false;
    private Farm.MsgBird birdData = null;
    private bool isHintOn = false;


	// Use this for initialization
	void Start ()
	{

	}

	/// <summary>
	/// Copies spawn and expiry times from the message; the animation and starting zone are set up
	/// only while the skeleton has no animation state, so later calls just refresh the times.
	/// </summary>
	public void LoadData (Farm.MsgBird bird)
	{
        birdData = bird;
		birdType = birdData.BirdId;
		nextEggTime = birdData.SpawningTime;
        expireTime = birdData.ExpireTime;
        // A zero or past expiry marks the bird as gone, so it is hidden below.
        if (expireTime == 0 || expireTime < UserData.getServerTimeLong()) {
            birdType = 0;
        }
        if (birdType > 0) {
            skeAnim.gameObject.SetActive(true);
            if (skeAnim == null || skeAnim.state == null)
            {
                ResourceManager.getAnim("bird_" + birdData.BirdId, skeAnim);
                switch (birdData.BirdId)
                {
                case 1: // ga tay
                    currentZone = Zone.Land;
                    Vector3 pos = skeAnim.gameObject.transform.localPosition;
                    skeAnim.gameObject.transform.localPosition = new Vector3(pos.x, pos.y, Z_GROUND);
                    SetState(State.Wander);
                    break;
                case 2: // ga trong
                    currentZone = Zone.Land;
                    pos = skeAnim.gameObject.transform.localPosition;
                    skeAnim.gameObject.transform.localPosition = new Vector3(pos.x, pos.y, Z_GROUND);
                    SetState(State.Wander);
                    break;
                case 4: // ga meo
                    currentZone = Zone.Land;
                    pos = skeAnim.gameObject.transform.localPosition;
                    skeAnim.gameObject.transform.localPosition = new Vector3(pos.x, pos.y, Z_GROUND);
                    SetState(State.Wander);
                    break;
                case 3: // vit trang
                    pos = skeAnim.gameObject.transform.localPosition;
                    // A duck (type 3) already flying to water keeps its zone; otherwise it starts
                    // on the water at water depth.
                    if (!IsState(State.FlyToWater))
                    {
                        currentZone = Zone.Water;
                        SetState(State.Wander);
                        skeAnim.gameObject.transform.localPosition = new Vector3(pos.x, pos.y, Z_WATER);
                    }
                    break;
                }

                // Water birds start on a random water point; all other types start on a random
                // land point.
                RectTransform[] destinationList;
                switch (currentZone)
                {
                case Zone.Water:
                    destinationList = BirdsBankHandler.instance.aWaterPos;
                    break;
                default:
                    destinationList = BirdsBankHandler.instance.aLandPos;
                    break;
                }
                // A zero-duration tween places the bird straight on the chosen point without an
                // animated move.
                twPosition.enabled = false;
                twPosition.from = birdTransform.anchoredPosition;
                twPosition.to = destinationList[Random.Range(0, destinationList.Length)].anchoredPosition;
                twPosition.duration = 0;
                twPosition.ResetToBeginning();
                twPosition.PlayForward();
            }
        } else {
            skeAnim.gameObject.SetActive(false);
        }
	}
	/// <summary>
	/// Moves the due time on by one spawning interval from the bird's constants, e.g. 1000 + 3600 =
	/// 4600, so the egg check in Update stops firing; the egg itself is handed over when the birth
	/// animation ends.
	/// </summary>
	private void LayEgg ()
	{
		Farm.MsgBirdsConst birdConst = UserData.instance.GetBirdConst(birdData.BirdId);
		birdData.SpawningTime += birdConst.SpawningTime;
		nextEggTime = birdData.SpawningTime;

		SetAnim(ANIM_LAY_EGG, false, OnAnimLayEggEnd);
	}
	/// <summary>
	/// Hands the egg to BirdsBankHandler, then sends ducks back to the water and lets the other
	/// types wander again.
	/// </summary>
	private void OnAnimLayEggEnd ()
	{
		BirdsBankHandler.instance.LayEgg (birdData);
		if (birdType == 3) {
			SetState (State.FlyToWater);
		} else {
			SetState (State.Wander);
		}
	}
	// Update is called once per frame
	void Update ()
	{
        if (birdType != 0)
        {
            // Once the bird expires, an egg that was already due is handed over one last time
            // before the bird is hidden.
            if (expireTime == 0 || expireTime < UserData.getServerTimeLong()) {
                if (expireTime > 0 && nextEggTime > 0 && nextEggTime < UserData.getServerTimeLong()) {
                    OnAnimLayEggEnd();
                    nextEggTime = 0;
                }
                birdType = 0;
            }
        }
        if (birdType == 0) {
            skeAnim.gameObject.SetActive(false);
            return;
		}

		// Refreshes the countdown text every frame while the hint is visible.
		UpdateHint ();

		//----------------------------------------
		// Check egg
		//----------------------------------------
		long remainTime = nextEggTime - UserData.getServerTimeLong();

		if (remainTime <= 0) {
			LayEgg ();
		} else {
			if (remainTime <= LAY_EGG_TIME) {
				SetState (State.LayEgg);
			}else if (remainTime <= PREPARE_LAY_EGG_TIME && !IsState (State.LayEgg)) {
				SetState (State.PrepareLayEgg);
			}
		}

		switch (currentState) {
		case State.Idle:
			// Idle lasts more than IDLE_TIME seconds of game time, then wandering starts again
			// from a fresh decision.
			if ((Time.time - lastIdleTime) > IDLE_TIME) {
				SetState (State.Wander);
			}
			break;
		case State.Wander: {
				Vector3 oldPos = skeAnim.gameObject.transform.localPosition;
				Vector3 destination = birdTransform.anchoredPosition;
				switch (currentZone) {
				case Zone.Land:
					// Depth grows with screen height so higher birds sort behind lower ones; e.g.
					// y = -183 on land gives z = 40 + 100 * 0.001 = 40.1.
					skeAnim.gameObject.transform.localPosition = new Vector3 (oldPos.x, oldPos.y, Z_GROUND + (destination.y - BASE_Y) * 0.001f);
					break;
				case Zone.Air:
					skeAnim.gameObject.transform.localPosition = new Vector3 (oldPos.x, oldPos.y, Z_FLY + destination.y * 0.001f);
					break;
				}

				switch (wandererState) {
				case Wanderer.RandomInZone:
					switch (aZoneWanderer) {
					case ZoneWanderer.TakeDecision:
						// The roll is split into bands: 0.4 or more means idle, or landing for a
						// flyer; below 0.2 on land, or below 0.4 in the air, means a zone change;
						// anything else means a plain move.
						float regDice = Random.Range (0f, 1f);
						if (regDice >= DECIDE_IDLE) {
							if (currentZone == Zone.Air) {
								PrepairChangeZone (Zone.Land);
							} else {
								SetState (State.Idle);
							}
						} else {
							if
                            (
                                (currentZone == Zone.Land && regDice < DECIDE_CHANGE_ZONE_AIR_CHANCE) 
                                || 
                                (currentZone == Zone.Air && regDice < DECIDE_IDLE)
                            )
							{
                                lastDecisionIsChangeZone = true;
                                switch (birdType)
                                {
                                // Type 1 has no zone change and just walks instead.
                                case 1:
                                    SetStateZoneWanderer(ZoneWanderer.Move);
                                    break;

                                case 2:
                                    switch (currentZone)
                                    {
                                        case Zone.Land:
                                        ChangeZone(Zone.Air);
                                            break;
                                        case Zone.Air:
                                        // Equal chance of landing on the ground or on a tree.
                                        int nextAirDest = Random.Range(0,2);
                                        if (nextAirDest == 0)
                                        {
                                            PrepairChangeZone(Zone.Land);
                                        }
                                        else
                                        {
                                            PrepairChangeZone(Zone.Tree);
                                        }
                                            break;
                                        case Zone.Tree:
                                        ChangeZone(Zone.Air);
                                            break;
                                    }
                                    break;

                                case 4:
                                    switch (currentZone)
                                    {
                                        case Zone.Land:
                                        ChangeZone(Zone.Air);
                                        break;
                                        case Zone.Air:
                                        int nextAirDest = Random.Range(0,2);
                                        if (nextAirDest == 0)
                                        {
                                            PrepairChangeZone(Zone.Land);
                                        }
                                        else
                                        {
                                            PrepairChangeZone(Zone.Tree);
                                        }
                                        break;
                                        case Zone.Tree:
                                        ChangeZone(Zone.Air);
                                        break;
                                    }

                                    break;
                                // Ducks also just move within their zone.
                                case 3:
                                    SetStateZoneWanderer(ZoneWanderer.Move);
                                    break;
                                }
                            }
							else
							{
								SetStateZoneWanderer (ZoneWanderer.Move);
							}
						}
						break;
					case ZoneWanderer.Move:
						// Starts a new leg each time the last one ends; after the four legs from
						// SetStateZoneWanderer the bird decides again.
						if (!isMoving) {
							if (rerouteTimes > 0) {
								rerouteTimes--;
								// In a tree the speed is zero, so no tween starts and one count is
								// used up per frame, leaving the bird idle for about 300 frames.
								MoveNextDestination (currentZone, OnFinishMoveNormal);
							} else {
								// Take a decision again!
								SetStateZoneWanderer (ZoneWanderer.TakeDecision);
							}
						}
						break;
					case ZoneWanderer.Stand:
						break;
					case ZoneWanderer.MovingToChangeZonePoint:
						break;
					case ZoneWanderer.ChangeZone:
						break;
					}
					break;
				case Wanderer.GoAir:
					break;
				case Wanderer.GoLake:
					break;
				case Wanderer.GoLand:
					break;
				case Wanderer.GoTree:
					break;
				}
			}
			break;
		case State.PrepareLayEgg:
			break;
		case State.LayEgg:
			break;
		}
	}
	/// <summary>
	/// Reached 100 units above a water point after FlyToWater; ChangeZone from Air then drops the
	/// bird those 100 units and OnLanding sets the zone to Water.
	/// </summary>
	private void OnReachWater ()
	{
		Vector3 oldPos = skeAnim.gameObject.transform.localPosition;
		skeAnim.gameObject.transform.localPosition = new Vector3 (oldPos.x, oldPos.y, Z_WATER);
		ChangeZone (Zone.Water);
	}
	/// <summary>
	/// The bird stands at the nest waiting for the egg; it counts as on land at ground depth
	/// whatever zone it was in.
	/// </summary>
	private void OnReachNest ()
	{
		SetState (State.LayEgg);
		currentZone = Zone.Land;
		Vector3 oldPos = skeAnim.gameObject.transform.localPosition;
		skeAnim.gameObject.transform.localPosition = new Vector3 (oldPos.x, oldPos.y, Z_GROUND);
	}

    /// <summary>
    /// Speed and animation follow the zone the bird is in, while the points come from the target
    /// zone passed in; with no points or zero speed (tree), no tween runs and isMoving stays false.
    /// </summary>
    void MoveNextDestination(Zone targetZone, EventDelegate.Callback onFinish)
    {
        float speed;
        switch (currentZone)
        {
        case Zone.Air:
            speed = FLY_SPEED;
            SetAnim(ANIM_FLY, true);
            break;
        case Zone.Land:
            SetAnim(ANIM_WALK, true);
            speed = WALK_SPEED;
            break;
        case Zone.Water:
            SetAnim(ANIM_SWIM, true);
            speed = SWIM_SPEED;
            break;
        default:
            speed = 0;
            break;
        }
        RectTransform[] destinations;
        switch (targetZone)
        {
        case Zone.Land:
            destinations = BirdsBankHandler.instance.aLandPos;
            break;
        case Zone.Air:
            destinations = BirdsBankHandler.instance.aAirPos;
            break;
        case Zone.Water:
            destinations = BirdsBankHandler.instance.aWaterPos;
            break;
        case Zone.Tree:
            destinations = BirdsBankHandler.instance.aTreePos;
            break;
        default:
            destinations = null;
            break;
        }
        if (destinations != null && destinations.Length > 0 && speed > 0)
        {
            isMoving = true;
            twPosition.enabled = false;
            twPosition.SetOnFinished(onFinish);
            twPosition.from = birdTransform.anchoredPosition;
            int dest = Random.Range(0, destinations.Length);
            // A flyer heading for another zone stops 100 units above the point, so the 100-unit
            // landing drop in ChangeZone ends on it.
            if (currentZone == Zone.Air && targetZone != Zone.Air) {
                twPosition.to = new Vector2(destinations[dest].anchoredPosition.x, destinations[dest].anchoredPosition.y + SWIM_SPEED);
            }
            else {
                twPosition.to = destinations[dest].anchoredPosition;
            }
            // Duration is distance over speed: a 600-unit walk at 150 takes 4 seconds.
            twPosition.duration = Vector2.Distance(twPosition.from, twPosition.to) / speed;

            // Negative x scale when moving right turns the skeleton toward its target.
            skeAnim.transform.localScale = new Vector3(twPosition.from.x < twPosition.to.x ? -VERTICAL_CHANGE_GAP : VERTICAL_CHANGE_GAP, SWIM_SPEED, 1f);
            twPosition.ResetToBeginning();
            twPosition.PlayForward();
        }
        else
        {
            isMoving = false;
        }
    }
	public void OnFinishMoveNormal()
	{
		isMoving = false;
	}
    /// <summary>
    /// The bird is now over or at the point for the target zone; the take-off or landing step
    /// follows.
    /// </summary>
    public void OnFinishPrepairChangeZone()
	{
		ChangeZone (targetZone);
	}

	bool IsState (State checkState)
	{
		return currentState == checkState;
	}



	/// <summary>
	/// Runs entry actions only when the state really changes, so calling it every frame with the
	/// same value (as Update does for LayEgg) restarts nothing.
	/// </summary>
	void SetState (State nextState)
	{
		if (currentState != nextState) {
			switch (nextState) {
			case State.Idle:
				lastIdleTime = Time.time;            
				SetIdle();
                break;
            // The bird becomes a flyer and heads to 100 units above a random water point at fly
            // speed; OnReachWater finishes the descent.
            case State.FlyToWater:
                currentZone = Zone.Air;
                    SetAnim(ANIM_FLY, true);
                    twPosition.enabled = false;
                    twPosition.SetOnFinished(OnReachWater);
                    twPosition.from = birdTransform.anchoredPosition;
                RectTransform waterPos = BirdsBankHandler.instance.aWaterPos[Random.Range (0, BirdsBankHandler.instance.aWaterPos.Length)];
                twPosition.to = new Vector2(waterPos.anchoredPosition.x, waterPos.anchoredPosition.y + SWIM_SPEED);
                twPosition.duration = Vector2.Distance(twPosition.from, twPosition.to) / FLY_SPEED;
                    twPosition.ResetToBeginning();
                    twPosition.PlayForward();

                    skeAnim.transform.localScale = new Vector3(twPosition.from.x < twPosition.to.x ? -VERTICAL_CHANGE_GAP : VERTICAL_CHANGE_GAP, SWIM_SPEED, 1f);
                break;
			// The nest is always the first land point; type 1 walks there, the others fly, and
			// ducks also move up to flying depth.
			case State.PrepareLayEgg:
                float speed;
                switch (birdType)
                {
                    case 1:
                        SetAnim(ANIM_WALK, true);
                        speed = WALK_SPEED;
                        break;
                    case 3:
                        SetAnim(ANIM_FLY, true);
                        speed = FLY_SPEED;
                        Vector3 oldPos = skeAnim.gameObject.transform.localPosition;
                        skeAnim.gameObject.transform.localPosition = new Vector3(oldPos.x, oldPos.y, Z_FLY);
                        break;
                    default:
                        SetAnim(ANIM_FLY, true);
                        speed = FLY_SPEED;
                        break;
                }
				twPosition.enabled = false;
					twPosition.SetOnFinished(OnReachNest);
					twPosition.from = birdTransform.anchoredPosition;
				twPosition.to = BirdsBankHandler.instance.aLandPos [0].anchoredPosition;
				float dis = Vector2.Distance (twPosition.from, twPosition.to);
				twPosition.duration = dis / speed;
					twPosition.ResetToBeginning ();
					twPosition.PlayForward ();
                skeAnim.transform.localScale = new Vector3(twPosition.from.x < twPosition.to.x ? -VERTICAL_CHANGE_GAP : VERTICAL_CHANGE_GAP, SWIM_SPEED, 1f);
                break;
			// Puts the bird on the nest at once, in case it was interrupted on the way, and plays
			// a waiting animation.
			case State.LayEgg:
                twPosition.enabled = false;
                twPosition.from = birdTransform.anchoredPosition;
                twPosition.to = BirdsBankHandler.instance.aLandPos[0].anchoredPosition;
                twPosition.duration = 0;
                twPosition.ResetToBeginning();
                twPosition.PlayForward();
                if (birdType == 3)
                {
                    SetAnim(ANIM_WALK, true);
                }
                else
                {
                    SetIdle();
                }
                break;
			// Resets the wander sub-states so the next frame makes a fresh decision.
			case State.Wander:
				SetStateWanderer (Wanderer.RandomInZone);
				SetStateZoneWanderer (ZoneWanderer.TakeDecision);
				break;
			}
			currentState = nextState;
		}
	}

	void SetStateWanderer (Wanderer newState)
	{
		if (wandererState != newState) {
			wandererState = newState;
		}
	}

	void SetStateZoneWanderer (ZoneWanderer newState)
	{
		if (aZoneWanderer != newState) {
			switch (newState) {
			case ZoneWanderer.TakeDecision:
				SetIdle ();
				break;
			// Clearing isMoving and refilling the leg count makes the next Update start the first
			// leg at once.
			case ZoneWanderer.Move:
					isMoving = false;
					rerouteTimes = REROUTE_TIMES_UNTIL_TAKE_DECISION;
				switch (currentZone) {
				case Zone.Air:
                    SetAnim(ANIM_FLY, true);
					break;
				case Zone.Land:
					SetAnim (ANIM_WALK, true);
					break;
				case Zone.Water:
					SetAnim (ANIM_SWIM, true);
					break;
				// A tree stay uses a long count and idle animations instead of a move animation.
				case Zone.Tree:
						rerouteTimes = 300;
						SetIdle();
					break;
				}
				break;
			case ZoneWanderer.ChangeZone:
				break;
			}
			aZoneWanderer = newState;
		}
	}

	/// <summary>
	/// First flies to a random point of the new zone; when that tween ends, ChangeZone does the
	/// take-off or landing.
	/// </summary>
	void PrepairChangeZone (Zone newZone)
	{
		targetZone = newZone;
		SetStateZoneWanderer (ZoneWanderer.MovingToChangeZonePoint);
		MoveNextDestination (targetZone, OnFinishPrepairChangeZone);
	}

	/// <summary>
	/// The tween length is read from the track-0 entry that SetAnim has just set, so the animation
	/// must be set before the duration is read; the vertical 100-unit move then matches the clip's
	/// length.
	/// </summary>
	void ChangeZone (Zone newZone)
	{
		targetZone = newZone;
		if (currentZone != newZone) {
			switch (currentZone) {
			case Zone.Air:
				SetAnim (ANIM_FLY_DOWN, false);
				twPosition.enabled = false;
				twPosition.SetOnFinished (OnLanding);
				twPosition.from = birdTransform.anchoredPosition;
				twPosition.to = new Vector2 (birdTransform.anchoredPosition.x, birdTransform.anchoredPosition.y - SWIM_SPEED);
				twPosition.duration = skeAnim.state.GetCurrent (0).endTime;
				twPosition.ResetToBeginning ();
				twPosition.PlayForward ();
				break;
			case Zone.Land:
				if (newZone == Zone.Air) {
					SetAnim (ANIM_FLY_UP, false);
					twPosition.enabled = false;
					twPosition.SetOnFinished (OnTakeOff);
					twPosition.from = birdTransform.anchoredPosition;
					twPosition.to = new Vector2 (birdTransform.anchoredPosition.x, birdTransform.anchoredPosition.y + SWIM_SPEED);
					twPosition.duration = skeAnim.state.GetCurrent (0).endTime;
					twPosition.ResetToBeginning ();
					twPosition.PlayForward ();
				     }
                else if (newZone == Zone.Tree)
                {
                    SetAnim(ANIM_FLY_UP, false);
                    twPosition.enabled = false;
                    twPosition.SetOnFinished(OnTakeOff);
                    twPosition.from = birdTransform.anchoredPosition;
                    twPosition.to = new Vector2(birdTransform.anchoredPosition.x, birdTransform.anchoredPosition.y + SWIM_SPEED);
                    twPosition.duration = skeAnim.state.GetCurrent(0).endTime;
                    twPosition.ResetToBeginning();
                    twPosition.PlayForward();
                }
				break;
            case Zone.Tree:
                SetAnim(ANIM_FLY_UP, false);
                twPosition.SetOnFinished(OnTakeOff);
                twPosition.enabled = false;
                twPosition.from = birdTransform.anchoredPosition;
                twPosition.to = new Vector2(birdTransform.anchoredPosition.x, birdTransform.anchoredPosition.y + SWIM_SPEED);
                twPosition.duration = skeAnim.state.GetCurrent(0).endTime;
                twPosition.ResetToBeginning();
                twPosition.PlayForward();
                break;
        }
			// The wanderer waits in ChangeZone until OnLanding or OnTakeOff runs.
			SetStateZoneWanderer (ZoneWanderer.ChangeZone);
		}
	}

	/// <summary>
	/// Commits the target zone and its depth, then rests in Idle; the Move sub-state set here is
	/// replaced by a fresh decision when Idle ends and Wander restarts.
	/// </summary>
	void OnLanding ()
	{
		Vector3 oldPos = skeAnim.gameObject.transform.localPosition;
		currentZone = targetZone;
        if (currentZone == Zone.Tree) {
            skeAnim.gameObject.transform.localPosition = new Vector3(oldPos.x, oldPos.y, Z_ON_BRANGE);
        } else if (currentZone == Zone.Water) {
            skeAnim.gameObject.transform.localPosition = new Vector3(oldPos.x, oldPos.y, Z_WATER);
        } else {
		skeAnim.gameObject.transform.localPosition = new Vector3 (oldPos.x, oldPos.y, Z_GROUND);
        }
        isMoving = false;
		SetState (State.Idle);
		SetStateZoneWanderer (ZoneWanderer.Move);
	}

	/// <summary>
	/// Commits the target zone with branch depth for a tree or flying depth for anything else, then
	/// starts wandering legs there.
	/// </summary>
	void OnTakeOff ()
	{
		Vector3 oldPos = skeAnim.gameObject.transform.localPosition;
		currentZone = targetZone;
        if (currentZone == Zone.Tree) {
            skeAnim.gameObject.transform.localPosition = new Vector3(oldPos.x, oldPos.y, Z_ON_BRANGE);
        } else {
		skeAnim.gameObject.transform.localPosition = new Vector3 (oldPos.x, oldPos.y, Z_FLY);
        }
        isMoving = false;
		SetStateZoneWanderer (ZoneWanderer.Move);
	}

	/// <summary>
	/// Plays the clip on track 0 and passes the callback along with it; resetting to the setup pose
	/// keeps bone changes from the previous clip out of the new one.
	/// </summary>
	void SetAnim (string animID, bool loop = false, Callback OnDoneAnim = null)
    {
        if (skeAnim != null && skeAnim.state != null)
        {
            skeAnim.state.SetAnimation(0, animID, loop, OnDoneAnim, 0f);
            skeAnim.skeleton.SetToSetupPose();
        }
	}

	/// <summary>
	/// Picks one of three idle clips with equal chance and passes itself as the done callback, so
	/// idle clips keep chaining until another animation replaces them.
	/// </summary>
	void SetIdle ()
	{
		string animID;
		int dice = Random.Range (0, 3);
		if (dice == 0) {
			animID = ANIM_IDLE_1;
		} else if (dice == 1) {
			animID = ANIM_IDLE_2;
		} else {
			animID = ANIM_IDLE_3;
		}
        SetAnim(animID, false, SetIdle);
	}

	/// <summary>
	/// Toggles the egg-countdown hint and, when shown, hides it again after 3 seconds.
	/// </summary>
	public void OnClickBird ()
	{
		Debug.Log ("ONCLICK " + birdData.BirdId);
		isHintOn = !isHintOn;
		hintObject.SetActive (isHintOn);
		if (isHintOn) {
			UpdateHint ();
			Invoke ("HideHint", 3);
		}
	}

	/// <summary>
	/// Past-due times show as zero; the number of seconds replaces the "&lt;time&gt;" placeholder
	/// in the localized text.
	/// </summary>
	private void UpdateHint ()
	{
		if (isHintOn) {
			float remainTime = nextEggTime - UserData.getServerTimeLong ();
            if (remainTime <= 0) remainTime = 0;
			textMesh.text = ResourceManager.getText ("hint_next_egg", Languages.Package.INGAME, Languages.Lang.NONE).Replace ("<time>", Utils.ConvertSecondToString ((int)remainTime, TIME_FORMAT.FULL));
		}
	}

	/// <summary>
	/// Clears the flag as well, so the next click shows the hint again instead of toggling it off.
	/// </summary>
	private void HideHint ()	
	{
		hintObject.SetActive (false);
		isHintOn = false;
	}
}
