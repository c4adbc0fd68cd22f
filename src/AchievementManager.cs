/*
 * Keeps App42's achievement list and the signed-in user's earned ones in static fields, which
 * callback classes fill as answers arrive. GetAchievements stores the full list in
 * allAchievements. GetUserAchievements clears and refills the earned map for GameManager.userID.
 * UnlockAchievement asks the server to award a name not yet in that map; on success it records the
 * name and adds an AchievementBanner to the instance's GameObject, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.achievement;

/// <summary>
/// Every defined achievement and the signed-in user's earned ones, kept from App42. Unlocking one
/// shows a banner on this GameObject.
/// </summary>
public class AchievementManager : MonoBehaviour {
	public static AchievementManager instance;
	// Null until GetAchievements has its answer.
	public static IList<Achievement> allAchievements;
	/// <summary>
	/// Earned achievements by name for the current user, filled by each GetUserAchievements answer
	/// and by each successful earn.
	/// </summary>
	static Dictionary<string, Achievement> earned = new Dictionary<string, Achievement>();
	
	/// <summary>
	/// These load when the class is first used; Resources.Load gives null for a missing asset.
	/// </summary>
	public static Texture2D DefaultIcon = Resources.Load<Texture2D>("DefaultIcon");
	public static Texture2D PadLock = Resources.Load<Texture2D>("PadLock");
	public static Texture2D BlueGem = Resources.Load<Texture2D>("BlueGem");
	
	void Awake() {
		instance = this;
	}
	
	public static void GetAchievements() {
		App42Helper.achievementService.GetAllAchievements(new AllAchievementsCallBack());
	}
	
	public static void GetUserAchievements() {
		earned.Clear();
		App42Helper.achievementService.GetAllAchievementsForUser(GameManager.userID, new UserAchievementsCallBack());
	}
	
	public static Achievement GetEarnedAchievement(string name) {
		Achievement achievement;
		earned.TryGetValue(name, out achievement);
		return achievement;
	}
	
	public static void UnlockAchievement(string name) {
		// A name already in earned sends no request, so a recorded unlock shows no second banner.
		if(earned.ContainsKey(name))
			return;
		App42Helper.achievementService.EarnAchievement(GameManager.userID, name, new EarnCallBack(name));
	}
	
	// The icon is named by the text after '>' in the description, e.g. "Release A Balloon>RedBalloon".
	public static Texture2D GetAchievementIcon(string description) {
		string[] parts = description.Split('>');
		// With no '>' or with Default after it, DefaultIcon is used; any other name goes to
		// Resources.Load, which gives null when there is no such texture.
		if(parts.Length < 2 || parts[1] == "Default")
			return DefaultIcon;
		return Resources.Load<Texture2D>(parts[1]);
	}
	
	class AllAchievementsCallBack : App42CallBack {
		public void OnSuccess(object response) {
			allAchievements = (IList<Achievement>)response;
		}
		public void OnException(Exception e) {
			// A failed request still leaves a non-null empty list, so allAchievements is set after
			// either answer.
			allAchievements = new List<Achievement>();
		}
	}
	
	class UserAchievementsCallBack : App42CallBack {
		public void OnSuccess(object response) {
			foreach(Achievement achievement in (IList<Achievement>)response)
				earned[achievement.name] = achievement;
		}
		/// <summary>
		/// On failure earned stays empty, because GetUserAchievements has already cleared it.
		/// </summary>
		public void OnException(Exception e) {
		}
	}
	
	class EarnCallBack : App42CallBack {
		string name;
		public EarnCallBack(string name) {
			this.name = name;
		}
		public void OnSuccess(object response) {
			Achievement achievement = (Achievement)response;
			earned[name] = achievement;
			// Needs instance, which is set in Awake; each unlock adds its own banner component.
			AchievementBanner banner = instance.gameObject.AddComponent<AchievementBanner>();
			banner.achName = name;
			banner.icon = GetAchievementIcon(achievement.description);
			banner.ShowBanner();
		}
		public void OnException(Exception e) {
			DebugManager.AddString(e.Message);
		}
	}
}
