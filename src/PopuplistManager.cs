using UnityEngine;
using System.Collections.Generic;

// The popups open now, in the order they opened (each screen adds its id when it shows and removes it when it hides).
public class PopuplistManager : MonoBehaviour
{
	private List<int> openPopups = new List<int>();

	void Awake()
	{
		Global.popupList = this;
	}

	public void AddPopup(int id)
	{
		openPopups.Remove(id);
		openPopups.Add(id);
	}

	public void RemovePopup(int id)
	{
		openPopups.Remove(id);
	}

	// the popup opened last, 0 when none is open
	public int GetLastpopup()
	{
		if (openPopups.Count == 0)
		{
			return 0;
		}
		return openPopups[openPopups.Count - 1];
	}
}
