using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The start: LoadingSceneController's own loading job, from the loading scene that the player builds to the play scene, and its
// error path when the game server refuses the connection.
public class StartTests : GameTest
{
	[Fact]
	public void LoadingLogsInAGuestLoadsItsDataAndOpensThePlayScene_ASecondStartIsTheSameUser()
	{
		LoadToPlayScene();
		UserData user = UserData.instance;
		Assert.True(user.isLogin);
		Assert.True(user.isAllDataSynced);
		Assert.True(user.isConstantsLoaded);
		Assert.True(UserData.s_isBirdNestInfoLoaded);
		Assert.Equal("127.0.0.1", UserData.serverIP);
		Assert.Equal(server.TcpPort, UserData.serverPort);
		string id = user.userGameID;
		Assert.False(string.IsNullOrEmpty(id));
		// The id must be written to the PlayerPrefs file, because the second start only gets the
		// same id by reading it back from there.
		Assert.Contains(id, File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

		// a second start: a new engine and scene, the same PlayerPrefs file
		Engine.Reset();
		Engine.RegisterScene("LoadingScene", Program.BuildLoadingScene);
		// PlayScene gets an empty builder, since the test only checks that it is reached.
		Engine.RegisterScene("PlayScene", delegate { });
		LoadToPlayScene();
		Assert.Equal(id, UserData.instance.userGameID);
	}

	[Fact]
	public void RefusedGameServerShowsTheErrorWindowAndTheLoadingStopsBeforeLogin()
	{
		// Port 0 lets the OS pick a free port, and stopping the listener at once leaves that port
		// with no listener, so the connect is refused.
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		server.TcpPort = ((IPEndPoint)closed.LocalEndpoint).Port;	// the CDN's server list now names a port that nobody listens on
		closed.Stop();
		Engine.LoadScene("LoadingScene");
		RunUntil(() => Program.GaveUp() != null, 30f);
		LoadingSceneController loading = LoadingSceneController.instance;
		Assert.True(loading.errorWindow.activeSelf);
		Assert.StartsWith("no connection to the game server", Program.GaveUp());
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.False(UserData.instance.isLogin);
		// logText shows "<server step>:<game step>"; server step 10 is WaitForLogin
		Assert.True(int.Parse(loading.logText.text.Split(':')[0]) <= 10, loading.logText.text);
	}
}
