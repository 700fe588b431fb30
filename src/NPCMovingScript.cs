using UnityEngine;

// The NPC that walks in (m_TweenPos forward) to bring a dialog and walks out again (reverse).
public class NPCMovingScript : MonoBehaviour
{
	private static NPCMovingScript m_Instance;

	public TweenPosition m_TweenPos;

	private bool m_IsShow;

	void Awake()
	{
		m_Instance = this;
	}

	public static NPCMovingScript GetInstance()
	{
		return m_Instance;
	}

	public void Show()
	{
		CancelInvoke("Deactive");
		m_TweenPos.gameObject.SetActive(true);
		m_TweenPos.ResetToBeginning();
		m_TweenPos.PlayForward();
		m_IsShow = true;
	}

	public void Hide()
	{
		m_TweenPos.PlayReverse();
		m_IsShow = false;
		Invoke("Deactive", m_TweenPos.duration);
	}

	public bool IsShow()
	{
		return m_IsShow;
	}

	void Deactive()
	{
		m_TweenPos.gameObject.SetActive(false);
	}
}
