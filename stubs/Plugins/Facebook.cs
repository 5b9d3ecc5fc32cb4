// Stand-in for the Facebook SDK and Stan's SPFacebook wrapper: a sign-in service answering from data the host sets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FB
{
	public static string AppId = "";
}

public enum FacebookProfileImageSize { large, normal, small, square }

public class FacebookUserInfo
{
	/// <summary>Where profile pictures are served (the host may point it to a local server).</summary>
	public static string ProfileUrlBase = "";	// the host points it at a server of its own

	public string id = "";
	public string name = "";
	public string username = "";
	public string email = "";

	public string GetProfileUrl(FacebookProfileImageSize size) { return ProfileUrlBase + id + "/picture?type=" + size; }
}

public class FBScore
{
	public string UserId;
	public string UserName;
	public string AppId;
	public int value;
}

public class FB_APIResult
{
	public readonly bool IsSucceeded;
	public readonly string responce;
	public FB_APIResult(bool ok, string responce) { IsSucceeded = ok; this.responce = responce; }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	#region What the service holds (the host sets it)
	/// <summary>The account that signs in; with none, Login fails.</summary>
	public static FacebookUserInfo Account;
	public static List<FacebookUserInfo> Friends = new List<FacebookUserInfo>();
	/// <summary>Ids of the pages the account likes.</summary>
	public static List<string> LikedPages = new List<string>();
	/// <summary>Scores of this app's players by user id (SubmitScore writes the account's).</summary>
	public static Dictionary<string, FBScore> Scores = new Dictionary<string, FBScore>();
	/// <summary>What was posted (the nine PostWithAuthCheck arguments) and the app request messages sent.</summary>
	public static List<string[]> Posts = new List<string[]>();
	public static List<string> AppRequests = new List<string>();
	#endregion

	public bool IsInited;
	public bool IsLoggedIn;
	public FacebookUserInfo userInfo;
	public List<FacebookUserInfo> friendsList = new List<FacebookUserInfo>();
	public Dictionary<string, FBScore> appScores = new Dictionary<string, FBScore>();
	readonly Dictionary<string, FBScore> playerScores = new Dictionary<string, FBScore>();
	readonly HashSet<string> loadedLikes = new HashSet<string>();

	public string UserId { get { return IsLoggedIn ? Account.id : ""; } }

	public void Init()
	{
		IsInited = true;
		dispatch("facebook_inited");
	}

	/// <summary>
	/// The scopes argument is ignored, and the result comes at once from whether Account is set;
	/// the Facebook SDK instead asks the user for those permissions and answers only after a round
	/// trip to the service.
	/// </summary>
	public void Login(string scopes)
	{
		IsLoggedIn = Account != null;
		dispatch(IsLoggedIn ? "authentication_succeeded" : "authentication_failed");
	}

	public void Logout()
	{
		IsLoggedIn = false;
		userInfo = null;
	}

	public void LoadUserData()
	{
		userInfo = IsLoggedIn ? Account : null;
		dispatch(IsLoggedIn ? "user_data_loaded" : "user_data_failed_to_load");
	}

	public void LoadFrientdsInfo(int limit)
	{
		if (IsLoggedIn) friendsList = Friends.Take(limit).ToList();
		dispatch(IsLoggedIn ? "friends_data_loaded" : "friends_failed_to_load");
	}

	/// <summary>Signs in first when needed, as the wrapper does; then posts.</summary>
	public void PostWithAuthCheck(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		if (!IsLoggedIn) Login("");
		if (IsLoggedIn) Posts.Add(new[] { toId, link, linkName, linkCaption, linkDescription, picture, actionName, actionLink, reference });
		dispatch(IsLoggedIn ? "post_succeeded" : "post_failed");
	}

	/// <summary>
	/// Only the message is kept: recipients, filters, exclusions, the recipient limit, data and
	/// title are all ignored, whereas a real app request is sent to the recipients chosen.
	/// </summary>
	public void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title)
	{
		if (IsLoggedIn) AppRequests.Add(message);
		dispatch("app_request_complete", Result(message));
	}

	public bool IsUserLikesPage(string userId, string pageId) { return loadedLikes.Contains(userId + "/" + pageId); }

	public void LoadLikes(string userId, string pageId)
	{
		if (IsLoggedIn && userId == UserId && LikedPages.Contains(pageId)) loadedLikes.Add(userId + "/" + pageId);
		dispatch("likes_list_loaded", Result(pageId));
	}

	public void SubmitScore(int score)
	{
		if (IsLoggedIn) Scores[UserId] = new FBScore { UserId = UserId, UserName = Account.name, AppId = FB.AppId, value = score };
		dispatch("submit_score_request_complete", Result("true"));
	}

	public void LoadPlayerScores()
	{
		playerScores.Clear();
		FBScore s;
		if (IsLoggedIn && Scores.TryGetValue(UserId, out s)) playerScores[s.AppId] = s;
		dispatch("player_scores_request_complete", Result(string.Join(",", playerScores.Values.Select(x => x.AppId + ":" + x.value).ToArray())));
	}

	public int GetCurrentPlayerIntScoreByAppId(string appId)
	{
		FBScore s;
		return playerScores.TryGetValue(appId, out s) ? s.value : 0;
	}

	public void LoadAppScores()
	{
		if (IsLoggedIn) appScores = Scores.Values.Where(s => s.AppId == FB.AppId).ToDictionary(s => s.UserId);
		dispatch("app_scores_request_complete", Result(appScores.Count.ToString()));
	}

	public void DeletePlayerScores()
	{
		if (IsLoggedIn) Scores.Remove(UserId);
		dispatch("delete_scores_request_complete", Result("true"));
	}

	FB_APIResult Result(string ok) { return IsLoggedIn ? new FB_APIResult(true, ok) : new FB_APIResult(false, "not logged in"); }
}

public static class SPShareUtility
{
	/// <summary>The shares made: message and image.</summary>
	public static readonly List<KeyValuePair<string, Texture2D>> Shares = new List<KeyValuePair<string, Texture2D>>();

	public static void FacebookShare(string message, Texture2D texture) { Shares.Add(new KeyValuePair<string, Texture2D>(message, texture)); }
}
