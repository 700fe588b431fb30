// the version of this client build: the loading step compares the server's newest client version with it
public static class BuildInfo
{
	// main version of the client (the CDN server list is server_android_v027.json)
	public const string CLIENT_VERSION = "27";
	public const int SERVER_VERSION = 27;
	public const int SERVER_SUB_VERSION = 0;
	public const string DOWNLOAD_SOURCE = "android";
	public const string BUILD_TIME = "20260801";
}
