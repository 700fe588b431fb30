using UnityEngine;
using UnityEngine.UI;

// a fixed label: its Text shows the text of key in the current language
public class HandleMutilLanguagesItem : MonoBehaviour
{
	public string key = string.Empty;

	void OnEnable()
	{
		Text label = GetComponent<Text>();
		if (label != null && key != string.Empty)
		{
			label.text = ResourceManager.getText(key);
		}
	}
}
