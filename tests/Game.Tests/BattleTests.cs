using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Battle actions in a match of two Players: each types the user's touches, both print what they see.</summary>
public class BattleTests
{
	const string Me = "MainScene/playerNode/me_", Other = "MainScene/playerNode/player_";
	const string Slot1 = "MainScene/inventoryPanel/consumableNode/slot1";

	/// <summary>A Player matched into the battle; its landing is awaited first (see Started).</summary>
	static PlayerProcess Landed(string account)
	{
		return new PlayerProcess(Programs.NewData(), MatchTests.RankingMatch(account, "wait 8"));
	}

	/// <summary>Waits until both Players' game clocks run (the game has started, the buttons work).</summary>
	static void Started(params PlayerProcess[] players)
	{
		foreach (var player in players)
			for (int i = 0; i < 30 && !Regex.IsMatch(player.Screen(), "gameCountDownLabel: \"04:[0-5]"); i++) player.Type("wait 1");
	}

	/// <summary>The place (x, z) and hp the Player printed last for `pos PATH`, once a screen after it is printed.</summary>
	static (float x, float z, int hp) Pos(PlayerProcess player, string path)
	{
		player.Screen();
		var all = Regex.Matches(player.Output, "pos " + path + @": (\S+) \S+ (\S+) facing .* hp (\d+)");
		Assert.True(all.Count > 0, player.Output);
		var m = all[all.Count - 1];
		return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
			int.Parse(m.Groups[3].Value));
	}

	static string[] Walk(int dx, int dy, double seconds)
	{
		return new[] { "press MainScene/joyStick", "drag MainScene/joyStick " + dx + " " + dy,
			"wait " + seconds.ToString(CultureInfo.InvariantCulture), "release MainScene/joyStick" };
	}

	/// <summary>The attack button held and turned away and back (to the east), so the weapon enters what is there while swinging.</summary>
	static readonly string[] Swing = { "press MainScene/attackBtn", "drag MainScene/attackBtn -80 0", "wait 0.6",
		"drag MainScene/attackBtn 160 0", "wait 0.2", "release MainScene/attackBtn", "wait 0.3" };

	/// <summary>The user walks east to the stage's first supply box, breaks it, walks over its supply, and so on for boxes 2 and 3.</summary>
	static string[] BreakThreeBoxesAndPickUp()
	{
		return Walk(40, 0, 0.35).Then(Swing).Then(Walk(40, 0, 0.3)).Then(Walk(40, 0, 0.2)).Then(Swing).Then(Walk(40, 0, 0.3))
			.Then(Walk(40, 0, 0.2)).Then(Swing).Then(Walk(40, 0, 0.3)).Then("wait 0.5");
	}

	/// <summary>What a slot of the inventory shows (its lines), e.g. Slot(screen, "weaponNode", 1).</summary>
	static string Slot(string screen, string node, int n)
	{
		var m = Regex.Match(screen, node + @"\n(?:      slot\d\n(?:        .*\n)*)*?      slot" + n + @"\n((?:        .*\n)*)");
		Assert.True(m.Success, screen);
		return m.Groups[1].Value;
	}

	[Fact]
	public void TheJoystickMovesThePlayerToTheSamePlaceOnBothClients()
	{
		using (var server = new ServerProcess("--log-commands"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			ann.Type("pos " + Me + "ann");
			var (x0, z0, _) = Pos(ann, Me + "ann");
			ann.Type("press MainScene/joyStick", "drag MainScene/joyStick 0 40", "wait 0.5", "release MainScene/joyStick", "wait 1", "pos " + Me + "ann");
			var (x, z, _) = Pos(ann, Me + "ann");
			bob.Type("wait 1", "pos " + Other + "ann");
			var (bx, bz, _) = Pos(bob, Other + "ann");
			Assert.True(System.Math.Abs(x - x0) + System.Math.Abs(z - z0) > 1, ann.Output);
			Assert.Equal((x, z), (bx, bz));
			Assert.Matches(@"relayed: 1 commands \(\d move ", server.Output);
		}
	}

	[Fact]
	public void TheVisionToggleSwapsTheCamerasAndTheButtonsThenSteerInThirdPerson()
	{
		using (var server = new ServerProcess("--log-commands"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			// in third person the attack button turns ann (north to north-east) and the joystick's up goes where she faces
			var third = ann.Screen("click MainScene/visionToggle", "press MainScene/attackBtn", "drag MainScene/attackBtn 80 0",
				"wait 0.5", "release MainScene/attackBtn", "press MainScene/joyStick", "drag MainScene/joyStick 0 40", "wait 0.5",
				"release MainScene/joyStick", "wait 1", "pos " + Me + "ann");
			var (x, z, _) = Pos(ann, Me + "ann");
			bob.Type("pos " + Other + "ann");
			var seen = Pos(bob, Other + "ann");
			Assert.True(x > 0.5 && z > 0.5, ann.Output);
			Assert.Equal((x, z), (seen.x, seen.z));
			Assert.Contains("\n  thirdPersonCamera\n", third);
			Assert.DoesNotContain("\n  godVisionCamera\n", third);
			var god = ann.Screen("click MainScene/visionToggle");
			Assert.Contains("\n  godVisionCamera\n", god);
			Assert.DoesNotContain("\n  thirdPersonCamera\n", god);
		}
	}

	[Fact]
	public void AHeldAttackButtonFiresOnlyOnceTheGameStartsAndWhileTheFireLockToggleIsOn()
	{
		using (var server = new ServerProcess("--log-commands"))
		using (var ann = new PlayerProcess(Programs.NewData(), MatchTests.RankingMatch("ann", "waitfor MainScene/attackBtn", "press MainScene/attackBtn")))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			ann.Type("release MainScene/attackBtn");      // pressed before the start, while the button took no press
			ann.Screen("wait 1");
			Assert.DoesNotContain("NullReferenceException", ann.Output);
			string[] hold = { "press MainScene/attackBtn", "drag MainScene/attackBtn -80 0", "wait 1.5", "release MainScene/attackBtn", "wait 0.5" };
			Assert.Contains("fireLockToggle [off]", ann.Screen(new[] { "click MainScene/fireLockToggle" }.Then(hold)));
			Assert.DoesNotMatch(@"\d attack ", server.Output);
			Assert.Contains("fireLockToggle [on]", ann.Screen(new[] { "click MainScene/fireLockToggle" }.Then(hold)));
			Assert.Matches(@"\d attack ", server.Output);
		}
	}

	[Fact]
	public void AFistSwungIntoTheOtherPlayerHurtsHimOnBothClients()
	{
		using (var server = new ServerProcess("--log-commands"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			// a step away, then the attack button held and turned back towards bob: the fist enters him while swinging
			ann.Type("press MainScene/joyStick", "drag MainScene/joyStick 0 40", "wait 0.2", "release MainScene/joyStick",
				"press MainScene/attackBtn", "wait 0.6", "drag MainScene/attackBtn 0 -80", "wait 0.1", "release MainScene/attackBtn",
				"wait 1", "pos " + Other + "bob");
			Assert.Equal(1900, Pos(ann, Other + "bob").hp);
			bob.Type("pos " + Me + "bob");
			Assert.Equal(1900, Pos(bob, Me + "bob").hp);
			Assert.Matches(@"\d attack .*\n(.*\n)*.*\d hitPlayer \d -100\)", server.Output);
		}
	}

	[Fact]
	public void BrokenSupplyBoxesDropArmorWeaponsAndConsumablesIntoTheirSlots()
	{
		using (var server = new ServerProcess("--log-commands --box-props 210001,500001,220001x2"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			var screen = ann.Screen(BreakThreeBoxesAndPickUp().Then("pos " + Me + "ann"));
			Assert.Contains("nameLabel: \"" + Harness.Text("prop_name_210001") + "\"", Slot(screen, "weaponNode", 1));
			Assert.Contains("nameLabel: \"" + Harness.Text("prop_name_500001") + "\"", Slot(screen, "armorNode", 1));
			Assert.Contains("nameLabel: \"" + Harness.Text("prop_name_220001") + "\"", Slot(screen, "consumableNode", 1));
			Assert.Contains("cntLabel: \"2\"", Slot(screen, "consumableNode", 1));
			Assert.Contains("heavyLabel: \"9\"", screen);    // 4 + 3 + 2
			Assert.Contains("RightWeaponAdjustedPoint\n                  210001(Clone)", screen);    // the blade replaces the bare fist
			Assert.Equal(2200, Pos(ann, Me + "ann").hp);      // the helmet's hp
			bob.Type("pos " + Other + "ann");
			Assert.Equal(2200, Pos(bob, Other + "ann").hp);
			for (int box = 1; box <= 3; box++) Assert.Matches(@"\d hitBox " + box + @" 0[,)](.*\n)*.*\d pickSupply " + box + " 0", server.Output);
		}
	}

	[Fact]
	public void TheInventoryHealsEquipsAndThrowsAndItsWeightSlowsThePlayer()
	{
		const string Slots = "MainScene/inventoryPanel/";
		using (var server = new ServerProcess("--log-commands --box-props 210001,500001,220001x2"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			// bob punches ann (as in the attack test), then ann gathers a blade, a helmet and two heal potions
			bob.Screen(Walk(0, 40, 0.2).Then("press MainScene/attackBtn", "wait 0.6", "drag MainScene/attackBtn 0 -80", "wait 0.1",
				"release MainScene/attackBtn", "wait 1"));
			ann.Type(BreakThreeBoxesAndPickUp().Then("pos " + Me + "ann"));
			Assert.Equal(2090, Pos(ann, Me + "ann").hp);    // 1900 of 2000, kept in proportion as the helmet raises it to 2200
			ann.Type("click " + Slots + "consumableNode/slot1", "wait 0.5", "pos " + Me + "ann");
			Assert.Equal(2200, Pos(ann, Me + "ann").hp);    // +300, up to the most
			var armed = ann.Screen("click " + Slots + "weaponNode/slot1", "wait 0.5");
			Assert.Contains("RightWeaponAdjustedPoint\n                  210001(Clone)", armed);
			// a walk north with the load (weight 9), then the helmet and the blade thrown away (weight 2) and the same walk
			ann.Type("pos " + Me + "ann");
			var start = Pos(ann, Me + "ann");
			ann.Type(Walk(0, 40, 0.5).Then("pos " + Me + "ann"));
			var loaded = Pos(ann, Me + "ann");
			ann.Type("drag " + Slots + "armorNode/slot1 200 0", "drag " + Slots + "weaponNode/slot1 200 0", "wait 0.5", "pos " + Me + "ann");
			var unloaded = Pos(ann, Me + "ann");
			ann.Type(Walk(0, 40, 0.5).Then("pos " + Me + "ann"));
			var light = Pos(ann, Me + "ann");
			Assert.Equal(2000, unloaded.hp);
			Assert.Equal((100 - 9) / (100 - 2.0), (loaded.z - start.z) / (light.z - unloaded.z), 2);
			var screen = ann.Screen();
			Assert.Contains("cntLabel: \"1\"", Slot(screen, "consumableNode", 1));
			Assert.Contains("nameLabel: \"" + Harness.Text("prop_name_500000") + "\"", Slot(screen, "armorNode", 1));
			Assert.Contains("heavyLabel: \"2\"", screen);
			var seen = bob.Screen("wait 1", "pos " + Other + "ann");
			Assert.Equal(light, Pos(bob, Other + "ann"));
			Assert.Matches(@"supplyNode\n    Supply\(Clone\)\n      model\n      500001\(Clone\)\n    Supply\(Clone\)\n      model\n      210001\(Clone\)", seen);
			Assert.Matches(@"\d useInventory 0 0(.*\n)*.*\d equipWeapon 0 0(.*\n)*.*\d throwArmor 0 0[,)](.*\n)*.*\d throwWeapon 0 0", server.Output);
		}
	}

	[Fact]
	public void PistolShotsKillTheOtherPlayerTheKillerSearchesHimAndTheLastOneWins()
	{
		using (var server = new ServerProcess("--log-commands --box-props 210003x20"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			// bob steps north to (0, 1.5); ann breaks the first box, takes its pistol (20 rounds), and holds the attack button
			// aimed back at bob, west-north-west from (4, -0.2)
			bob.Type(Walk(0, 40, 0.2));
			var killed = ann.Screen(Walk(40, 0, 0.35).Then(Swing).Then(Walk(40, 0, 0.3)).Then("wait 0.5",
				"click MainScene/inventoryPanel/weaponNode/slot1", "wait 0.3",
				"press MainScene/attackBtn", "drag MainScene/attackBtn -80 34", "wait 11", "release MainScene/attackBtn"));
			var seen = bob.Screen();
			var lost = bob.Screen("wait 2");
			var won = ann.Screen("wait 2");
			Assert.True(Regex.Matches(server.Output, @"\d hitPlayer \d -200").Count >= 9, server.Output);    // 200 a shot, of 2000
			Assert.Matches(@"\d searchEar 220005 1", server.Output);
			Assert.Matches(@"LoseGameRequest user \d: rank 2, kill 0", server.Output);
			Assert.Matches(@"WinGameRequest user \d: rank 1, kill 1", server.Output);
			foreach (var screen in new[] { killed, seen }) {
				Assert.Contains("PlayerKilledPanel(Clone)\n      killedPlayerLabel: \"bob\"\n      byPlayerLabel: \"ann\"", screen);
				Assert.Matches(@"    Supply\(Clone\)\n      model\n      220005\(Clone\)", screen);    // the ear, found on the body
			}
			Assert.Contains("GameOverPanel(Clone)\n      rankLabel: \"2\"", lost);
			Assert.Contains("GameOverPanel(Clone)\n      rankLabel: \"1\"", won);
		}
	}

	[Fact]
	public void ABombHurtsThoseWithinSevenAndBreaksBoxesAndASpeedPotionSpeedsUpByHalf()
	{
		using (var server = new ServerProcess("--log-commands --box-props 220002,220006"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			// the bomb from box 1, set off four from bob and two from box 2; a walk north and back at the usual speed
			ann.Type(Walk(40, 0, 0.35).Then(Swing).Then(Walk(40, 0, 0.3)).Then("wait 0.5", "click " + Slot1, "wait 1", "pos " + Other + "bob",
				"pos " + Me + "ann").Then(Walk(0, 40, 0.5)).Then("pos " + Me + "ann").Then(Walk(0, -40, 0.5)));
			var usual = Pos(ann, Me + "ann").z;
			var bombed = Pos(ann, Other + "bob").hp;
			bob.Type("pos " + Me + "bob");
			Assert.Equal(bombed, Pos(bob, Me + "bob").hp);
			Assert.Matches(@"\d hitPlayer \d -500(.*\n)*.*\d hitBox 2 0", server.Output);
			// box 2's speed potion picked up and drunk, and the same walk
			ann.Type(Walk(40, 0, 0.4).Then("wait 0.5", "click " + Slot1, "wait 0.5", "pos " + Me + "ann").Then(Walk(0, 40, 0.5)).Then("pos " + Me + "ann"));
			var fast = Pos(ann, Me + "ann").z;
			Assert.Matches(@"\d pickSupply \d 0(.*\n)*.*\d useInventory 0 0", server.Output);
			var from = Regex.Matches(ann.Output, "pos " + Me + @"ann: \S+ \S+ (\S+)");
			float start1 = float.Parse(from[from.Count - 4].Groups[1].Value, CultureInfo.InvariantCulture);
			float start2 = float.Parse(from[from.Count - 2].Groups[1].Value, CultureInfo.InvariantCulture);
			Assert.Equal(1.5, (fast - start2) / (usual - start1), 2);
		}
	}

	[Fact]
	public void AShieldTurnsHitsToNothingAndARadarPinsTheOthersOnTheMiniMapForItsTime()
	{
		using (var server = new ServerProcess("--log-commands --box-props 220003,220004"))
		using (var ann = Landed("ann"))
		using (var bob = Landed("bob")) {
			Started(ann, bob);
			// ann takes box 1's shield; bob follows to a step west of her and swings at her while it holds
			ann.Screen(Walk(40, 0, 0.35).Then(Swing).Then(Walk(40, 0, 0.3)).Then("wait 0.5"));
			bob.Screen(Walk(40, 0, 0.35).Then(Walk(40, 0, 0.3)).Then("wait 0.5"));
			ann.Screen("click " + Slot1, "wait 0.5");    // the shield is up on both sides before bob swings
			bob.Type(Swing.Then("wait 1", "pos " + Other + "ann"));
			Assert.Equal(2000, Pos(bob, Other + "ann").hp);
			Assert.Matches(@"\d useInventory 0 0(.*\n)*.*\d hitPlayer \d -0[,)]", server.Output);
			// box 2's radar: bob's pin on ann's minimap for three seconds, and the news on bob's screen
			var pinned = ann.Screen(Walk(40, 0, 0.2).Then(Swing).Then(Walk(40, 0, 0.3)).Then("wait 0.5", "click " + Slot1, "wait 0.5"));
			Assert.Matches(@"otherPlayerNode\n      \d+\n", pinned);
			Assert.Contains("contentLabel: \"" + string.Format(Harness.Text("ui_useRadar"), "ann") + "\"", bob.Screen());
			Assert.Contains("otherPlayerNode\n    otherPlayerPinPrefab", ann.Screen("wait 3"));
		}
	}
}
