/*
 * Sets the rect's height so its on-screen size stays fixed: 1459 at a great-grandparent Y scale of
 * 0.009391049, doubling whenever that scale halves.
 */
using UnityEngine;

public class ScaleWithScreenHeight : MonoBehaviour {
    const float baseScaleY = 0.009391049f;
    const float baseHeight = 1459f;
    public RectTransform rect;

    void Start () {
        RectTransform rootUI = gameObject.transform.parent.parent.parent.gameObject.GetComponent<RectTransform>();
        float realScaleY = rootUI.localScale.y;
        float heightScreen = baseScaleY * baseHeight / realScaleY;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, heightScreen);
	}   
}
