/*
 * Drives a pet-rescue panel: Awake registers the component in Global and wires its three buttons
 * to server requests or closing, show activates the panel and requests rescue info, and hide
 * deactivates it. isShow is kept in step with the panel's active state by show and hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class DogTutorial : MonoBehaviour
{
    public Sprite avatarEngineer;
    public Sprite avatarDefault;

    public GameObject btnHelping;

    public Text txtTile;
    public Text txtTime;

    public GameObject[] avatars;
    public GameObject[] bridges;

    public Button btnInvite;
    public Button btnUnlock;
    public Button btnClose;

    public TweenScale twScale;
    public TweenAlpha twAlpha;
    public TweenAlpha twAlphaBlack;
    public TweenAlpha twAlphaBG;
    public TweenAlpha twAlphaWater;

    public GameObject hand;

    public SkeletonAnimation dog;
    public TweenScale dogTwScale;
    public TweenPosition dogTwPos;
    public TweenAlpha dogTwAlpha;
    public GameObject doghome;
    public GameObject doganim;
    public GameObject foodbowl;
    public GameObject btnFeed;
    public SkeletonAnimation bone;

    //Time250614: biến khai báo việc giải cứu chó
    static public bool isRescued = false;
    public bool isRescuing = false;

    public static Farm.ResponseRescuePet rescueInfo = null;
    [HideInInspector]
    public int step = 0;

    private int numberOfHelping;
    private int newNumberofHelping;
    private int feedCount;

    [HideInInspector]
    public bool isShow = false;

    private long curTime;

    void Awake()
    {
        // Registers this instance for other code to reach; a later instance's Awake would
        // overwrite it.
        Global.dogTutorial = this;
        btnInvite.onClick.AddListener(() => UserData.instance.send_buyRescuer(1));
        // Unlock sends the same info request as show, but with true as an extra argument.
        btnUnlock.onClick.AddListener(() => UserData.instance.send_getInfoRescuePet(1, true));
        btnClose.onClick.AddListener(hide);
    }

    public void show()
    {
        isShow = true;
        gameObject.SetActive(true);
        // The panel is active before the request goes out.
        UserData.instance.send_getInfoRescuePet(1);
    }

    public void hide()
    {
        isShow = false;
        gameObject.SetActive(false);
    }
}
