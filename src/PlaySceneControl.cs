/*
 * Guards the play scene: it returns to scene 0 until global loading is done, sends the init notify
 * two seconds after Start, and forces garbage collection every 100 frames.
 */
using System;
using UnityEngine;

public class PlaySceneControl : MonoBehaviour {

	#region /* AWake - Method */

    void Awake()
    {
        if (!Global.isLoadingDone)
        {
            Application.LoadLevel(0);
        }
    }

    #endregion

    #region /* Start - Method */

    void Start()
    {
        Invoke("send_init", 2f);
    }

    void send_init()
    {
        UserData.instance.SendInitNotify();
    }

    void Update() {
        if (Time.frameCount % 100 == 0)
            System.GC.Collect();
    }

    #endregion
}
