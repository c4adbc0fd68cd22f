// Stand-in for Util, the helper class of the Facebook SDK for Unity's sample (profile and friends parsing, logging).
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class Util {
	public static void Log(string message) { Console.WriteLine(message); }

	// The profile's string fields by name (id, first_name, name, email ...).
	public static Dictionary<string, string> DeserializeJSONProfile(string response) {
		var profile = new Dictionary<string, string>();
		var d = Json.Deserialize(response) as Dictionary<string, object>;
		if (d != null) foreach (var kv in d) if (kv.Value is string) profile[kv.Key] = (string)kv.Value;
		return profile;
	}

	// The entries of friends.data, each a Dictionary<string, object>; empty when there are none.
	public static List<object> DeserializeJSONFriends(string response) {
		var d = Json.Deserialize(response) as Dictionary<string, object>;
		object friends, data;
		if (d != null && d.TryGetValue("friends", out friends) && friends is Dictionary<string, object>
			&& ((Dictionary<string, object>)friends).TryGetValue("data", out data) && data is List<object>) return (List<object>)data;
		return new List<object>();
	}
}
