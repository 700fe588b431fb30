using UnityEngine;
using UnityEngine.UI;

// One of the items a mystery chest may give (its lucky gifts).
public class MC_LuckyItemHandler : MonoBehaviour
{
	public Image icon;

	public void Init(int category, int type)
	{
		gameObject.SetActive(true);
		ResourceManager.getSprite(category, type, ref icon);
	}
}
