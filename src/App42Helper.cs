/*
 * Wraps the App42 cloud services for the game. One persistent component keeps a guest login,
 * builds the score, user, social and achievement service clients, and holds the Facebook
 * permission list. Awake picks the single instance and loads or creates the guest credentials.
 * Start must run before any static service call, since the service fields stay null until then.
 * AuthenticateGuest hands off to UserCallBack, which creates the guest account on a failed login
 * and stores the user name in GameManager.userID on success. SaveScore and LinkFaceBookAccount are
 * static and report back through their own callback classes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.achievement;

public class App42Helper : MonoBehaviour 
{
	/// <summary>
	/// Read once in Start to build serviceAPI; changing these after Start has no effect on the
	/// services already built.
	/// </summary>
	public static string apiKey = "YOUR_APP42_API_KEY";
	public static string secretKey = "YOUR_APP42_SECRET_KEY";
	public static ServiceAPI serviceAPI;
	public static ScoreBoardService scoreBoardService;
	public static SocialService socialService;
	public static UserService userService;
	public static AchievementService achievementService;
	/// <summary>
	/// Set by the first Awake; the callbacks use its game object as the parent for pop-ups, and
	/// other scripts start LoadPermissions through it.
	/// </summary>
	public static App42Helper instance;
	public static string guestUserName;
	public static string guestPassword;

	/// <summary>
	/// Filled by LoadPermissions from the data array of /me/permissions; each entry is a dictionary
	/// that HasPermission reads.
	/// </summary>
	public static List<object> permissions = new List<object>();
	
	void Awake()
	{	
		// singleton stuff
		// Need an instance to hold the session key etc
		if(instance == null)
		{
			instance = this;
			guestUserName = PlayerPrefs.GetString("guestUserName", string.Empty);
			// Guests made before the password was kept used their name as the password.
			guestPassword = PlayerPrefs.GetString("guestPassword", guestUserName);
			
			// no guest name, create one
			if(guestUserName == string.Empty)
			{
				// The current UTC time as an OLE Automation date, turned into text, gives a
				// time-based guest name.
				guestUserName = System.DateTime.UtcNow.ToOADate().ToString();
				// The name is seen by others on the boards, so the password is a random one kept beside it.
				guestPassword = System.Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString("guestUserName", guestUserName);
				PlayerPrefs.SetString("guestPassword", guestPassword);
				PlayerPrefs.Save();
			}
			print("Guest Username "+guestUserName);
		}
		else if(instance != this)	// only 1 instance, destroy extras
		{	
			// Destroys the whole duplicate game object, not only this component.
			GameObject.Destroy(this.gameObject);
		}	
	}

	// Use this for initialization
	void Start () 
	{
		// Every service field below stays null until this runs, so AuthenticateGuest, SaveScore
		// and LinkFaceBookAccount need Start to have run first.
		serviceAPI = new ServiceAPI(apiKey, secretKey);
		scoreBoardService = serviceAPI.BuildScoreBoardService();
		userService = serviceAPI.BuildUserService();
		socialService = serviceAPI.BuildSocialService();
		achievementService = serviceAPI.BuildAchievementService();
	}

	public void AuthenticateGuest()
	{
		// The result arrives in UserCallBack; callers learn of success only by watching
		// GameManager.userID become non-null, as FaceBookSignIn does.
		userService.Authenticate(guestUserName, guestPassword, new UserCallBack());	
	}
	
	public static bool HasPermission(string queryPermission)
	{
		return HasPermission(new string[]{queryPermission});
	}
	
	/// <summary>
	/// Reads two entry shapes: records with a "permission" key, true only when "status" is
	/// "granted", and flat dictionaries keyed by the permission name, true only for the value "1".
	/// It returns on the first entry that matches any query in order, so with several queries the
	/// answer reflects just one of them. An empty list or no match gives false.
	/// </summary>
	public static bool HasPermission(string[] queryPermissions)
	{
		foreach(string query in queryPermissions)
		{
			foreach(Dictionary<string,object> dict in permissions)
			{
				object value;
				if(dict.TryGetValue("permission", out value))
				{
					DebugManager.AddString(dict["permission"].ToString() + " - " + dict["status"].ToString());
					if(dict["permission"].ToString() == query)
					{
						// Example: {"permission":"publish_actions","status":"declined"} queried
						// for publish_actions returns false.
						return dict["status"].ToString() == "granted";
					}
				}
				else if(dict.TryGetValue(query, out value))
				{
					DebugManager.AddString(query + " - " + dict[query].ToString());
					// Example: {"publish_actions":1} gives "1" and so true.
					return dict[query].ToString() == "1";
				}
			}
		}
		
		DebugManager.AddString("Permission not found");
		return false;
	}		
	
	/// <summary>
	/// Clears the list, then sends the request; the callback replaces the list with the response's
	/// data array. After an error the list stays empty, so HasPermission returns false.
	/// </summary>
	public IEnumerator LoadPermissions()
	{
		permissions.Clear();
        FB.API("/me/permissions", Facebook.HttpMethod.GET, delegate(FBResult result)
            {
                if (result.Error == null)
                {
                    Dictionary<string,object> results = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string,object>;
                    permissions = (List<object>)results["data"];
					
					DebugManager.AddString("Got " + permissions.Count + " permissions.");
					
					foreach(Dictionary<string,object> dict in permissions)
					{
						object value;
						if(dict.TryGetValue("permission", out value))
						{
							DebugManager.AddString(dict["permission"].ToString() + " - " + dict["status"].ToString());
						}
						else
						{
							foreach(KeyValuePair<string,object> item in dict)
							{
								DebugManager.AddString(item.Key + " - " + item.Value.ToString());
							}
						}
					}	
                }
                else
                {
                    DebugManager.AddString("Load Permissions error: " + result.Error);
                }
            }
        );
        yield return 0;
    }		

	public  static void SaveScore(string levelName, double score)
	{
		// The last two characters of the level name pick the board in bands of ten. "Level 15"
		// gives 15, then (15-1)/10 = 1, the Intermediate board, and "Level 23" gives 2, Advanced.
		// Levels 01 to 10 give 0, and a band above 2 leaves the board name empty.
		int level = int.Parse(levelName.Substring(levelName.Length-2));
		level = (level-1)/10;
		string leaderBoard = string.Empty;
		switch(level)
		{
		case 0:
			leaderBoard = "Beginner Leaderboard";
			break;
		case 1:
			leaderBoard = "Intermediate Leaderboard";
			break;
		case 2:
			leaderBoard = "Advanced Leaderboard";
			break;
		}
		// The entry name joins GameManager.userID and userName with a hyphen; for example, id 42
		// and name Ann give "42-Ann".
		scoreBoardService.SaveUserScore(leaderBoard,GameManager.userID + "-" + GameManager.userName, score, new SaveScoreCallBack(score));
		
	}
	
	public static void LinkFaceBookAccount(string name, string accessToken)
	{
		socialService.LinkUserFacebookAccount(name, accessToken, new FBLinkCallBack());
	}
	
	/// <summary>
	/// A successful link is ignored, and a failure is only logged.
	/// </summary>
	private class FBLinkCallBack : App42CallBack
	{
		public void OnSuccess(object response)
		{
		}
		public void OnException (System.Exception ex)
		{	
			DebugManager.AddString(ex.Message);
		}
	}	
	
	/// <summary>
	/// CallBack for Save score method
	/// </summary>
	public class SaveScoreCallBack : App42CallBack
	{
		private double newScore;
		public SaveScoreCallBack(double score)
		{
			newScore = score;
		}
		
		public void OnSuccess(object response)
		{
			// The response is cast to Game, and the rank of each returned score is printed.
			Game game = (Game)response;
			foreach(Game.Score score in game.scoreList)
			{
				print(score.rank);
			}	
			
			PopUp.ShowCenteredX(instance.gameObject, 50f, 3f, "score_saved");
		}
		
		public void OnException (System.Exception e)
		{
            PopUp.ShowCenteredX(instance.gameObject, 50f, 5f, "error_saving_score");
			DebugManager.AddString(e.Message);
		}
	}	
	
	
	private class UserCallBack : App42CallBack
	{
		public void OnSuccess(object response)
		{
			User user = (User)response;
			print("userName is "+user.GetUserName());
			print("emailId is "+user.GetEmail());
			
			// userID takes the App42 user name, which for a guest is guestUserName; FaceBookSignIn
			// waits on this value.
			GameManager.userID = user.userName;
		}
		public void OnException (System.Exception ex)
		{	
			App42Exception appEx =	(App42Exception)ex;
			
			switch(appEx.GetAppErrorCode())
			{
			case 0: // couldn't connect
				// Shows the no-network pop-up and returns the game to MainMenu; userID is left
				// unset.
				PopUp.ShowCenteredX(instance.gameObject, 205f, 5f, "no_network_connection");
				GameStateManager.state = GameStateManager.GameStates.MainMenu;
				DebugManager.AddString(ex.Message);
				break;
			case 2002://Authentication Fail Code
				DebugManager.AddString("Create new user");
				// On a failed login, creates the guest with the kept name and password. A
				// successful create comes back through OnSuccess and sets userID.
				userService.CreateUser(guestUserName, guestPassword, guestUserName + "@guest.example", new UserCallBack());
				break;				
			default:
				// Any other App42 error code is only logged.
				DebugManager.AddString("Error Code: " + appEx.GetAppErrorCode());
				DebugManager.AddString(ex.Message);
				break;
			}
		}
	}
}
