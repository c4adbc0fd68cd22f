// Stand-in for the App42 cloud SDK for C#: ServiceAPI, App42CallBack, App42Exception, with every service's data kept in memory
// (and in the host's store file when it names one).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.achievement;

namespace com.shephertz.app42.paas.sdk.csharp {
	public interface App42CallBack {
		void OnSuccess(object response);
		void OnException(Exception ex);
	}

	public class App42Exception : Exception {
		int appErrorCode;
		public App42Exception(string message, int appErrorCode) : base(message) { this.appErrorCode = appErrorCode; }
		public int GetAppErrorCode() { return appErrorCode; }
	}

	public class ServiceAPI {
		// The one store every ServiceAPI sees, open to the host. offline: every call fails with app error code 0.
		public static bool offline;
		public static readonly Dictionary<string, User> users = new Dictionary<string, User>();
		public static readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
		public static readonly Dictionary<string, List<Game.Score>> boards = new Dictionary<string, List<Game.Score>>();
		public static readonly Dictionary<string, string> facebookLinks = new Dictionary<string, string>();	// user name -> access token
		public static readonly List<Achievement> achievements = new List<Achievement>();
		public static readonly Dictionary<string, List<Achievement>> earned = new Dictionary<string, List<Achievement>>();	// by user name

		public static void Reset() {
			offline = false; users.Clear(); passwords.Clear(); boards.Clear(); facebookLinks.Clear(); achievements.Clear(); earned.Clear();
			file = null;
		}

		// The host's store file, read when named and written after each request, as a server keeps its data; none keeps it in memory only.
		static string file;
		public static string storeFile {
			get { return file; }
			set {
				file = value;
				if (!File.Exists(file)) return;
				Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), json);
				Fill(users, s.users); Fill(passwords, s.passwords); Fill(boards, s.boards); Fill(facebookLinks, s.facebookLinks); Fill(earned, s.earned);
				achievements.Clear(); achievements.AddRange(s.achievements);
			}
		}
		class Store {
			public Dictionary<string, User> users;
			public Dictionary<string, string> passwords, facebookLinks;
			public Dictionary<string, List<Game.Score>> boards;
			public List<Achievement> achievements;
			public Dictionary<string, List<Achievement>> earned;
		}
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
		static void Fill<T>(Dictionary<string, T> to, Dictionary<string, T> from) { to.Clear(); foreach (var kv in from) to[kv.Key] = kv.Value; }

		public ServiceAPI(string apiKey, string secretKey) { }
		public UserService BuildUserService() { return new UserService(); }
		public ScoreBoardService BuildScoreBoardService() { return new ScoreBoardService(); }
		public SocialService BuildSocialService() { return new SocialService(); }
		public AchievementService BuildAchievementService() { return new AchievementService(); }

		// Runs a request and answers at once: its result to OnSuccess, or its App42Exception to OnException.
		internal static void Call(App42CallBack callBack, Func<object> request) {
			object response;
			try {
				if (offline) throw new App42Exception("Could not connect to the App42 server.", 0);
				response = request();
				if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(new Store { users = users, passwords = passwords, facebookLinks = facebookLinks, boards = boards, achievements = achievements, earned = earned }, json));
			} catch (App42Exception e) {
				if (callBack != null) callBack.OnException(e); else Console.WriteLine("App42: " + e.Message);
				return;
			}
			if (callBack != null) callBack.OnSuccess(response);
		}
	}
}
