/*
 * Keeps its own list of item rects under content and lays them out itemSpacing apart from x 0.
 * Each frame it eases content toward minus the selected index times the spacing. ScrollToIndex and
 * the click methods only move the index, and Update does the moving.
 */
using UnityEngine;
using System.Collections.Generic;

// A horizontal list that scrolls one item at a time; the item in the middle is the selected one.
public class LGScrollViewHandler : MonoBehaviour
{
	public RectTransform content;
	public float itemSpacing = 200f;
	public float scrollSpeed = 10f;

	private List<RectTransform> items = new List<RectTransform>();
	private int selectedIndex;

	void Update()
	{
		if (content == null)
		{
			return;
		}
		Vector2 pos = content.anchoredPosition;
		float target = -selectedIndex * itemSpacing;
		// Example: index 2 with spacing 200 aims at x -400. At 60 frames a second and speed 10,
		// each frame covers about a sixth of the gap, and the clamp keeps a long frame from
		// overshooting.
		pos.x = Mathf.Lerp(pos.x, target, Mathf.Clamp01(Time.deltaTime * scrollSpeed));
		content.anchoredPosition = pos;
	}

	// destroyItems: the items shown so far are destroyed
	public void Init(bool destroyItems)
	{
		if (destroyItems)
		{
			foreach (RectTransform item in items)
			{
				if (item != null)
				{
					Destroy(item.gameObject);
				}
			}
		}
		items.Clear();
		selectedIndex = 0;
	}

	public void AddChild(RectTransform item)
	{
		AddChildAt(item, items.Count);
	}

	public void AddChildAt(RectTransform item, int index)
	{
		item.SetParent(content, false);
		// An out-of-range index is clamped, so -1 puts the item first and anything past the end
		// appends. No position is set here, so InitItemPosition must follow the adds.
		items.Insert(Mathf.Clamp(index, 0, items.Count), item);
	}

	public void RemoveChildAt(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		RectTransform item = items[index];
		items.RemoveAt(index);
		if (destroy && item != null)
		{
			Destroy(item.gameObject);
		}
		// The remaining items are laid out again without a gap, and the index is clamped in case
		// the last item went.
		InitItemPosition();
	}

	public bool isEmpty()
	{
		return items.Count == 0;
	}

	public void ScrollToIndex(int index)
	{
		// The index is clamped to the last item; on an empty list it becomes 0.
		selectedIndex = Mathf.Clamp(index, 0, Mathf.Max(0, items.Count - 1));
	}

	// the item in the middle of the list, null when the list is empty
	public RectTransform getCurrentSelectedItemQuick()
	{
		if (selectedIndex < 0 || selectedIndex >= items.Count)
		{
			return null;
		}
		return items[selectedIndex];
	}

	public void InitItemPosition()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].anchoredPosition = new Vector2(i * itemSpacing, 0f);
		}
		ScrollToIndex(selectedIndex);
	}

	public void ResetItemsPosition()
	{
		selectedIndex = 0;
		if (content != null)
		{
			// This jumps at once instead of easing and keeps the vertical position.
			content.anchoredPosition = new Vector2(0f, content.anchoredPosition.y);
		}
	}

	public void OnClickNext()
	{
		ScrollToIndex(selectedIndex + 1);
	}

	public void OnClickPrevious()
	{
		ScrollToIndex(selectedIndex - 1);
	}
}
