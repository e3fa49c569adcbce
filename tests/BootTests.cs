/*
 * Boots the game and checks that the preload screen gives way to the main menu by six seconds, and
 * that reloading Main keeps the first Main component alone though two objects named Main exist.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootOpensTheMainMenuAfterTheLoadAd()
	{
		Play.Start();
		Assert.StartsWith("[PreLoading]", Play.Run("wait 4"));
		Assert.StartsWith("[Menu Main]", Play.Run("wait 2"));
	}

	[Fact]
	public void MainSurvivesLevelLoadsAndASecondMainRemovesOnlyItself()
	{
		Play.Start();
		Main main = Object.FindObjectOfType<Main>();
		Play.Run("wait 6");
		Application.LoadLevel("Main");
		Assert.StartsWith("[Main]", Play.Run("wait 1"));
		Assert.Equal(new Main[] { main }, Object.FindObjectsOfType<Main>());
		Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), go => go.name == "Main").Length);
	}
}
