using UnityEngine;

using UnityEngine.UI;

public class FS_BtnHintHandler : MonoBehaviour
{
	public FS_MachineHintPopup hintPopup;
	public FS_MachineSlotHander refSlot;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	void OnMouseDown()
	{
		hintPopup.Show(refSlot.GetSlotInfo().Level);
	}

	void OnMouseUp()
	{
		hintPopup.Hide();
	}
}
