// Stands in for the Facebook Unity SDK (FB, AccessToken, IFacebookCallbackHandler): the only session is one a test profile opened; dialogs answer as cancelled.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	public interface IFacebookCallbackHandler
	{
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// the request dialog cannot be shown: it answers as when the player closes it
			if (callback != null)
				SdkCallbacks.Later(() => callback(new SdkResult(null)));
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			if (callback != null)
				SdkCallbacks.Later(() => callback(new SdkResult(token)));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}
	}

	// A login answer with the session's token, or a cancelled dialog when there is none.
	class SdkResult : ILoginResult, IAppRequestResult
	{
		public SdkResult(AccessToken token)
		{
			AccessToken = token;
			Dictionary<string, object> result = new Dictionary<string, object>();
			if (token == null)
			{
				result["cancelled"] = true;
			}
			else
			{
				result["access_token"] = token.TokenString;
				result["user_id"] = token.UserId;
			}
			ResultDictionary = result;
			RawResult = JsonSerializer.Serialize(result);
		}

		public AccessToken AccessToken { get; private set; }

		public string Error
		{
			get { return null; }
		}

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled
		{
			get { return AccessToken == null; }
		}

		public string RequestID
		{
			get { return null; }
		}

		public IEnumerable<string> To
		{
			get { return new string[0]; }
		}
	}
}
