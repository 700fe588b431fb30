using UnityEngine;
using UnityEngine.UI;

// a bar that slides in with a message (an achievement done ...) and slides out after a while
public class SliderBarControl : MonoBehaviour
{
	public static SliderBarControl instance;

	public Text txtContent;
	public TweenPosition tweenPosition;
	public float showTime = 3f;

	Callback onClickCallback;

	void Awake()
	{
		instance = this;
	}

	public void show(string content, Callback onClick)
	{
		txtContent.text = content;
		onClickCallback = onClick;
		gameObject.SetActive(true);
		tweenPosition.PlayForward();
		CancelInvoke("hide");
		Invoke("hide", showTime);
	}

	public void hide()
	{
		CancelInvoke("hide");
		tweenPosition.PlayReverse();
	}

	public void onClickBar()
	{
		hide();
		if (onClickCallback != null)
		{
			Callback cb = onClickCallback;
			onClickCallback = null;
			cb();
		}
	}
}
