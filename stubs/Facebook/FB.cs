// Stand-in for the Facebook SDK for Unity: FB, FBResult, the SDK's delegates and Facebook.HttpMethod, serving one local user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook {
	public enum HttpMethod { GET, POST }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult {
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB {
	// What the SDK would learn from Facebook, kept here for the host: the one user, what was granted, what was posted.
	public class Post { public string id, path; public Dictionary<string, string> data; }
	public static string id, firstName, name, email;
	public static List<Dictionary<string, string>> friends;	// each {"first_name", "id"}
	public static readonly List<string> granted = new List<string>();
	public static readonly List<Post> scorePosts = new List<Post>(), storyPosts = new List<Post>(), feedPosts = new List<Post>();
	static int tokens, posts;

	static FB() { Reset(); }

	public static void Reset() {
		id = "100000000000001"; firstName = "Alex"; name = "Alex Sample"; email = "alex@mail.example";
		friends = new List<Dictionary<string, string>> {
			new Dictionary<string, string> { { "first_name", "Sam" }, { "id", "100000000000002" } },
			new Dictionary<string, string> { { "first_name", "Kim" }, { "id", "100000000000003" } } };
		IsLoggedIn = false; AccessToken = string.Empty; AccessTokenExpiresAt = DateTime.MinValue;
		granted.Clear(); scorePosts.Clear(); storyPosts.Clear(); feedPosts.Clear(); tokens = 0; posts = 0;
	}

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? id : string.Empty; } }
	public static string AccessToken { get; private set; }
	public static DateTime AccessTokenExpiresAt { get; private set; }

	/// <summary>
	/// The stub ignores onHideUnity and appId and calls onInitComplete before returning, whereas
	/// the SDK initializes against an app id and can call onHideUnity when its dialogs cover the
	/// game.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string appId = null) {
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// The stub logs in without any dialog, never fails and grants every permission in scope,
	/// whereas the SDK asks the user, who may cancel or decline some permissions.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null) {
		if (!IsLoggedIn) {
			IsLoggedIn = true; AccessToken = "standin-token-" + (++tokens); AccessTokenExpiresAt = DateTime.Now.AddDays(60);
		}
		foreach (string p in (scope ?? string.Empty).Split(',').Select(s => s.Trim()))
			if (p.Length > 0 && !granted.Contains(p)) granted.Add(p);
		Answer(callback, Json(new Dictionary<string, object> { { "access_token", AccessToken }, { "user_id", id } }), null);
	}

	public static void Logout() { IsLoggedIn = false; AccessToken = string.Empty; AccessTokenExpiresAt = DateTime.MinValue; granted.Clear(); }

	public static void PublishInstall(FacebookDelegate callback = null) { Answer(callback, "true", null); }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null) {
		string path = (query ?? string.Empty).Split('?')[0].Trim('/');
		if (!IsLoggedIn) { Fail(callback, "An active access token must be used to query information about the current user."); return; }
		if (method == Facebook.HttpMethod.GET) {
			if (path == "me") Answer(callback, Json(new Dictionary<string, object> {
				{ "id", id }, { "first_name", firstName }, { "name", name }, { "email", email },
				{ "friends", new Dictionary<string, object> { { "data", friends } } } }), null);
			else if (path == "me/permissions") Answer(callback, Json(new Dictionary<string, object> { { "data",
				granted.Select(p => new Dictionary<string, string> { { "permission", p }, { "status", "granted" } }).ToList() } }), null);
			else Fail(callback, "Unknown path components: /" + path);
			return;
		}
		Post post = Keep(path == "me/scores" ? scorePosts : storyPosts, path, formData);
		Answer(callback, path == "me/scores" ? "{\"success\":true}" : Json(new Dictionary<string, object> { { "id", post.id } }), null);
	}

	/// <summary>
	/// The stub posts at once with no dialog, whereas the SDK shows a feed dialog that the user can
	/// cancel.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) {
		if (!IsLoggedIn) { Fail(callback, "Not logged in."); return; }
		var data = new Dictionary<string, string> { { "to", toId }, { "link", link }, { "name", linkName }, { "caption", linkCaption },
			{ "description", linkDescription }, { "picture", picture }, { "source", mediaSource }, { "action_name", actionName },
			{ "action_link", actionLink }, { "ref", reference } };
		if (properties != null) foreach (var kv in properties) data[kv.Key] = string.Join(",", kv.Value ?? new string[0]);
		Answer(callback, Json(new Dictionary<string, object> { { "post_id", Keep(feedPosts, "me/feed", data).id } }), null);
	}

	static Post Keep(List<Post> list, string path, Dictionary<string, string> data) {
		var post = new Post { id = id + "_" + (++posts), path = path, data = new Dictionary<string, string>(data ?? new Dictionary<string, string>()) };
		list.Add(post);
		return post;
	}
	static string Json(object value) { return JsonSerializer.Serialize(value); }
	static void Fail(FacebookDelegate callback, string message) {
		Answer(callback, Json(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" } } } }), message);
	}
	static void Answer(FacebookDelegate callback, string text, string error) { if (callback != null) callback(new FBResult(text, error)); }
}
