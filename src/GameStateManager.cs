/*
 * Holds one static GameStates value shared by every script; GameManager sets Playing and Paused,
 * and the spawns and input check it.
 */
using UnityEngine;

public class GameStateManager : ScriptableObject
{
	public enum GameStates
	{
		Loading,
		MainMenu,
		SelectionScreen,
		Playing,
		Paused,
		LevelOver,
		LeaderboardSelection,
		Leaderboard,
		Achievements,
		Instructions,
		Credits,
		HiScoreMenu,
		FBPosting,
		Options
	}
	
	public static GameStates state;
}
