using UnityEngine;
using Farm;

public class DogWearRoomControl : MonoBehaviour
{
    //Time160614: bính instance cho Dog handlers
    public static DogWearRoomControl instance;

    // cái này dành cho chó
    public enum DogState
    {
        MAIN, SKIN, BATH, FEED, PLAY, CHANLLENGE
    };

    private DogState mState;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
