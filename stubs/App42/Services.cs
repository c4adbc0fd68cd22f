// Stand-in for the App42 cloud SDK's User, ScoreBoard, Social and Achievement services and their answers, over ServiceAPI's store.
using System;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.achievement;

namespace com.shephertz.app42.paas.sdk.csharp.user {
	public class User {
		public string userName, email, sessionId;
		public string GetUserName() { return userName; }
		public string GetEmail() { return email; }
	}

	public class UserService {
		/// <summary>
		/// In this stub each request is answered through ServiceAPI.Call before the method returns,
		/// so the callback runs during the call on the caller's thread; the App42 SDK sends the
		/// request to its server and calls back once the answer arrives.
		/// </summary>
		public void Authenticate(string userName, string password, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				string pw;
				if (userName == null || !ServiceAPI.passwords.TryGetValue(userName, out pw) || pw != password)
					throw new App42Exception("UserName/Password did not match. Authentication Failed.", 2002);
				User u = ServiceAPI.users[userName];
				return new User { userName = u.userName, email = u.email, sessionId = Guid.NewGuid().ToString() };
			});
		}

		public void CreateUser(string userName, string password, string email, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				if (string.IsNullOrEmpty(userName) || ServiceAPI.users.ContainsKey(userName))
					throw new App42Exception("The request parameters are invalid. Username '" + userName + "' already exists.", 2001);
				ServiceAPI.users[userName] = new User { userName = userName, email = email };
				ServiceAPI.passwords[userName] = password;
				return new User { userName = userName, email = email, sessionId = Guid.NewGuid().ToString() };
			});
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.game {
	public class Game {
		public class Score { public string userName, rank; public double value; public DateTime createdOn; }
		public string name;
		public IList<Score> scoreList = new List<Score>();
		public IList<Score> GetScoreList() { return scoreList; }
	}

	public class ScoreBoardService {
		public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				if (string.IsNullOrEmpty(gameName)) throw new App42Exception("The request parameters are invalid. Game name is empty.", 1400);
				List<Game.Score> board;
				if (!ServiceAPI.boards.TryGetValue(gameName, out board)) ServiceAPI.boards[gameName] = board = new List<Game.Score>();
				var s = new Game.Score { userName = userName, value = gameScore, createdOn = DateTime.Now };
				board.Add(s);
				return Answer(gameName, s);
			});
		}

		public void GetHighestScoreByUser(string gameName, string userName, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				List<Game.Score> board;
				Game.Score best = ServiceAPI.boards.TryGetValue(gameName ?? string.Empty, out board)
					? board.Where(s => s.userName == userName).OrderByDescending(s => s.value).FirstOrDefault() : null;
				if (best == null) throw new App42Exception("Scores for the user '" + userName + "' do not exist in game '" + gameName + "'.", 3003);
				return Answer(gameName, best);
			});
		}

		// A Game holding a copy of the score, ranked on its board (1 is the highest value).
		static Game Answer(string gameName, Game.Score s) {
			int rank = 1 + ServiceAPI.boards[gameName].Count(o => o.value > s.value);
			var copy = new Game.Score { userName = s.userName, value = s.value, createdOn = s.createdOn, rank = rank.ToString() };
			return new Game { name = gameName, scoreList = new List<Game.Score> { copy } };
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.social {
	public class Social { public string userName, facebookAccessToken; }

	public class SocialService {
		public void LinkUserFacebookAccount(string userName, string accessToken, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				if (string.IsNullOrEmpty(userName)) throw new App42Exception("The request parameters are invalid.", 1400);
				ServiceAPI.facebookLinks[userName] = accessToken;
				return new Social { userName = userName, facebookAccessToken = accessToken };
			});
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.achievement {
	public class Achievement {
		public string name, description, userName;
		public DateTime achievedOn;
		public string GetName() { return name; }
		public string GetDescription() { return description; }
	}

	public class AchievementService {
		public void CreateAchievement(string achievementName, string description, App42CallBack callBack = null) {
			ServiceAPI.Call(callBack, () => {
				if (string.IsNullOrEmpty(achievementName) || Find(achievementName) != null)
					throw new App42Exception("Achievement with the name '" + achievementName + "' already exists.", 4601);
				var a = new Achievement { name = achievementName, description = description };
				ServiceAPI.achievements.Add(a);
				return new Achievement { name = a.name, description = a.description };
			});
		}

		public void GetAllAchievements(App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				if (ServiceAPI.achievements.Count == 0) throw new App42Exception("Achievements do not exist.", 4602);
				return (IList<Achievement>)ServiceAPI.achievements.Select(a => new Achievement { name = a.name, description = a.description }).ToList();
			});
		}

		public void EarnAchievement(string userName, string achievementName, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				Achievement a = Find(achievementName);
				if (a == null) throw new App42Exception("Achievement with the name '" + achievementName + "' does not exist.", 4602);
				List<Achievement> mine;
				if (!ServiceAPI.earned.TryGetValue(userName ?? string.Empty, out mine)) ServiceAPI.earned[userName ?? string.Empty] = mine = new List<Achievement>();
				Achievement e = mine.FirstOrDefault(x => x.name == a.name);
				if (e == null) mine.Add(e = new Achievement { name = a.name, description = a.description, userName = userName, achievedOn = DateTime.Now });
				return Copy(e);
			});
		}

		public void GetAllAchievementsForUser(string userName, App42CallBack callBack) {
			ServiceAPI.Call(callBack, () => {
				List<Achievement> mine;
				if (!ServiceAPI.earned.TryGetValue(userName ?? string.Empty, out mine) || mine.Count == 0)
					throw new App42Exception("Achievements for the user '" + userName + "' do not exist.", 4603);
				return (IList<Achievement>)mine.Select(Copy).ToList();
			});
		}

		// This stand-in serves one game, so the game name changes nothing.
		public void GetAllAchievementsForUserInGame(string userName, string gameName, App42CallBack callBack) { GetAllAchievementsForUser(userName, callBack); }

		static Achievement Find(string name) { return ServiceAPI.achievements.FirstOrDefault(a => a.name == name); }
		static Achievement Copy(Achievement a) { return new Achievement { name = a.name, description = a.description, userName = a.userName, achievedOn = a.achievedOn }; }
	}
}
