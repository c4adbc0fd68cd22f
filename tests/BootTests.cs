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
		Assert.Equal(guest, GameManager.userID);
		Assert.NotNull(AchievementManager.allAchievements);
		Assert.True(Game.Drawn("Button: Login"));
	}
}
