// Stand-in for the App42 cloud SDK for C#: ServiceAPI, App42CallBack, App42Exception, with every service's data kept in memory.
using System;
using System.Collections.Generic;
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
		}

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
			} catch (App42Exception e) {
				if (callBack != null) callBack.OnException(e); else Console.WriteLine("App42: " + e.Message);
				return;
			}
			if (callBack != null) callBack.OnSuccess(response);
		}
	}
}
