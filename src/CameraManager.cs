/*
 * Keeps the scene's main camera, back-layer camera and HUD object behind a static instance set in
 * Start, with static calls to toggle them. Start also logs a screen view when analytics is
 * enabled.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	public Camera mainCamera;
    public Camera backLayerCamera;
    public GameObject hudObject;

    public static CameraManager instance;

	// Use this for initialization
	void Start () {
        instance = this;

		if(UserData.sUseGoogleAnalysis){
			UserData.instance.googleAnalytics.LogScreen(new AppViewHitBuilder ()
				.SetScreenName ("MainInterface"));			
		}
		
    }

	/// <summary>
	/// Unlike the toggles, this reads instance unchecked, so it must be called after Start has run.
	/// </summary>
	public static Camera GetMainCamera() {
		return instance.mainCamera;
	}

    public static void ShowCameraMain(bool show)
    {
        // Before Start sets instance, the toggles do nothing.
        if (instance != null)
        {
            instance.mainCamera.enabled = show;
        }
    }

    public static void ShowBackLayerCamera(bool show)
    {
        if (instance != null)
        {
            instance.backLayerCamera.enabled = show;
        }
    }

    public static void ShowHud(bool show)
    {
        if (instance != null && instance.hudObject != null)
        {
            instance.hudObject.SetActive(show);
        }
    }
}
