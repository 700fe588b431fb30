using UnityEngine;
using UnityEngine.UI;

// The short message that shows over the game for a moment ("not enough gold", "payment not available" ...).
public class NotifyController : MonoBehaviour
{
	public const float SHOW_TIME = 2f;

	public static NotifyController instance;

	public GameObject container;
	public Text messageText;

	void Awake()
	{
		instance = this;
		container.SetActive(false);
	}

	public static new void print(string message)
	{
		Debug.Log("Notify: " + message);
		if (instance != null)
		{
			instance.Show(message);
		}
	}

	// the message is the text with this id
	public static void printID(string textID)
	{
		print(ResourceManager.getText(textID, Languages.Package.INGAME, Languages.Lang.NONE));
	}

	void Show(string message)
	{
		messageText.text = message;
		container.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", SHOW_TIME);
	}

	void Hide()
	{
		container.SetActive(false);
	}
}
