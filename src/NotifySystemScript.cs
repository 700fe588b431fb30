using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// The system message line of the HUD: each pushed message shows until its end time, the highest priority first.
public class NotifySystemScript : MonoBehaviour
{
	class Message
	{
		public string text;
		public Vector2 offset;
		public int endTime;
		public int priority;
	}

	private static NotifySystemScript m_Instance;

	public GameObject container;
	public Text messageText;

	private List<Message> messages = new List<Message>();
	private Message current;

	void Awake()
	{
		m_Instance = this;
		container.SetActive(false);
	}

	public static NotifySystemScript GetInstance()
	{
		return m_Instance;
	}

	void Update()
	{
		int now = UserData.getServerTime();
		messages.RemoveAll(m => m.endTime < now);
		Message next = null;
		foreach (Message m in messages)
		{
			if (next == null || m.priority > next.priority)
			{
				next = m;
			}
		}
		if (next != current)
		{
			current = next;
			if (current != null)
			{
				messageText.text = current.text;
				messageText.rectTransform.anchoredPosition = current.offset;
			}
			container.SetActive(current != null);
		}
	}

	// offsetX/offsetY place the text in its line; the message goes away at endTime (server time)
	public void pushMessage(string text, int offsetX, int offsetY, int endTime, int priority)
	{
		Message m = new Message();
		m.text = text;
		m.offset = new Vector2(offsetX, offsetY);
		m.endTime = endTime;
		m.priority = priority;
		messages.Add(m);
	}

	public void hideAll()
	{
		messages.Clear();
		current = null;
		container.SetActive(false);
	}
}
