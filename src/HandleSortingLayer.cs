using UnityEngine;

public class HandleSortingLayer : MonoBehaviour {

    public int ORDER_LAYER;
    public string SORTING_LAYER_NAME = "Default";
	// Use this for initialization
	void Start () {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = SORTING_LAYER_NAME;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = ORDER_LAYER;
    }
	
	// Update is called once per frame
	void Update () {
	}
}
