using Farm;
using UnityEngine;

// an item taken out of the mystery chest: its icon and amount jump out of the chest
public class ItemChestFlyOut : MonoBehaviour
{
	public SpriteRenderer icon;
	public TextMesh txtAmount;
	public TweenPosition tweenFly;

	public void Fly(MsgItem item)
	{
		gameObject.SetActive(true);
		ResourceManager.getSprite(item, ref icon);
		txtAmount.text = "x" + Utils.convertNumberToStringWithCommas(item.Amount);
		tweenFly.ResetToBeginning();
		tweenFly.PlayForward();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Reset()
	{
		tweenFly.ResetToBeginning();
		Hide();
	}
}
