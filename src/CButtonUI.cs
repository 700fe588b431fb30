using UnityEngine;

public class CButtonUI : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void onClick(){
		Utils.debug ("Onlick");
	}
}
