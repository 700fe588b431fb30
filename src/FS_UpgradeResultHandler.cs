using UnityEngine;
using UnityEngine.UI;

// the result of a mix machine upgrade: success with the new level, or failure; then the upgrade panel goes on (callback)
public class FS_UpgradeResultHandler : MonoBehaviour
{
	public GameObject goSuccess;
	public GameObject goFail;
	public Text txtLevel;
	public float showTime = 2f;

	bool result;
	CallbackBooleanParam callback;

	public void Show(bool success, int level, CallbackBooleanParam cb)
	{
		result = success;
		callback = cb;
		goSuccess.SetActive(success);
		goFail.SetActive(!success);
		txtLevel.text = level.ToString();
		gameObject.SetActive(true);
		Global.sound.play(success ? enumSound.SFX_levelup : enumSound.SFX_popup_close);
		CancelInvoke("Done");
		Invoke("Done", showTime);
	}

	void Done()
	{
		gameObject.SetActive(false);
		if (callback != null)
		{
			CallbackBooleanParam cb = callback;
			callback = null;
			cb(result);
		}
	}
}
