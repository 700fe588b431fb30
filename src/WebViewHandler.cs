using UnityEngine;

// Opens a web page (the fan page) over the game in a UniWebView; it is shown once the page has loaded.
public class WebViewHandler : MonoBehaviour
{
	private UniWebView webView;

	public void OpenUniWeb(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		if (webView != null)
		{
			Destroy(webView);
		}
		webView = gameObject.AddComponent<UniWebView>();
		webView.OnLoadComplete += OnLoadComplete;
		webView.url = url;
		webView.Load();
	}

	void OnLoadComplete(UniWebView view, bool success, string errorMessage)
	{
		if (view != webView)
		{
			return;
		}
		if (success)
		{
			view.Show();
			return;
		}
		Debug.LogWarning("Web page " + view.url + " could not be loaded: " + errorMessage);
		NotifyController.printID("notify_cannot_connect_server");
		Destroy(view);
		webView = null;
	}
}
