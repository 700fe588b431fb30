/*
 * Floating pot upgrade button. showUpgradeBtn places it under a point and stores the slot and pot
 * ids; onClickUpgrade opens the upgrade panel with them and hides the button.
 */
using UnityEngine;
using Farm.Contract;
using UnityEngine.UI; 

public class UpgradePotBtnHandler : MonoBehaviour
{
	public Button btn;
	public BoxCollider2D box2D;

	public int potID;
	public int slotID;
	public bool isShow = false;

	#region MonoBehaviour API
	void Start ()
	{
		Global.upBtnHandler = this;
	}
	#endregion

	public void onClickUpgrade ()
	{
		Global.focus.hide ();
		Global.upgradePotPanelHandler.show (slotID, potID, false);
		hideUpgradeBtn ();
	}
	
	public void showUpgradeBtn (Vector3 pos, int sID, int pID)
	{
		isShow = true;
		btn.gameObject.SetActive (true);
		box2D.enabled = true;
		slotID = sID;
		potID = pID;
		// Offsets the button 2.5 units down and sets z to 0, so pos (3, 4, 7) gives (3, 1.5, 0).
		transform.position = new Vector3 (pos.x, pos.y - 2.5f, 0f);
	}

	public void ReloadUpgradeBtn(int pID)
    {
		potID = pID;
	}
		
	public void hideUpgradeBtn ()
	{
		btn.gameObject.SetActive (false);
		box2D.enabled = false;
		isShow = false;
	}
}
