/*
 * Each frame sets this object's local z to Hungry_Z or Full_Z, depending on whether PetController
 * reports pet 1 as hungry, and leaves x and y unchanged. Nothing happens while
 * PetController.instance is missing.
 */
using UnityEngine;

public class CatZIndexHandler : MonoBehaviour {

    public float Full_Z = -1.3f;
    public float Hungry_Z = -1.1f;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(PetController.instance)
        {
            if (PetController.instance.IsPetHungry(1))
            {
                Vector3 position = this.gameObject.transform.localPosition;
                position.z = Hungry_Z;
                this.gameObject.transform.localPosition = position;
            }
            else
            {
                Vector3 position = this.gameObject.transform.localPosition;
                position.z = Full_Z;
                this.gameObject.transform.localPosition = position;
            }
        }
	}
}
