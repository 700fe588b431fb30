/*
 * Walks four Spine silhouette characters back and forth with TweenPosition. Update starts at most
 * one idle character every one to four real-time seconds. Starting a character mirrors its scale
 * and plays its tween forward or reversed. OnDoneMovingN marks character N idle, reverses its next
 * direction and hides it, so Update can start it again.
 */
using UnityEngine;

public class ShadowCharsHandler : MonoBehaviour {

	public SkeletonAnimation[] chars;
	/// <summary>
	/// Indexed in step with chars, so chars needs at least four entries.
	/// </summary>
	private bool[] movingLeft = new bool[4];
	private bool[] movingDone = new bool[4];

	private float nextMoveTime;
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < movingLeft.Length; i++)
		{
			movingLeft[i] = false;
			movingDone[i] = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// nextMoveTime starts at 0, so a character starts on the first frame; real time ignores
		// Time.timeScale.
		if (nextMoveTime < Time.realtimeSinceStartup)
		{
			// The integer Random.Range excludes its maximum, so the delay is 1 to 4 whole seconds.
			nextMoveTime = Time.realtimeSinceStartup + Random.Range(1, 5);
			for (int i = 0; i < movingLeft.Length; i++)
			{
				if (movingDone[i])
				{
					SkeletonAnimation target = chars[i];
					target.gameObject.SetActive(true);
					movingDone[i] = false;
					TweenPosition tween = target.gameObject.GetComponent<TweenPosition>();
					// Negating x mirrors the character, so each trip faces the opposite way from
					// the last.
					target.transform.localScale = new Vector3(target.transform.localScale.x * -1f, target.transform.localScale.y, target.transform.localScale.z);
					// Gives a duration of 8 to 11 whole seconds.
					tween.duration = Random.Range(8, 12);
					if (movingLeft[i])
						tween.PlayReverse();
					else
						tween.PlayForward();
					// Stops after the first idle character, so at most one starts per interval.
					break;
				}
			}
		}
	}

	public void OnDoneMoving0()
	{
		movingDone[0] = true;
		movingLeft[0] = !movingLeft[0];
		chars[0].gameObject.SetActive(false);
	}

	public void OnDoneMoving1()
	{
		movingDone[1] = true;
		movingLeft[1] = !movingLeft[1];
		chars[1].gameObject.SetActive(false);
	}

	public void OnDoneMoving2()
	{
		movingDone[2] = true;
		movingLeft[2] = !movingLeft[2];
		chars[2].gameObject.SetActive(false);
	}

	public void OnDoneMoving3()
	{
		movingDone[3] = true;
		movingLeft[3] = !movingLeft[3];
		chars[3].gameObject.SetActive(false);
	}
}
