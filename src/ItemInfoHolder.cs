using UnityEngine;

// on the finger that follows a drag from the focus picker: the picker item it carries
public class ItemInfoHolder : MonoBehaviour
{
	public ItemDragController dragController;
}
