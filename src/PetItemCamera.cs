using UnityEngine;

public class PetItemCamera : MonoBehaviour {

    public Camera cam;
	public float deltaW = 0.7f;
	public float deltaX = 0.15f;
	float width = 16;
	float hight = 9;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Viewport width follows the aspect ratio; at 4:3, 1.333 * 0.7 gives about 0.933,
        // recomputed each frame.
        float w = (float)Screen.width / Screen.height * deltaW;
        float x = (1.0f - w) / 2 * deltaX;
        cam.rect = new Rect(x, 0, w, 1);
    }
}
