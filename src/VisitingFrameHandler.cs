/*
 * Animates a label as the localized loading text plus one, two, then three dots, stepping about
 * once per second and wrapping back to one dot.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisitingFrameHandler : MonoBehaviour {

    [SerializeField]
    public Text textVisiting;
    private string textContent;
    private float lastUpdateTime = 0;
    private int currentCount = 0;
    // Use this for initialization
    void Start () 
    {

    }
    void OnEnable () {
        lastUpdateTime = 0;
        currentCount = 0;
        // The localized text is fetched only on the first enable and reused afterwards.
        if (textContent == null)
        	textContent = ResourceManager.getText("loading", Languages.Package.INGAME);
        // Called directly so the label updates on enable without waiting a frame.
        Update();
    }

    // Update is called once per frame
    void Update () 
    {
        if(Time.time - lastUpdateTime > 1)
        {
            if (currentCount == 0)
                textVisiting.text = textContent + ".";
            else if (currentCount == 1)
                textVisiting.text = textContent + "..";
            else if (currentCount == 2)
            {
                textVisiting.text = textContent + "...";
                // Set to -1 so the increment below wraps the cycle back to 0.
                currentCount = -1;
            }
            currentCount++;
            lastUpdateTime = Time.time;
        }
    }
}
