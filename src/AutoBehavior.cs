/*
 * Drives an automatic garden pet that travels between coin slots and picks up coins, run as a
 * state machine fed by Update and by tween completions. Start builds posList, with home at index 0
 * and then one position per slot, and infoEdge, an adjacency list over the same indices.
 * SearchNearestSlot does a breadth-first search over infoEdge and returns the first hop toward the
 * nearest slot with coins. SetState starts each state's action, usually a TweenPosition move, and
 * TweenMovePos schedules updateFinishTween for when that move ends, which picks the next state
 * from the stored one. UpdateState runs every frame after the startup delay, checks hunger and
 * leaves IDLE when a target appears.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AutoBehavior : MonoBehaviour {

	public TweenPosition tweenPos;
	public PetGardenBehavior pet;
	public PetautoStatus petStatus;

	public int startupDelayTime = 2;
	/// <summary>
	/// Server time before which Update does not advance the state machine; Start sets it to the
	/// current server time plus startupDelayTime.
	/// </summary>
	private int startTime;

	/// <summary>
	/// Index into posList of the pet's current node; 0 is home, and slot n maps to getListSlots()[n
	/// - 1].
	/// </summary>
	private int curslot = 0;

	public enum State
	{
		NONE = 0,
		IDLE,					// do nothing except playingRandomAnimation 
		FLY_UP,					// fly up
		MOVE,					// moving to target
		MOVE_RANDOM,			// moving to random target
		PICK,					// pick coin
		FLY_DOWN,				// fly down
		HUNGRY,					// hungry
		HAPPY, 					// happy
	}

	/// <summary>
	/// Either 1 or -1; written into localScale.x to face the pet and passed to the search as the
	/// starting heading.
	/// </summary>
	private int direction = 1;

	/// <summary>
	/// Adjacency list indexed like posList; each entry is {neighbour, facing}, the facing to use
	/// when moving to that neighbour.
	/// </summary>
	private List<List<int[]>> infoEdge;
	public List<Vector3> posList;

	public static AutoBehavior _instance;

	void Awake ()
	{
		AutoBehavior._instance = this;
	}

	void Start () {
		startTime = UserData.getServerTime () + startupDelayTime;

		infoEdge = new List<List<int[]>> ();

		Vector3 tmppos = transform.localPosition;
		originalPosition = tmppos;

		posList = new List<Vector3>(){tmppos};

		float begpX = GardenManager.instance.BeginPosition.position.x;
        float begpY = GardenManager.instance.BeginPosition.position.y - 1;
        float currX = GardenManager.instance.SpacePosition.position.x - GardenManager.instance.BeginPosition.position.x;
        float currY = GardenManager.instance.SpacePosition.position.y - GardenManager.instance.BeginPosition.position.y;
        // tile index
        var index = 0;
        for(int lineId = 0; lineId < GardenManager.SLOT_DISTRIBUTION.Length; lineId ++) {
            for(int tileId = 0; tileId < GardenManager.SLOT_DISTRIBUTION[lineId]; tileId ++){
                // Odd rows shift left by half a step; e.g. with currX 2, row 1 tile 2 lands at
                // begpX + 4 - 1. Z gets more negative with each row.
                posList.Add(new Vector3(begpX + tileId * currX - (lineId % 2 == 0 ? 0 : currX/2), begpY + lineId * currY, -1.1f * (lineId + 1)));
                index ++;
            }
        }

		// Seventeen nodes, the same size as the visited array in SearchNearestSlot, so node
		// indices must stay below 17 or the lookups throw.
		for(int i = 0; i < 17; i ++) {
			infoEdge.Add(new List<int[]>());
		}

		index = 1;
		var lastslotId = 1;
		var initLastSlot = 1;

		for(int lineId = 0; lineId < GardenManager.SLOT_DISTRIBUTION.Length; lineId ++) {
			lastslotId = index;
            for(int tileId = 0; tileId < GardenManager.SLOT_DISTRIBUTION[lineId]; tileId ++){
            	
				if(tileId != GardenManager.SLOT_DISTRIBUTION[lineId] - 1) {
            		//nextright
            		AddBothEdge(index, index + 1, 1, true);
				} else {
					initLastSlot = index;
				}

            	// Row 0 tiles link to two tiles in row 1, index + rowLength and the one after it;
            	// e.g. with 5 tiles in row 0, tile 3 links to 8 and 9.
            	if(lineId == 0) {
            		//upnext
            		AddBothEdge(index, index + GardenManager.SLOT_DISTRIBUTION[lineId], -1);
            		//upprev
            		AddBothEdge(index, index + GardenManager.SLOT_DISTRIBUTION[lineId] + 1, 1);
            	}

            	// Row 2 links back to row 1 the same way, so row 1 gets its edges only from rows 0
            	// and 2.
            	if(lineId == 2) {
            		//upnext
            		AddBothEdge(index, index - GardenManager.SLOT_DISTRIBUTION[lineId-1], -1);
            		//upprev
            		AddBothEdge(index, index - GardenManager.SLOT_DISTRIBUTION[lineId-1] + 1, 1);
            	}

				index ++;
            }

            // Home connects to the last tile of row 0; with reverseDirect false both directions
            // store the same facing.
            if(lineId == 0) {
            	AddBothEdge(0, initLastSlot, -1, false);
            }
        }

        SetState(State.NONE);
		
	}

	public void UsePet (int id)
	{
		pet.gameObject.SetActive (true);
		pet.SwitchPet (id);
		pet.AnimTimeScale = UserData.instance.GetAutoPet (id).Speed / 10f;

		ResetState ();

		SetState (State.IDLE);
	}

	void ResetState ()
	{
		pet.SetEnableHungryNotify (false);
		transform.position = GardenManager.instance.AutoPetPosition.transform.position;
		tweenPos.enabled = false;

		direction = 1;
		curslot = 0;

		isInRandomMove = false;
	}

	public void DisablePet ()
	{
		this.gameObject.SetActive (false);
	}

	public void EnablePet ()
	{
		this.gameObject.SetActive (true);
	}

	void AddEdge(int from, int to, int direct) {
		infoEdge[from].Add(new int[]{to, direct * -1});
	}

	/// <summary>
	/// With reverseDirect true the return edge gets the opposite facing; e.g. AddBothEdge(1, 2, 1)
	/// stores {2, -1} on node 1 and {1, 1} on node 2.
	/// </summary>
	void AddBothEdge(int from, int to, int direct, bool reverseDirect = true) {
		AddEdge(from, to, direct);
		AddEdge(to, from, (reverseDirect ? -1 : 1) * direct);
	}

	/// <summary>
	/// Returns {node, facing} for the first hop from cslot toward the nearest slot with coins on
	/// its floor, or cslot itself when it already has coins, and null when the queue empties with
	/// no match. Queued tasks carry their first hop in elements 2 and 3. From home (cslot 0) the
	/// search starts at slot 5, and that is the hop returned. It also sets pet.enableSpeedPick,
	/// which TweenMovePos reads.
	/// </summary>
	int[] SearchNearestSlot(int cslot, int direction, bool includeinitp = false, bool useRandom = false) {
		
		// A random search made after idleCheckPlayed is set returns {-1, -1}, which MoveToTarget
		// treats as the way home.
		if (useRandom && idleCheckPlayed) {
			return new int[]{-1, -1};
		}

		pet.enableSpeedPick = !includeinitp;

		var succ = false;
		var visited = new bool[17];
		var numVisited = 0;

		for(int i = 0; i < visited.Length; i ++) {
			visited[i] = false;
		}

		if(!includeinitp) {
			visited[0] = true;
			numVisited ++;
		}

		//first slot
		var hpcslot = cslot == 0 ? 5 : cslot;

		Queue Q = new Queue();
		if(cslot != 0) {
			Q.Enqueue(new int[]{hpcslot, direction});
			visited[hpcslot] = true;
			numVisited ++;
		} else {
			Q.Enqueue(new int[]{hpcslot, direction, hpcslot, direction});
		}

		// Each pass of the inner loop drains one BFS level, counted by breakpoint, so nearer nodes
		// are tested before farther ones.
		while(!succ) {
			if(Q.Count == 0) {
				succ = true;
			}

			var breakpoint = Q.Count;
			for(int i = 0; i < breakpoint; i ++) {
				//first slot

				int[] task = (int[]) Q.Dequeue();
				int node = task[0];
				int dir = task[1];
				// In random mode each dequeued node has a one-in-five chance to be the stop.
				int number1 = UnityEngine.Random.Range(0, 5);
                bool moveToIsland = number1 == 0;
                if (useRandom && number1 == 0)
                {
                    moveToIsland = true;
                }

				var _slot = node > 0 ? GardenManager.instance.getListSlots()[node - 1] : null;
				
				// Random mode stops on a lucky roll or once every node is visited; normal mode
				// stops at the first slot with coins on its floor.
				if(useRandom && (moveToIsland || numVisited == visited.Length) || !useRandom && (node == 0 || (_slot != null && _slot.goldStack.getCurrentCoinOnFloor() > 0))) {
					cslot = node;
					direction = dir;
					// Tasks of length 4 report the first hop instead of the node found, so the pet
					// advances one edge per move.
					if(task.Length == 4) {
						cslot = task[2];
						direction = task[3];
					}

					succ = true;
					return new int[]{cslot, direction};
				}

				var arr = infoEdge[node];
				for (int j = 0; j < arr.Count; j++)
				{
				 	var next = arr[j];
				 	var _v = visited[next[0]];
				 	if(!_v) {
					 	//success at first: move to the farthest cloud

				 		if(task.Length == 2) {
				 			Q.Enqueue(new int[]{next[0], next[1], next[0], next[1]});
				 		} else {
				 			Q.Enqueue(new int[]{next[0], next[1], task[2], task[3]});
				 		}
				 		visited[next[0]] = true;
				 		numVisited ++;
				 	}
				}
			}
		}

		// Reached when the queue runs out, meaning no slot with coins is reachable.
		return null;
	}

	// Update is called once per frame
	void Update () {
		if (UserData.instance.HasPetAuto ()) {
			// Switches in the current auto pet whenever the shown one is hidden or differs from
			// the chosen one; UsePet restarts it from home in IDLE.
			if (pet.gameObject.activeSelf == false || (pet.idpet != UserData.instance.curPetAuto.Id))
				UsePet (UserData.instance.curPetAuto.Id);
			if (startTime < UserData.getServerTime ()) {
				UpdateState ();
			}
		}
	}


	/// <summary>
	/// Only probes for a coin target; it updates direction and facing but leaves curslot alone.
	/// </summary>
	bool HasTarget ()
	{
		var ret = SearchNearestSlot (curslot, direction);
		if (ret != null) {
			direction = ret [1];
			transform.localScale = new Vector3 (direction, 1, 1);
			return true;
		} 

		return false;
	}

	void MoveToTarget (bool moveRandom = false)
	{
		var ret = moveRandom ? SearchNearestSlot (curslot, direction, true, true) : SearchNearestSlot (curslot, direction);
		if (ret != null) {
			Vector3 pos;
			if (ret [0] == -1) {
				// Move back home
				pos = originalPosition;
				// Face toward home: 1 when home lies to the left of the pet.
				direction = originalPosition.x < transform.localPosition.x ? 1 : -1;
			} else {
				curslot = ret [0];
				direction = ret [1];

				pos = posList [curslot];
			}
			transform.localScale = new Vector3 (direction, 1, 1);
			// Flying pets travel 1.5 units above the slot, the same height playFlyUp rises by.
			MoveTo (pos.x, pos.y + (pet.CanFly () ? 1.5f : 0), pos.z);
		} else {
			// No reachable coins: flying pets descend first, others go straight to IDLE.
			if (pet.CanFly ()) {
				SetState (State.FLY_DOWN);
			} else {
				SetState (State.IDLE);
			}
		}
	}

	private int timeToMoveRandom;
	private bool isInRandomMove;
	private Vector3 originalPosition;
	public void updateFinishTween ()
	{
		// Runs through Invoke from TweenMovePos once a tween has had time to end; the stored state
		// decides what comes next.
		switch (state) {
		case State.IDLE:
			// after idle do random idle animation
			pet.playIdleRandom ();
			break;
		case State.FLY_UP:
			finishFlyUp ();
			break;
		case State.MOVE:
			stoppedMoving ();
			break;
		case State.FLY_DOWN:
			finishFlyDown ();
			break;
		case State.MOVE_RANDOM:
			if (HasTarget ()) {
				isInRandomMove = false;

				if (pet.CanFly ()) {
					SetState (State.FLY_UP);
				} else {
					SetState (State.MOVE);
				}
			} else {
				// One chance in ten to stop wandering and return to rest; otherwise another random
				// move.
				if (UnityEngine.Random.Range (0, 10) == 0) {
					// Back home
					isInRandomMove = false;

					if(pet.CanFly()) {
						SetState(State.FLY_DOWN);
					} else {
						SetState(State.IDLE);
					}
				} else {
					MoveToTarget (true);
				}
			}

			break;
		default:
			return;
		}
	}

	public void stoppedMoving ()
	{
		// Called when a MOVE tween ends; searching again from the new slot moves the pet one hop
		// per tween.
		var ret = SearchNearestSlot (curslot, direction);

		if (ret != null) {
			// The search returns the current slot only when it holds coins, so the pet picks here.
			if (ret [0] == curslot) {
				SetState (State.PICK);

				// Pet play pick coin
				pet.playPick ();

				// The slot list is zero-based while node 0 is home, hence the minus one.
				var slot = GardenManager.instance.getListSlots () [curslot - 1];
				if (slot != null) {
					slot.PetPickCoin ();
				}
			} else {
				MoveToTarget ();
			}
		}  else if (pet.CanFly ()) {
            // Back home
            SetState (State.FLY_DOWN);
		} else {
			SetState (State.IDLE);
		}
	}

	public void finishFlyUp ()
	{
		if (isInRandomMove) {
			SetState (State.MOVE_RANDOM);
		} else {
			SetState (State.MOVE);
		}
	}

	public void finishPick ()
	{
		// Check if there is any next coin we can move to
		SetState (State.MOVE);
	}

	public void finishHappy ()
	{
		SetState (State.IDLE);
	}

	public void finishFlyDown ()
	{
		SetState (State.IDLE);
	}

	public void playFlyUp ()
	{
		TweenMovePos (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z,
			transform.localPosition.x, transform.localPosition.y + 1.5f, transform.localPosition.z);
		pet.playMove (true);
	}

	public void playFlyDown ()
	{
		TweenMovePos (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z,
			transform.localPosition.x, transform.localPosition.y - 1.5f, transform.localPosition.z);

		pet.playMove (false);
	}

	public void MoveTo (Vector3 pos)
	{
		MoveTo (pos.x, pos.y, pos.z);
	}

	public void MoveTo (float tox, float toy, float toz)
	{
		TweenMovePos (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z, tox, toy, toz);

		pet.playMove (false);
	}

	public void TweenMovePos (float initx, float inity, float initz, float tox, float toy, float toz)
	{
		tweenPos.enabled = true;
		tweenPos.from.x = initx;
		tweenPos.from.y = inity;
		tweenPos.from.z = initz;
		tweenPos.to.x = tox;
		tweenPos.to.y = toy;
		tweenPos.to.z = toz;

		var dist = Vector3.Distance (tweenPos.to, tweenPos.from);
		// The boost applies only when the last search excluded home; e.g. distance 3 with
		// AnimTimeScale 2 gives 3 / 10 = 0.3 seconds, and 3 seconds without it.
		var speedScale = pet.enableSpeedPick ? pet.AnimTimeScale * 5f : 1f;
		tweenPos.duration = dist / speedScale;

		tweenPos.ResetToBeginning ();
		tweenPos.PlayForward ();

		// The extra 0.01 s lets the tween finish before updateFinishTween acts on the new
		// position.
		Invoke ("updateFinishTween", tweenPos.duration + 0.01f);
	}

	void onClickAuto ()
	{
		// With exactly one auto pet: show its status when fed, feed it when the amount check
		// passes, or else open the shop, scrolled to a gold or diamond listing if one exists.
		// Otherwise open the auto pet panel.
		if (UserData.instance.HasPetAuto () && UserData.instance.listPetAuto.Pets.Count == 1) {
			if (!UserData.instance.PetIsHungry (UserData.instance.curPetAuto.Id)) {
				petStatus.show ();
			} else if (UserData.instance.isEnoughtAmount (17, 3, 1, false)) {
				UserData.instance.sendRequestFeedAutoPet (UserData.instance.curPetAuto.Id, UserData.instance.PetIndex (UserData.instance.curPetAuto.Id), 3);
			} else {
				var item = UserData.instance.getShopItem (17, 3, Farm.MoneyType.USE_GOLD, 1);
				if (item == null) {
					item = UserData.instance.getShopItem (17, 3, Farm.MoneyType.USE_DIAMOND, 1);
				}
				if (item != null) {
					Global.shopControl.scrollToItemId = item.Id;
				}
				Global.shopControl.onClick_Support ();
			}
		} else {
			Global.uiPetAuto.show ();
		}
	}

	/// <summary>
	/// Entering or leaving hunger resets the pet to its rest position before switching to HUNGRY or
	/// HAPPY.
	/// </summary>
	private void CheckHungry ()
	{
		if (pet.IsHungry ()) {
			if (state != State.HUNGRY) {
				ResetState ();

				SetState (State.HUNGRY);
			}
		} else {
			if (state == State.HUNGRY) {
				ResetState ();

				SetState (State.HAPPY);
			}
		}
	}

	private State state = State.IDLE;

	/// <summary>
	/// Stores the state and starts its action at once; PICK does nothing here because stoppedMoving
	/// starts the pick animation and slot pickup.
	/// </summary>
	private void SetState (State st)
	{
		state = st;

		switch (st) {
		case State.IDLE:
			timeToMoveRandom = UserData.getServerTime () + 5;
			pet.playIdleRandom ();
			break;
		case State.FLY_UP:
			playFlyUp ();
			break;
		case State.MOVE:
			MoveToTarget ();
			break;
		case State.MOVE_RANDOM:
			MoveToTarget (true);
			break;
		case State.PICK:
			break;
		case State.FLY_DOWN:
			playFlyDown ();
			break;
		case State.HUNGRY:
			pet.SetEnableHungryNotify (true);
			pet.playHungry ();
			break;
		case State.HAPPY:
			pet.SetEnableHungryNotify (false);
			pet.playHappy ();
			break;
		default:
			return;
		}
	}

	private float count = 0.0f;

	private State lastState = State.NONE;

	private void UpdateState ()
	{
		// Stall guard: adds 0.05 per update while a non-IDLE state is unchanged, so after about
		// 120 updates the pet is forced back to IDLE. MOVE_RANDOM with no coin target does not
		// count.
		if (state == lastState && state != State.IDLE) {
			if (state != State.MOVE_RANDOM || HasTarget()) {
				count += 0.05f;
			} else {
				count = 0;
			}

			if (count > 6) {
				SetState (State.IDLE);
				count = 0;
			}
		} else {
			lastState = state;
			count = 0;
		}

		CheckHungry ();

		switch (state) {
		case State.IDLE:
			if (HasTarget ()) {
                idleCheckPlayed = false;

				if (pet.CanFly ()) {
					SetState (State.FLY_UP);
				} else {
					SetState (State.MOVE);
				}
			} else if (!idleCheckPlayed) {
				idleCheckPlayed = true;

				isInRandomMove = true;

				if (pet.CanFly ()) {
					SetState (State.FLY_UP);
				} else {
					SetState (State.MOVE_RANDOM);
				}
			}
			break;
		case State.FLY_UP:
			break;
		case State.MOVE:
			break;
		case State.PICK:
			break;
		case State.FLY_DOWN:
			break;
		default:
			return;
		}
	}

    /// <summary>
    /// True once the pet has wandered since it last found a coin target; it also makes random
    /// searches head home.
    /// </summary>
    bool idleCheckPlayed = false;
}
