/*
 * Button target that passes its inspector-set LocationID and HouseID to
 * UIMinimapController.onChooseLocation.
 */
using UnityEngine;

public class UIMinimapLocation : MonoBehaviour
{
	public int LocationID;
	public int HouseID;

	public GameObject hereObj;
	#region MonoBehaviour API
	void Start ()
	{
	}
		
	// Update is called once per frame
	void Update ()
	{
	}
	#endregion
		

	public void onSelected ()
	{
		UIMinimapController.instance.onChooseLocation(LocationID, HouseID);
	}
}
