/*
 * Boots the game through Game.Boot and checks what the start program leaves behind: a signed-in
 * guest, the main menu, ads and the login button. The second test boots twice over one temporary
 * folder and checks that the second boot reads back the prefs and the service store written by the
 * first.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootSignsInTheGuestAndShowsTheMainMenu()
	{
		Game.Boot();
		string guest = PlayerPrefs.GetString("guestUserName");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(GameStateManager.GameStates.MainMenu, GameStateManager.state);
		Assert.True(AdMobAndroid.bannerCreated && AdBuddizBinding.IsReadyToShowAd());
		Assert.True(ServiceAPI.users.ContainsKey(guest));
		Assert.NotEqual(guest, ServiceAPI.passwords[guest]);
		Assert.Equal(guest, GameManager.userID);
		Assert.NotNull(AchievementManager.allAchievements);
		Assert.True(Game.Drawn("Button: Login"));
	}

	[Fact]
	public void ASecondStartKeepsThePrefsAndTheStore()
	{
		string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
		try
		{
			Game.Boot(folder: folder);
			string guest = GameManager.userID;
			Game.Define("Gem Collector");
			Game.Run("touch Options", "slide 1 0.2", "click Okay");
			// Boot resets the engine and the service before starting, so the checks below see what
			// the first run left in the folder's files.
			Game.Boot(folder: folder);
			Assert.Equal(guest, GameManager.userID);
			Assert.Single(ServiceAPI.users);
			Assert.Equal(0.2f, MusicTrack.audioSource.volume);
			Assert.Single(AchievementManager.allAchievements);
		}
		finally
		{
			System.IO.Directory.Delete(folder, true);
		}
	}
}
