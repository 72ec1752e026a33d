// The menu's shop, treasure chest, rune, skin, purchase and ad jobs, played as a user plays them.
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Path prefix of the shop's chest list; a chest's name and "/buyBtn" are appended to reach its
	/// buy button.
	/// </summary>
	const string Chests = "ShopScene/treasurePanel/scrollview/container/";
	/// <summary>
	/// The rune item in the second equip slot, which the server logs as slot 2 and stores at index
	/// 1 of the slot array.
	/// </summary>
	const string Slot2 = "RuneScene/equippingPanel/slotNode/slot2/equipItemPrefab(Clone)";
	const string Storage = "RuneScene/storagePanel/";

	/// <summary>A new player registers, reaches the menu and plays the steps; answers the screens printed.</summary>
	static string[] Play(string account, params string[] steps)
	{
		// The login steps for the account run first and the test's steps after them, all on new
		// player data.
		var output = Programs.Player(Programs.NewData(), Programs.ToMenu(account).Then(steps));
		// Any step reported as failed fails the test before a screen is inspected.
		Assert.DoesNotContain("command failed", output);
		// Skip(1) drops the log printed before the first marker, so index 0 is the first "screen"
		// step; for example "log--- screen ---A--- screen ---B" gives ["A", "B"].
		return output.Split(new[] { "--- screen ---" }, StringSplitOptions.None).Skip(1).ToArray();
	}

	/// <summary>The printed lines of a root object and its children, or "" when it is not on the screen.</summary>
	static string Root(string screen, string name)
	{
		// Matches the name at the start of a line, then every following line indented by two
		// spaces, stopping at the first unindented line; the name is escaped so "(Clone)" matches
		// literally, and a failed match gives an empty Value.
		var match = Regex.Match(screen, "^" + Regex.Escape(name) + "\n(  .*\n)*", RegexOptions.Multiline);
		return match.Value;
	}

	[Fact]
	public void ChestIsPaidAndShowsTheServersRewardsOnlyWithEnoughMoney()
	{
		using (var server = new ServerProcess()) {
			// Buys the cheap chest, closes its result, then tries the Royal chest, taking one
			// screen after each of the three.
			var screens = Play("ann", "click MenuScene/shopBtn", "wait 2", "click " + Chests + "Rune Chest/buyBtn", "wait 7", "screen",
				"click TreasureScene/okBtn", "wait 2", "screen", "click " + Chests + "Royal Rune Chest/buyBtn", "wait 2", "screen");
			// The reward is random on the server, so its coin amount and rune id are read from the
			// server's log and used in the checks below.
			var opened = Regex.Match(server.Output, @"chest 1 for 500 coin: SUCCESS, \+(\d+) coin, runes \[(\d+)\]");
			Assert.True(opened.Success, server.Output);
			string coin = opened.Groups[1].Value, rune = Harness.Text("rune_name_" + opened.Groups[2].Value);
			Assert.Contains("  coinLabel: \"" + coin + "\"", Root(screens[0], "TreasureScene"));
			Assert.Contains("nameLabel: \"" + rune + "\"", Root(screens[0], "TreasureScene"));
			// Starting coins minus price plus reward; a reward of 120, for example, gives 1000 -
			// 500 + 120 = 620.
			Assert.Contains("coinLabel: \"" + (1000 - 500 + int.Parse(coin)) + "\"", Root(screens[0], "MenuScene"));
			// After OK the treasure scene is gone and the shop is back.
			Assert.Equal("", Root(screens[1], "TreasureScene"));
			Assert.NotEqual("", Root(screens[1], "ShopScene"));
			// 100 diamonds with 20: the hint for the diamonds alone, and nothing sent.
			Assert.Contains("NotEnoughMoney(Clone)", screens[2]);
			Assert.Contains("diamondHintLabel: \"", screens[2]);
			Assert.DoesNotContain("coinHintLabel: \"", screens[2]);
			Assert.DoesNotContain("crystalHintLabel: \"", screens[2]);
			Assert.Single(Regex.Matches(server.Output, "OpenTreasureRequest"));
		}
	}

	[Fact]
	public void RuneGoesIntoTheChosenSlotAndComesOff()
	{
		using (var server = new ServerProcess()) {
			// Clicks the slot, picks a rune from the change list, then takes it off through the
			// same slot's button.
			var screens = Play("bo", "click MenuScene/runeBtn", "wait 2", "click " + Slot2,
				"click RuneScene/equippingPanel/changeScrollView/container/changeItemPrefab(Clone)", "wait 2", "screen",
				"click " + Slot2 + "/takeOffBtn", "wait 2", "screen");
			Assert.Contains("slot 2 <- rune 600301: SUCCESS, slots [0,600301,0,0,0,0]", server.Output);
			// Taking a rune off is sent as rune 0 into the same slot.
			Assert.Contains("slot 2 <- rune 0: SUCCESS, slots [0,0,0,0,0,0]", server.Output);
			// The indentation ties the name label to the item inside slot2, not to another slot's
			// item.
			Assert.Contains("slot2\n        equipItemPrefab(Clone)\n          nameLabel: \"" + Harness.Text("rune_name_600301") + "\"", screens[0]);
			Assert.Contains("totalLvLabel: \"1\"", screens[0]);
			Assert.Contains("generalDefenceLabel: \"+2.0%\"", screens[0]);
			// The emptied slot keeps its item node, with an empty name.
			Assert.Contains("slot2\n        equipItemPrefab(Clone)\n          nameLabel: \"\"", screens[1]);
			Assert.Contains("totalLvLabel: \"0\"", screens[1]);
			// With no rune worn, the defence bonus line is left out rather than shown as zero.
			Assert.DoesNotContain("generalDefenceLabel", screens[1]);
		}
	}

	[Fact]
	public void RuneUpgradeCostsCrystalsAndDecomposeGivesThem()
	{
		using (var server = new ServerProcess()) {
			// The rune's display name is also its node name in the storage list, so it serves both
			// for clicking and for checking.
			string two = Harness.Text("rune_name_600102");
			// The first upgrade acts on the rune selected by default; the second acts on the rune
			// it produced.
			var screens = Play("cy", "click MenuScene/runeBtn", "wait 2", "click RuneScene/equippingPanel/storageBtn",
				"click " + Storage + "upgradeBtn", "click " + Storage + "upgradeConfirm/confirmBtn", "wait 2", "screen",
				"click " + Storage + "scrollview/container/" + two, "click " + Storage + "upgradeBtn",
				"click " + Storage + "upgradeConfirm/confirmBtn", "wait 1",
				"click " + Storage + "decomposeBtn", "click " + Storage + "decomposeConfirm/confirmBtn", "wait 2", "screen");
			Assert.Contains("rune 600101 -> 600102 for 100 crystal: SUCCESS", server.Output);
			// 200 crystals at the start minus 100 for the upgrade.
			Assert.Contains("crystalLabel: \"100\"", screens[0]);
			// The eight-space indent matches entries of the storage list.
			Assert.Contains("\n        " + two + "\n", screens[0]);
			// The next level costs 200 crystals, more than the 100 left: the hint, and nothing sent.
			Assert.Single(Regex.Matches(server.Output, "ComposeUserRuneRequest"));
			Assert.Contains("NotEnoughMoney(Clone)", screens[1]);
			Assert.Contains("rune 600102 for +30 crystal: SUCCESS", server.Output);
			// The 100 left plus 30 from the decomposed rune.
			Assert.Contains("crystalLabel: \"130\"", screens[1]);
			Assert.DoesNotContain("\n        " + two + "\n", screens[1]);
		}
	}

	[Fact]
	public void SkinIsShownAsTheCarouselTurnsThenUnlockedAndWornOnTheMenu()
	{
		using (var server = new ServerProcess()) {
			// Each drag of -480 turns the carousel to the next skin; the second unlock and select
			// target the third skin.
			var screens = Play("di", "click MenuScene/skinBtn", "wait 3", "screen", "drag SkinScene/spinPanel -480", "wait 3", "screen",
				"click SkinScene/unlockBtn", "wait 2", "click SkinScene/selectBtn", "wait 2",
				"drag SkinScene/spinPanel -480", "wait 3", "click SkinScene/unlockBtn", "click SkinScene/selectBtn", "wait 1",
				"click SkinScene/backBtn", "wait 2", "screen");
			Assert.Contains("nameLabel: \"" + Harness.Text("skin_name_400001") + "\"", Root(screens[0], "SkinScene"));
			Assert.Contains("nameLabel: \"" + Harness.Text("skin_name_400002") + "\"", Root(screens[1], "SkinScene"));
			// The price shown is that of the skin now in front.
			Assert.Contains("priceLabel: \"800\"", Root(screens[1], "SkinScene"));
			Assert.Contains("skin 400002 for 800 coin: SUCCESS", server.Output);
			Assert.Contains("ChangeUserSkinRequest user 1: skin 400002 SUCCESS", server.Output);
			// The third skin costs 300 diamonds, with 20: the hint; locked, it is not put in use either.
			Assert.Single(Regex.Matches(server.Output, "UnlockUserSkinRequest"));
			Assert.Single(Regex.Matches(server.Output, "ChangeUserSkinRequest"));
			Assert.Contains("NotEnoughMoney(Clone)", screens[2]);
			Assert.Equal("", Root(screens[2], "SkinScene"));
			// The menu shows the worn skin's model in place of the first one.
			Assert.Contains("400002Color1@Prefab(Clone)", Root(screens[2], "MenuEnvironment"));
			Assert.DoesNotContain("400001Color1@Prefab(Clone)", Root(screens[2], "MenuEnvironment"));
			// 1000 coins minus the 800 paid for the skin.
			Assert.Contains("coinLabel: \"200\"", Root(screens[2], "MenuScene"));
		}
	}

	[Fact]
	public void AnAdWatchedToTheEndGivesFiftyCoins()
	{
		using (var server = new ServerProcess()) {
			var screens = Play("ed", "click MenuScene/adsBtn", "wait 3", "screen");
			Assert.DoesNotContain("Ads not ready", screens[0]);
			// 1000 starting coins plus the 50 reward.
			Assert.Contains("coinLabel: \"1050\"", Root(screens[0], "MenuScene"));
		}
	}

	[Fact]
	public void ADiamondPurchaseInTheShopIsAnsweredUnpaidAndGivesNothing()
	{
		using (var server = new ServerProcess()) {
			var screens = Play("fay", "click MenuScene/shopBtn", "wait 2", "click ShopScene/iapDiamondBtn", "wait 1",
				"click ShopScene/diamondPanel/scrollview/container/1200 Diamonds/buyBtn", "wait 1", "screen");
			Assert.Contains("rewardLabel: \"1200\"", Root(screens[0], "ShopScene"));
			// Opening the diamond tab takes the chest panel off the shop screen.
			Assert.DoesNotContain("treasurePanel", Root(screens[0], "ShopScene"));
			Assert.Contains("contextLabel: \"purchase failed, id = cyvera.thosecoolguys.1\"", screens[0]);
			// The loading panel is removed once the purchase has failed.
			Assert.DoesNotContain("LoadingPanel", screens[0]);
			Assert.Contains("diamondLabel: \"20\"", screens[0]);
			// An unpaid purchase never reaches the server.
			Assert.DoesNotContain("InAppPurchase", server.Output);
		}
	}

	[Fact]
	public void APaidPurchaseIsCreditedByTheServerOnceAndAddsItsDiamonds()
	{
		// Runs the game's client in this process instead of through the player.
		Harness.App(typeof(AppDelegate), typeof(UserData), typeof(IapController));
		var user = Connected("gus", 29151);
		var socket = SocketManager.sharedManager();
		string product = IapController.getProductId("1");
		// Waits until the controller exists and gives a price other than "--" for the product,
		// before buying it.
		Harness.Pump(() => IapController.current != null && IapController.current.getProductPriceStr(product) != "--");
		int diamonds = UserData.current.diamond;

		// Only the test's own call makes the store pay: the receipt goes to the server, which credits 1200 diamonds.
		UnityPurchasing.TestPaysNextPurchase = true;
		IapController.current.buyProduct(product);
		// Exactly one receipt awaits validation; it is kept so that the same transaction can be
		// sent again below.
		var paid = IapController.current.validateList.Single();
		// The list empties once the server has answered the validation.
		Harness.Pump(() => IapController.current.validateList.Count == 0);
		Assert.Equal(diamonds + 1200, UserData.current.diamond);
		Hashtable profile = null;                // as the next login fetches it
		socket.fetchUserProfile(info => profile = info, null);
		Harness.Pump(() => profile != null);
		// The server's own record holds the 20 starting diamonds plus the 1200 credited, whatever
		// the client shows.
		Assert.Equal(20 + 1200, profile.intForKey("diamond", 0));

		// The same transaction again is refused and credits nothing.
		Assert.False(Accepted((s, f) => socket.buyIapDiamond(paid.transactionId, paid.receipt, s, f)));
		Assert.Equal(20 + 1200, user.diamond);
		socket.gameChannel.disconnectFromServer(null);
	}

	/// <summary>Sends one request through the game's client; answers whether the server accepted it.</summary>
	static bool Accepted(Action<Action<Hashtable>, Action<Hashtable>> send)
	{
		// Stays null until one of the two callbacks sets it.
		bool? ok = null;
		send(info => ok = true, info => ok = false);
		// Pumps until either callback has run.
		Harness.Pump(() => ok.HasValue);
		return ok.Value;
	}

	/// <summary>The game server's front on the port, in this process, and the game's client connected to it as the account's user.</summary>
	static Store.User Connected(string account, int port)
	{
		var settings = new Settings { ip = Programs.Ip, gamePort = port };
		var store = new Store(settings);
		var user = store.UserOf(account);
		// The game server's front runs in this process against the same store, so the tests can
		// change the user's record directly.
		new GameFront(settings, store, new System.Random()).Start();
		// The client's current user is set to the store's user before connecting.
		UserData.current.userId = user.userId;
		bool connected = false;
		// The connection is asynchronous; the pump below waits for its callback.
		SocketManager.sharedManager().gameChannel.connectToServer(settings.ip, port, () => connected = true, null);
		Harness.Pump(() => connected);
		return user;
	}

	[Fact]
	public void ServerRefusesRuneChangesTheProfileDoesNotAllow()
	{
		Harness.App(typeof(AppDelegate), typeof(UserData));
		var user = Connected("fox", 29150);      // level 1, 200 crystals, runes 600101, 600201, 600301
		user.addRunes(600105, 1);                // the top level
		user.addRunes(600103, 1);                // for level 2 and up
		var socket = SocketManager.sharedManager();

		Assert.False(Accepted((s, f) => socket.upgradeRune(600105, s, f)));
		// Equipping the level-2 rune is refused while the user is at level 1.
		Assert.False(Accepted((s, f) => socket.equipRune(1, 600103, s, f)));
		Assert.False(Accepted((s, f) => socket.upgradeRune(600401, s, f)));    // not owned
		user.crystal = 50;
		Assert.False(Accepted((s, f) => socket.upgradeRune(600101, s, f)));    // costs 100
		// None of the refused requests changed a slot.
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, user.runeSlots);
		Assert.Equal(new[] { 600101, 600103, 600105, 600201, 600301 }, user.runeStorage.Keys.ToArray());

		// Decomposing comes first so that the crystals it gives make the upgrade affordable.
		Assert.True(Accepted((s, f) => socket.decomposeRune(600105, s, f)));
		Assert.True(Accepted((s, f) => socket.upgradeRune(600101, s, f)));
		// 50 left, plus 310 from decomposing rune 600105, minus 100 for the upgrade, gives 260.
		Assert.Equal(50 + 310 - 100, user.crystal);
		// 600101 became 600102, and 600105 is gone.
		Assert.Equal(new[] { 600102, 600103, 600201, 600301 }, user.runeStorage.Keys.ToArray());
		socket.gameChannel.disconnectFromServer(null);
	}
}
