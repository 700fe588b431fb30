using UnityEngine;

// the pet walking in the garden: it rests, then walks to one of its points; a hungry pet sits and waits
public class SimpleFSM : MonoBehaviour
{
	public enum State
	{
		IDLE,
		WALK,
		HUNGRY,
	}

	public SkeletonAnimation anim;
	public float speed = 1f;
	public float idleTime = 4f;

	public State state = State.IDLE;
	// 0 dog, 1 cat, 2 penguin
	public int petType;

	GameObject[] points;
	bool isHungry;
	float stateTime;
	Vector3 target;

	public void setPointList(GameObject[] list)
	{
		points = list;
	}

	public void SetPetType(int type)
	{
		petType = type;
		resetAnimDog();
	}

	public void setHungryState(bool hungry)
	{
		if (isHungry == hungry)
		{
			return;
		}
		isHungry = hungry;
		resetAnimDog();
	}

	// back to the start of the state the pet is in now (after a skin or data change)
	public void resetAnimDog()
	{
		ChangeState(isHungry ? State.HUNGRY : State.IDLE);
	}

	void ChangeState(State newState)
	{
		state = newState;
		stateTime = 0;
		if (anim == null || anim.state == null)
		{
			return;
		}
		anim.skeleton.SetToSetupPose();
		switch (state)
		{
		case State.HUNGRY:
			anim.state.SetAnimation(0, "act_hungry", true);
			break;
		case State.WALK:
			anim.state.SetAnimation(0, "act_walk", true);
			break;
		default:
			anim.state.SetAnimation(0, "act_idle", true);
			break;
		}
	}

	void Update()
	{
		stateTime += Time.deltaTime;
		if (state == State.IDLE && stateTime >= idleTime && points != null && points.Length > 0)
		{
			GameObject point = points[Random.Range(0, points.Length)];
			if (point != null)
			{
				target = point.transform.position;
				target.z = transform.position.z;
				ChangeState(State.WALK);
			}
		}
		else if (state == State.WALK)
		{
			Vector3 pos = transform.position;
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Abs(scale.x) * (target.x < pos.x ? -1 : 1);
			transform.localScale = scale;
			transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
			if (transform.position == target)
			{
				ChangeState(State.IDLE);
			}
		}
	}
}
