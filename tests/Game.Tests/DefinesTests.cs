/*
 * Runs AvatarLoader against a local HTTP listener that serves a few bytes of PNG header. The test
 * checks that nothing loads while the loader's object is inactive. Once the object is active, it
 * checks that the sprite holds the downloaded texture and that the object's local scale has
 * changed. The proxy and engine state are put back in finally, so other tests see them unchanged.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DefinesTests
{
	[Fact]
	public void AvatarLoaderWaitsForItsObjectThenKeepsTheShownSizeOfTheDownloadedPicture()
	{
		// the head of a PNG file of 64 x 32 pixels
		byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 };
		// Binding port 0 lets the system choose a free port. The listener is stopped at once so
		// that HttpListener can claim that port for the URL.
		var port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/avatar.png";
		port.Stop();
		var server = new HttpListener();
		server.Prefixes.Add(url.Substring(0, url.LastIndexOf('/') + 1));
		server.Start();
		// The task answers a single request, so the loader must fetch the picture only once for
		// the test to pass.
		Task.Run(async () =>
		{
			HttpListenerContext context = await server.GetContextAsync();
			await context.Response.OutputStream.WriteAsync(png, 0, png.Length);
			context.Response.Close();
		});
		IWebProxy proxy = HttpClient.DefaultProxy;
		// An empty WebProxy makes HttpClient connect straight to the loopback address.
		HttpClient.DefaultProxy = new WebProxy();
		try
		{
			Engine.Reset();
			var avatar = new GameObject("avatar");
			SpriteRenderer shown = avatar.AddComponent<SpriteRenderer>();
			shown.sprite = Sprite.Create(new Texture2D(32, 32), new Rect(0, 0, 32, 32), Vector2.one * 0.5f);
			AvatarLoader loader = avatar.AddComponent<AvatarLoader>();
			avatar.SetActive(false);

			loader.load(url);
			// Five frames of 0.1 seconds with the object inactive must leave the 32 pixel
			// placeholder sprite in place.
			Engine.RunFrames(5, 0.1f);
			Assert.Equal(32, shown.sprite.texture.width);

			avatar.SetActive(true);
			Assert.True(Engine.RunUntil(() => !loader.enabled, 10f));
			Assert.Equal(64, shown.sprite.texture.width);
			Assert.Equal(32, shown.sprite.texture.height);
			Assert.Equal(new Vector3(1f, 2f, 1f), avatar.transform.localScale);
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
			server.Close();
			Engine.Reset();
		}
	}
}
