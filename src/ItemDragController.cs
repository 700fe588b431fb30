using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// an item of the focus picker (a seed or a pot the player has): dragging it onto a pot plants the seed or puts the pot there
public class ItemDragController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Image icon;
	public Text txtAmount;

	public int cat;
	public int type;
	public int price;
	public long amount;

	public void init(int cat_, int type_, long amount_, int price_)
	{
		cat = cat_;
		type = type_;
		price = price_;
		ResourceManager.getSprite(cat, type, ref icon);
		amount = 0;
		updateAmount(amount_);
	}

	public void updateAmount(long delta)
	{
		amount += delta;
		txtAmount.text = Utils.convertNumberToStringWithCommas(amount);
		gameObject.SetActive(amount > 0);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (amount > 0)
		{
			Global.focus.StartDrag(this);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		Global.focus.MoveDrag(Camera.main.ScreenToWorldPoint(eventData.position));
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Global.focus.EndDrag();
	}
}
