/*
 * Each frame, drops the machine mesh and its three plant sprites to sorting order 0 while the
 * global hint board is active in the hierarchy, and raises them to 1 otherwise.
 */
using UnityEngine;

public class FS_SortingOrderMachineHandler : MonoBehaviour {
    public MeshRenderer machineRenderer;
    public SpriteRenderer sprPlantOne, sprPlantTwo, sprPlantThree;

    void Start () {
	}
	
	void Update () {
        if (Global.hintboard.gameObject.activeInHierarchy) {
            machineRenderer.sortingOrder = 0;
            sprPlantOne.sortingOrder = 0;
            sprPlantTwo.sortingOrder = 0;
            sprPlantThree.sortingOrder = 0;
        }
        else {
            machineRenderer.sortingOrder = 1;
            sprPlantOne.sortingOrder = 1;
            sprPlantTwo.sortingOrder = 1;
            sprPlantThree.sortingOrder = 1;
        }
	}
}
