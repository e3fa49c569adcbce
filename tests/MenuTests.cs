/*
 * Drives the menus through the terminal: main menu buttons and sound, the once-only sign-in, the
 * rate prompt, mode choice and the cross-promotion bubble with its ad queue. Settings lines given
 * to Play.Start configure the SDK, Image writes small files whose file addresses go into ad lists,
 * and SDK requests and opened addresses are read back from Play.Printed.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using AlbeTix.IxviRo.CrossPromotion;

public class MenuTests
{
	[Fact]
	public void MainMenuShowsCoinsPlaysMusicAndItsButtonsWork()
	{
		Play.Start(null, "market_url=https://market.example/penalty");
		Play.Run("wait 4");
		// Coins are set during preloading; the main menu shows them when it opens two seconds
		// later.
		Market.Store.GetInstance().FindCurrency("coin").Stock = 120;
		Assert.Contains("Coins: 120", Play.Run("wait 2"));
		MusicBackground music = MusicBackground.GetInstance();
		// Tapping Sound On mutes the listener; after that the same button reads Sound Off, and
		// tapping it restores full volume.
		Play.Run("tap More", "tap Share", "tap Scores", "tap Rate", "tap Sound On");
		Assert.Contains("IxviRo: OnMoreGames", Play.Printed);
		Assert.Contains("IxviRo: OnShare", Play.Printed);
		Assert.Contains("IxviRo: GPGShowLeaderboards", Play.Printed);
		Assert.Contains("OpenURL: https://market.example/penalty", Play.Printed);
		Assert.Equal(0f, AudioListener.volume);
		Assert.StartsWith("[Menu Modes]", Play.Run("tap Play"));
		Assert.Contains("Sound Off", Play.Run("back"));
		Play.Run("tap Sound Off");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Same(music, MusicBackground.GetInstance());
		Assert.True(music.audio.isPlaying);
	}

	[Fact]
	public void SignInIsAskedOnceEver()
	{
		string save = Play.Start();
		Play.Run("wait 6", "tap Play", "back", "quit");
		// The first run asks for sign-in exactly once through boot and a menu trip; a second boot
		// in the same save folder asks no more.
		Assert.Single(Regex.Matches(Play.Printed, "IxviRo: GPGLogin"));
		Play.Start(save);
		Play.Run("wait 6");
		Assert.DoesNotContain("GPGLogin", Play.Printed);
	}

	[Fact]
	public void ShowRateZeroHidesRate()
	{
		Play.Start(null, "show_rate=0");
		Assert.EndsWith("buttons: Play, Scores, More, Share, Sound On", Play.Run("wait 6"));
	}

	[Fact]
	public void BubbleShowsTheFirstAdOpensItsLinkAndBackClosesItBeforeQuitting()
	{
		string save = Directory.CreateTempSubdirectory("menu-test-").FullName;
		// The setting is a count, then image and link pairs joined by #; the bubble shows the
		// first pair and opens its link.
		Play.Start(save, "cross_promotion=2#" + Image(save, "a") + "#https://a.example#" + Image(save, "b") + "#https://b.example");
		Assert.Contains("Bubble", Play.Run("wait 6"));
		Play.Run("tap Bubble");
		Assert.Contains("OpenURL: https://a.example", Play.Printed);
		// The first back only closes the bubble and leaves bubble mode; quitting takes a second
		// back.
		Assert.DoesNotContain("Bubble", Play.Run("back"));
		Assert.False(CrossPromotionManager.GetInstance().isInBubbleMode);
		Assert.False(Host.QuitRequested);
		Play.Run("back");
		Assert.True(Host.QuitRequested);
		Assert.Contains("Application Quit", Play.Printed);
	}

	[Fact]
	public void LeavingWithTheBubbleOpenLetsTheNextVisitsFirstBackQuit()
	{
		string save = Directory.CreateTempSubdirectory("menu-test-").FullName;
		Play.Start(save, "cross_promotion=1#" + Image(save, "b") + "#https://b.example");
		Assert.Contains("Bubble", Play.Run("wait 6"));
		// Going to the modes and back drops the bubble, so the next back on the main menu quits at
		// once.
		Assert.DoesNotContain("Bubble", Play.Run("tap Play", "back"));
		Play.Run("back");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void AdsBeforeAListFaultStayAndDownloadedOnesAreHandedOutOnceInOrder()
	{
		string save = Play.Start();
		CrossPromotionManager ads = CrossPromotionManager.GetInstance();
		// The second ad's image file is never written, so its download fails and its link lm is
		// never handed out.
		ads.SetAds("2#" + Image(save, "a") + "#la#" + new System.Uri(Path.Combine(save, "missing.png")).AbsoluteUri + "#lm");
		// This list claims two ads but has only three fields; parsing logs an error, yet the ad
		// read before the fault, b with lb, is kept along with the earlier ones.
		ads.SetAds("2#" + Image(save, "b") + "#lb#" + Image(save, "c"));
		Assert.Contains("IxviRo - Error parsing cross promotion ads", Play.Printed);
		List<string> links = new List<string>();
		// Each request is served once its image arrives: one link after the first, two after the
		// second, and the third finds nothing more, so the count stays at 2.
		for(int i = 0; i < 3; i++) {
			ads.GetNextAd(ad => links.Add(ad.Link));
			Play.Run("wait 0.1");
			Assert.Equal(System.Math.Min(i + 1, 2), links.Count);
		}
		ads.RestartAdSequence();
		ads.GetNextAd(ad => links.Add(ad.Link));
		Assert.Equal(new string[] { "la", "lb", "la" }, links);
	}

	[Fact]
	public void ACallbackThatAsksForTheNextAdGetsItWhenItsImageArrives()
	{
		string save = Play.Start();
		CrossPromotionManager ads = CrossPromotionManager.GetInstance();
		ads.SetAds("2#" + Image(save, "a") + "#la#" + Image(save, "b") + "#lb");
		List<string> links = new List<string>();
		CrossPromotionManager.GetNextAdDelegate next = null;
		// The callback asks for the next ad from inside itself; that request is served when b's
		// image arrives, giving la then lb.
		next = ad => { links.Add(ad.Link); ads.GetNextAd(next); };
		ads.GetNextAd(next);
		Play.Run("wait 0.1");
		Assert.Equal(new string[] { "la", "lb" }, links);
	}

	[Fact]
	public void ModeMenuSetsTheModeAndOpensTeamsTutorialOrMainMenu()
	{
		Play.Start();
		Play.Run("wait 6", "tap Play");
		Assert.StartsWith("[Menu Main]", Play.Run("tap Back"));
		Assert.StartsWith("[Menu Main]", Play.Run("tap Play", "back"));
		Play.Run("tap Play");
		string[] buttons = { "Wall", "Targets", "Time Attack", "Shootout" };
		ModeIds[] modes = { ModeIds.Wall, ModeIds.Target, ModeIds.TimeAttack, ModeIds.Shootout };
		for(int i = 0; i < buttons.Length; i++) {
			Assert.StartsWith("[Menu Teams]", Play.Run("tap " + buttons[i]));
			// Each mode button opens team selection and sets the matching mode.
			Assert.Equal(modes[i], Configuration.GetInstance().Mode);
			Play.Run("tap Back");
		}
		Assert.StartsWith("[Tutorial]", Play.Run("tap Tutorial"));
		Assert.Equal(ModeIds.Unknown, Configuration.GetInstance().Mode);
	}

	[Fact]
	public void RatePromptOpensEveryThirdSessionOnceARunAndNoOrBackCloseIt()
	{
		Play.Start();
		Play.Run("wait 6");
		// With the defaults, 2 sessions bring no prompt and 3 do; once answered No, it stays away
		// for the run even at 6 sessions.
		Assert.DoesNotContain("Rate", Modes(2));
		Play.Run("tap Back");
		Assert.Contains("Rate Yes", Modes(3));
		Assert.DoesNotContain("Rate", Play.Run("tap Rate No"));
		Play.Run("tap Back");
		Assert.DoesNotContain("Rate", Modes(6));
		// A new run with rateGameSessionCount=4 prompts at 4 sessions, and the back key closes the
		// prompt.
		Play.Start(null, "rateGameSessionCount=4");
		Play.Run("wait 6");
		Assert.Contains("Rate Yes", Modes(4));
		string screen = Play.Run("back");
		Assert.StartsWith("[Menu Modes]", screen);
		Assert.DoesNotContain("Rate", screen);
	}

	[Fact]
	public void RateYesOpensTheAddressAndStopsThePromptForGood()
	{
		string save = Play.Start();
		Play.Run("wait 6");
		Modes(3);
		// Yes opens the store page, and after a restart in the same save folder the prompt stays
		// away.
		Assert.DoesNotContain("Rate", Play.Run("tap Rate Yes", "quit"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Play.Printed);
		Play.Start(save);
		Play.Run("wait 6");
		Assert.DoesNotContain("Rate", Modes(6));
	}

	// From Menu Main, with that many game sessions played.
	static string Modes(int sessions)
	{
		Configuration.GetInstance().GameSessionCount = sessions;
		return Play.Run("tap Play");
	}

	static string Image(string folder, string name)
	{
		string path = Path.Combine(folder, name + ".png");
		File.WriteAllBytes(path, new byte[] { 137, 80, 78, 71 });
		return new System.Uri(path).AbsoluteUri;
	}
}
