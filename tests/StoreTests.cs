/*
 * Runs xUnit scenarios that drive the game with text commands and check both the returned screen
 * text and the Store singleton. Play.Start returns a save directory, and passing it back restarts
 * the game with that saved state. Play.Run returns a screen dump that begins with the bracketed
 * name of the current menu or level. Tests usually wait for loading, then call Store.Give to add
 * stock before navigating, and use Started and Pack for direct transaction checks.
 */
using System.IO;
using System.Linq;
using Market;
using Xunit;

public class StoreTests
{
	[Fact]
	public void TeamsMenuPicksTeamsAndPowerupsAndPlaysWithBoughtTeams()
	{
		Play.Start();
		Play.Run("wait 6");
		Store store = Store.GetInstance();
		// Argentina is owned from a fresh start (asserted in the save test), so after these gifts
		// exactly Argentina and USA should show no lock.
		store.Give(store.FindTeam(TeamIds.USA), 1);
		store.Give(store.FindPowerup(PowerupIds.Power), 1);
		string screen = Play.Run("tap Play", "tap Wall");
		Assert.Contains("Team Name: Argentina", screen);
		Assert.Contains("Power Bought", screen);
		foreach(TeamDisplay display in UnityEngine.Object.FindObjectsOfType<TeamDisplay>()) {
			foreach(GUITeam team in display.m_teams) {
				bool owned = team.m_teamId == TeamIds.Argentina || team.m_teamId == TeamIds.USA;
				Assert.Equal(!owned, team.m_texture.transform.FindChild("lock").gameObject.activeSelf);
			}
		}
		// The first Next moves from Argentina to Brazil, and the two identical swipes then bring
		// the display to USA.
		Assert.Contains("Team Name: Brazil", Play.Run("tap Team Next"));
		Assert.Contains("Team Name: USA", Play.Run("swipe 100 400 400 400", "swipe 100 400 400 400"));

		// Tapping a bought powerup equips it, while tapping a locked one leaves its label
		// unchanged.
		screen = Play.Run("tap Power Bought", "tap Curve Locked");
		Assert.Contains("Power Equipped", screen);
		Assert.Contains("Curve Locked", screen);
		Assert.True(store.IsEquipped(store.FindPowerup(PowerupIds.Power)));
		// A second tap on an equipped powerup unequips it and restores the Bought label.
		Assert.Contains("Power Bought", Play.Run("tap Power Equipped"));
		Assert.False(store.IsEquipped(store.FindPowerup(PowerupIds.Power)));

		// Starting play opens the tutorial, fixes team and opponent from the current selections,
		// and removes the background music singleton.
		Assert.False(MusicBackground.GetInstance() == null);
		Assert.StartsWith("[Tutorial]", Play.Run("tap Play"));
		Assert.Equal(TeamIds.USA, store.Team.TeamId);
		Assert.Equal(TeamIds.Argentina, store.Oponent.TeamId);
		Assert.True(MusicBackground.GetInstance() == null);
	}

	[Fact]
	public void InvalidTeamsPromptOpensOnceAndClosesOnATapAfterOneSecond()
	{
		Play.Start();
		// Opponent Next selects Brazil, which is not owned, so both Play taps hit the invalid
		// prompt.
		string screen = Play.Run("wait 6", "tap Play", "tap Wall", "tap Opponent Next", "tap Play", "tap Play");
		Assert.Contains("Opponent Name: Brazil", screen);
		// Two split parts mean the text appears exactly once, even after two Play taps.
		Assert.Equal(2, screen.Split("Teams Invalid").Length);
		// A touch within the first second leaves the prompt open.
		Assert.Contains("Teams Invalid", Play.Run("touch 10 10"));
		Assert.DoesNotContain("Teams Invalid", Play.Run("wait 1", "touch 10 10"));
		// Run with no commands just returns the current screen.
		Assert.StartsWith("[Menu Teams]", Play.Run());
	}

	[Fact]
	public void TeamsAndStoreMenusGoBackWithBackAndEscape()
	{
		Play.Start();
		Assert.StartsWith("[Menu Store]", Play.Run("wait 6", "tap Play", "tap Wall", "tap Store"));
		Assert.StartsWith("[Menu Teams]", Play.Run("tap Back"));
		Assert.StartsWith("[Menu Teams]", Play.Run("tap Store", "back"));
		Assert.StartsWith("[Menu Modes]", Play.Run("tap Back"));
		Assert.StartsWith("[Menu Modes]", Play.Run("tap Wall", "back"));
	}

	[Fact]
	public void StoreMenuBuysWithCoinsAndFailsShortOfCoinsOrUnpaid()
	{
		Play.Start();
		Play.Run("wait 6");
		Store store = Store.GetInstance();
		store.Give(store.FindCurrency("coin"), 65);
		string screen = Play.Run("tap Play", "tap Wall", "tap Store", "tap Powerup Next");
		// The trailing newline keeps 65 from also matching longer numbers such as 650.
		Assert.Contains("Coins: 65\n", screen);
		Assert.Contains("Powerup Name: Curve\nPowerup Price: 10\n", screen);
		// 65 minus the price of 10 leaves 55, and buying a powerup also equips it.
		screen = Play.Run("tap Powerup Buy Coins");
		Assert.Contains("Purchased: Curve", screen);
		Assert.Contains("Coins: 55\n", screen);
		Assert.Contains("Powerup Bought", screen);
		Assert.True(store.IsEquipped(store.FindPowerup(PowerupIds.Curve)));

		// The wait and touch close the purchase prompt. Brazil then takes 50 of the 55 coins,
		// leaving 5.
		screen = Play.Run("wait 1", "touch 10 10", "swipe 600 400 300 400", "tap Team Buy Coins");
		Assert.Contains("Team Name: Brazil", screen);
		Assert.Contains("Purchased: Brazil", screen);
		Assert.Contains("Coins: 5\n", screen);
		Assert.Contains("Team Bought", screen);

		// Chile costs more than the 5 coins left, so the purchase fails and coins stay at 5.
		screen = Play.Run("wait 1", "touch 10 10", "tap Team Next", "tap Team Buy Coins");
		Assert.Contains("Team Name: Chile", screen);
		Assert.Contains("Purchase: failed", screen);
		Assert.Contains("Coins: 5\n", screen);
		Assert.False(store.FindTeam(TeamIds.Chile).IsBought());

		Play.Run("tap Powerup Next");
		// In tests each IAP button reports exactly one failure, and the previous prompt is closed
		// first so no old Purchase text remains.
		foreach(string buy in new string[] { "Unlock All", "Remove Ads", "Team Buy IAP", "Powerup Buy IAP" }) {
			Assert.DoesNotContain("Purchase", Play.Run("wait 1", "touch 10 10"));
			Assert.Equal(2, Play.Run("tap " + buy).Split("Purchase: failed").Length);
		}
		Assert.False(store.RemoveAds.IsBought());
		Assert.False(store.FindPowerup(PowerupIds.Points).IsBought());
	}

	[Fact]
	public void StoreStateIsSavedOnPurchaseAndLeavingResultsAndReadBackAtTheNextStart()
	{
		string save = Play.Start();
		Play.Run("wait 6");
		Assert.True(Store.GetInstance().FindTeam(TeamIds.Argentina).IsBought());
		Store.GetInstance().Give(Store.GetInstance().FindCurrency("coin"), 30);
		// Buying in the store saves at once; the restart below shows 30 minus 10, so Power was the
		// powerup on display.
		Play.Run("tap Play", "tap Shootout", "tap Store", "tap Powerup Buy Coins");

		Play.Start(save);
		Assert.Contains("Coins: 20\n", Play.Run("wait 6"));
		Store store = Store.GetInstance();
		Assert.True(store.IsEquipped(store.FindPowerup(PowerupIds.Power)));
		// These 5 coins are saved only when the results screen is left, which the 25 after the
		// next restart (20 plus 5) confirms.
		store.Give(store.FindCurrency("coin"), 5);
		// Marking the tutorial complete lets Play start the Shootout level, which takes five
		// swipes for its five balls.
		Configuration.GetInstance().TutorialComplete = true;
		Play.Run("tap Play", "tap Shootout", "tap Play", "wait 0.2");
		for(int ball = 0; ball < 5; ball++) {
			Play.Run("swipe 480 100 100 300", "wait 4");
		}
		Assert.StartsWith("[Menu Main]", Play.Run("tap Skip", "tap Results Menu"));

		Play.Start(save);
		Assert.Contains("Coins: 25\n", Play.Run("wait 6"));
		store = Store.GetInstance();
		Assert.True(store.IsEquipped(store.FindPowerup(PowerupIds.Power)));
		// Restarting twice does not add Argentina again, so its quantity stays 1.
		Assert.Equal(1, store.FindTeam(TeamIds.Argentina).Quantity);
	}

	[Fact]
	public void AStoreFileWithAnotherKeyIsIgnored()
	{
		string save = Play.Start();
		Store store = Started();
		store.Give(store.FindCurrency("coin"), 30);
		store.Save();
		string file = Path.Combine(save, "store.xml");
		// The file is rewritten under the key store-0, so it should be ignored on load and coins
		// should come back as 0.
		File.WriteAllText(file, File.ReadAllText(file).Replace("store-1", "store-0"));
		Play.Start(save);
		Assert.Equal(0, Started().FindCurrency("coin").Stock);
	}

	[Fact]
	public void MenuLoadingOpensTheTutorialUntilItIsDoneThenTheModesLevel()
	{
		Play.Start();
		Assert.StartsWith("[Tutorial]", Play.Run("wait 6", "tap Play", "tap Targets", "tap Play"));
		Assert.StartsWith("[Targets]", Play.Mode("Targets"));
	}

	[Fact]
	public void IAPPurchaseGivesItsTicketAndRemoveAdsOnlyWhenPaid()
	{
		Play.Start();
		Store store = Started();
		TeamTicket brazil = store.FindTeam(TeamIds.Brazil);
		int fails = 0, successes = 0;
		// A TransactionIAP passed to Buy in tests fails once and gives nothing, not even
		// RemoveAds.
		TransactionIAP unpaid = new TransactionIAP(brazil);
		unpaid.Fail += t => fails++;
		store.Buy(unpaid);
		Assert.Equal(1, fails);
		Assert.False(brazil.IsBought());
		Assert.False(store.RemoveAds.IsBought());

		// This transaction is never passed to Buy, yet it still gets Success when a purchase with
		// its Sku succeeds. Any paid IAP also marks RemoveAds as bought.
		new TransactionIAP(brazil).Success += t => successes++;
		OpenIABEventManager.OnPurchaseSucceeded(new OnePF.Purchase { Sku = brazil.IdIAP });
		Assert.Equal(1, successes);
		Assert.Equal(1, brazil.Quantity);
		Assert.True(store.RemoveAds.IsBought());
	}

	[Fact]
	public void PaidPackRunsEachGiftOnceAndAFailedPackGetsNoLaterAnswer()
	{
		Play.Start();
		Store store = Started();
		Ticket[] items = { store.FindTeam(TeamIds.Chile), store.FindPowerup(PowerupIds.Curve) };
		int fails = 0, successes = 0;
		TransactionIAPPack unpaid = Pack(store, items);
		unpaid.Fail += t => fails++;
		store.Buy(unpaid);
		Assert.Equal(1, fails);
		Assert.All(items, item => Assert.False(item.IsBought()));

		Pack(store, items).Success += t => successes++;
		// Paying for the UnlockAll Sku runs each gift in the pack once, giving every item quantity
		// 1.
		OpenIABEventManager.OnPurchaseSucceeded(new OnePF.Purchase { Sku = store.UnlockAll.IdIAP });
		Assert.Equal(1, successes);
		Assert.Equal(1, store.UnlockAll.Quantity);
		Assert.All(items, item => Assert.Equal(1, item.Quantity));
	}

	[Fact]
	public void CoinPurchaseShortOfThePriceGivesAndTakesNothing()
	{
		Play.Start();
		Store store = Started();
		Currency coins = store.FindCurrency("coin");
		TeamTicket brazil = store.FindTeam(TeamIds.Brazil);
		// One coin short of the price makes the purchase fail and leaves the stock untouched.
		store.Give(coins, brazil.Price - 1);
		int fails = 0;
		TransactionVirtual buy = new TransactionVirtual(brazil.Price, 1, brazil, coins);
		buy.Fail += t => fails++;
		store.Buy(buy);
		Assert.Equal(1, fails);
		Assert.False(brazil.IsBought());
		Assert.Equal(brazil.Price - 1, coins.Stock);

		store.Give(coins, 1);
		// With the exact price in stock, the purchase succeeds and stock drops to 0.
		store.Buy(new TransactionVirtual(brazil.Price, 1, brazil, coins));
		Assert.True(brazil.IsBought());
		Assert.Equal(0, coins.Stock);
	}

	static Store Started()
	{
		// The short wait lets startup finish before the singleton is read, without going through
		// the menus.
		Play.Run("wait 0.1");
		return Store.GetInstance();
	}

	static TransactionIAPPack Pack(Store store, Ticket[] items)
	{
		// Each item becomes a one-unit gift, cast to ITransaction so the pack gets a typed array.
		return new TransactionIAPPack(store.UnlockAll, items.Select(item => (ITransaction)new TransactionGift(1, item)).ToArray());
	}
}
