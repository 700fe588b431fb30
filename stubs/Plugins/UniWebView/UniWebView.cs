// Stands in for the UniWebView plug-in: no web view can be shown here, so every page load reports a failure to its listeners.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

	public event LoadCompleteDelegate OnLoadComplete;

	public string url;

	public void Load()
	{
		Debug.Log("UniWebView: " + url);
		if (OnLoadComplete != null)
		{
			OnLoadComplete(this, false, "no web view on this platform");
		}
	}

	/// <summary>
	/// Empty here, unlike UniWebView, which displays the view.
	/// </summary>
	public void Show()
	{
	}
}
