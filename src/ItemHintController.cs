/*
 * A pressed item icon asks the shared hint board in Global.hintboard to show that item, with its
 * amount and requirement flag, at the icon's place. Releasing the icon or leaving it hides the
 * board again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// pressing an item's icon shows its hint board (name, description, and for pots what an upgrade needs)
public class ItemHintController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public int cat;
	public int type;
	public long amount = 1;
	public bool showRequirement;

	bool isShown;

	public void init(int cat_, int type_, long amount_ = 1, bool showRequirement_ = false)
	{
		cat = cat_;
		type = type_;
		amount = amount_;
		showRequirement = showRequirement_;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// A disabled component or a category of zero or less shows nothing, so callers can switch
		// hints off through enabled.
		if (enabled && cat > 0 && Global.hintboard != null)
		{
			isShown = true;
			Global.hintboard.show(cat, type, transform.position, amount, showRequirement);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		HideHint();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		HideHint();
	}

	void HideHint()
	{
		// Only a press that really showed the board hides it, so releasing after a refused press
		// leaves another icon's hint alone.
		if (isShown)
		{
			isShown = false;
			Global.hintboard.hide();
		}
	}
}
