using UnityEngine;

public class ShopCamera : MonoBehaviour {

    public Camera cam;
	public float delta = 0.7f;
	public float delta2 = 0.15f;
	float width = 16;
	float hight = 9;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float w = (float)Screen.width / Screen.height * delta;
        // Left offset is a delta2 share of half the spare width: (1 - 0.933) / 2 * 0.15 is about
        // 0.005.
        float x = (1.0f - w) / 2 * delta2;
        cam.rect = new Rect(x, 0, w, 1);
	}
}
