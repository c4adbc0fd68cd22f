/*
 * Registers the game's achievements with the App42 achievement service, one group at a time. Each
 * static Create method makes sure a host component exists on App42Helper's game object and then
 * starts the matching coroutine. The coroutine issues one CreateAchievement call per achievement,
 * with a one-second wait after each. Per-level groups build their titles and descriptions from
 * levelNames, and each description ends in ">IconName". _CreateAchievements chains all five groups
 * in a fixed order.
 */
using System.Collections;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.achievement;

/// <summary>
/// WARNING: CALLING THIS SCRIPT WILL START THE ACHIEVEMENT CREATION PROCESS WHICH
/// WILL CREATE ALL THE GAME'S ACHIEVEMENTS ON THE APP42 WEB SERVICE.
/// PLEASE ONLY CALL THIS SCRIPT IF YOU INTEND TO REGISTER THE ACHIEVEMENTS
/// DEFINED BY THIS SCRIPT.
/// </summary>

public class AchievementCreator : MonoBehaviour
{
	#region Static Methods
	/// <summary>
	/// Hosts the coroutines; it is set by Start, or by the static Create methods when no instance
	/// exists yet.
	/// </summary>
	private static AchievementCreator instance;
	
	/// <summary>
	/// Thirty level names, one per-level achievement per name in each level-based group; the word
	/// itself, not a number, goes into the title and description.
	/// </summary>
	public static string[] levelNames = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", 
										  "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen",
										  "Eighteen", "Nineteen", "Twenty", "TwentyOne", "TwentyTwo", "TwentyThree",
										  "TwentyFour", "TwentyFive", "TwentySix", "TwentySeven", "TwentyEight",
										  "TwentyNine", "Thirty"};
	
	void Start()
	{
		instance = this;
	}
		
	void Update()
	{
		
	}
	
	public static void CreateAchievements()
	{
		// Adds the component on first use. Because instance is assigned at once, the coroutine can
		// start before this component's Start runs.
		if (instance == null)
		{
			instance = App42Helper.instance.gameObject.AddComponent<AchievementCreator>();
		}
		instance.StartCoroutine(_CreateAchievements());
	}
	
	/// <summary>
	/// Runs the five groups one after another, with each yield waiting for the previous group's
	/// coroutine to finish. It needs instance to be non-null, which CreateAchievements ensures.
	/// With 30 levels, the groups register 30, 31, 31, 38 and 1 achievements, 131 in all, over
	/// about 131 seconds.
	/// </summary>
	public static IEnumerator _CreateAchievements()
	{
		print("Level Complete...");
		yield return instance.StartCoroutine(_CreateLevelCompleteAchievements());
		print("Balloon...");
		yield return instance.StartCoroutine(_CreateBalloonAchievements());
		print("Eyes...");
		yield return instance.StartCoroutine(_CreateEyeBlockAchievements());
		print("Gem...");
		yield return instance.StartCoroutine(_CreateGemAchievements());
		print("Perfect...");
		yield return instance.StartCoroutine(_CreatePerfectAchievements());
		print("Done...");
	}
	
	public static void CreateLevelCompleteAchievements()
	{
		if (instance == null)
		{
			instance = App42Helper.instance.gameObject.AddComponent<AchievementCreator>();
		}
		instance.StartCoroutine(_CreateLevelCompleteAchievements());
	}
	
	public static IEnumerator _CreateLevelCompleteAchievements()
	{
		foreach (string lvl in levelNames)
		{
			// Descriptions use the form "text>IconName". AchievementDisplay shows only the part
			// before '>' and passes the whole description to
			// AchievementManager.GetAchievementIcon.
			App42Helper.achievementService.CreateAchievement("Level " + lvl + " Completed", "Complete Level " +
				lvl + ">GoldRibbon", new UnityCallBack());
			// A one-second pause separates consecutive service requests.
			yield return new WaitForSeconds(1);
		}
	}
	
	public static void CreateBalloonAchievements()
	{
		if (instance == null)
		{
			instance = App42Helper.instance.gameObject.AddComponent<AchievementCreator>();
		}
		instance.StartCoroutine(_CreateBalloonAchievements());
	}
	
	public static IEnumerator _CreateBalloonAchievements()
	{
		// One general balloon achievement comes before the thirty per-level ones.
		App42Helper.achievementService.CreateAchievement("Balloon Releaser","Release A Balloon>RedBalloon");
		yield return new WaitForSeconds(1);
		foreach (string lvl in levelNames)
		{
			App42Helper.achievementService.CreateAchievement("Balloonacy Level " + lvl, "Release All Balloons On Level " +
				lvl + ">YellowBalloon", new UnityCallBack());
			yield return new WaitForSeconds(1);
		}
	}
	
	public static void CreateGemAchievements()
	{
		if (instance == null)
		{
			instance = App42Helper.instance.gameObject.AddComponent<AchievementCreator>();
		}
		instance.StartCoroutine(_CreateGemAchievements());
	}
	
	public static IEnumerator _CreateGemAchievements()
	{
		// Eight fixed gem achievements come before the thirty per-level ones.
		App42Helper.achievementService.CreateAchievement("Gem Collector", "Collect Your First Gem>BlueGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Expert Gem Collector", "Collect all gems in the first 10 levels>GreenGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Artisan Gem Collector", "Collect all gems in levels 11 - 20>GreenGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Master Gem Collector", "Collect all gems in levels 21 - 30>GreenGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Gem Hoarder", "Collect 50 Gems>PurpleGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Expert Gem Hoarder", "Collect 100 Gems>PurpleGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Master Gem Hoarder", "Collect 250 Gems>PurpleGem");
		yield return new WaitForSeconds(1);
		App42Helper.achievementService.CreateAchievement("Grand Master Gem Hoarder", "Collect 500 Gems>PurpleGem");
		yield return new WaitForSeconds(1);
		foreach (string lvl in levelNames)
		{
			App42Helper.achievementService.CreateAchievement("Gemalicious Level " + lvl, "Collect All Gems On Level " +
				lvl + ">PurpleGem", new UnityCallBack());
			yield return new WaitForSeconds(1);
		}
	}
	
	public static void CreateEyeBlockAchievements()
	{
		if (instance == null)
		{
			instance = App42Helper.instance.gameObject.AddComponent<AchievementCreator>();
		}
		instance.StartCoroutine(_CreateEyeBlockAchievements());
	}
	
	public static IEnumerator _CreateEyeBlockAchievements()
	{
		App42Helper.achievementService.CreateAchievement("I'm Watching You", "Destroy A Block With Eyes>GreenEyeBlock");
		yield return new WaitForSeconds(1);
		foreach (string lvl in levelNames)
		{
			App42Helper.achievementService.CreateAchievement("The Hills Have Eyes Level " + lvl, "Destroy All Blocks with Eyes On Level " +
				lvl + ">PinkEyeBlock", new UnityCallBack());
			yield return new WaitForSeconds(1);
		}
	}
	
	public static void CreatePerfectAchievements()
	{
		if (instance == null)
		{
			instance = App42Helper.instance.gameObject.AddComponent<AchievementCreator>();
		}
		instance.StartCoroutine(_CreatePerfectAchievements());
	}
	
	public static IEnumerator _CreatePerfectAchievements()
	{
		// This group has a single achievement, so it waits only one second.
		App42Helper.achievementService.CreateAchievement("Perfect", "Destroy Every Block On A Platform>Default");
		yield return new WaitForSeconds(1);
	}
	#endregion
	
	#region Inner Classes
	/// <summary>
	/// Logs the outcome of a creation request. OnSuccess expects the response to be an Achievement
	/// and prints its name and description, and OnException prints the exception.
	/// </summary>
	public class UnityCallBack : App42CallBack 
	{
		public void OnSuccess ( object response )  
		{
			Achievement achievement = (Achievement)response;       
			print("achievementName is :" + achievement.GetName()); 
	       	print("description is :" + achievement.GetDescription());
	    }
	       
	    public void OnException ( System.Exception e )  
	    {   
	    	print("Exception : " + e);
	    }
	}
	#endregion
}
