/*
 * Plays the battle's buttons, and what happens without a touch, in a ranking match between two
 * Player processes and one server. InBattle starts the server and both Players, splices any extra
 * menu steps into ann's script, waits for the landed screen and hands everything to a test body.
 * Each test then drives ann through Screen (typed steps, then the printed scene tree) and checks
 * ann's and bob's screens and logs, the server's log, or ann's data folder. Nested usings dispose
 * bob, then ann, then the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The battle's buttons and what happens on its own (skills, emotions, hide points, gas, guides, voice), played
/// by two Players in one match.</summary>
public class BattleActionTests
{
	/// <summary>
	/// Prefix of every battle control path that is clicked, pressed or slid.
	/// </summary>
	const string Main = "MainScene/";

	/// <summary>Two Players (ann first, bob) in a ranking match, landed; play gets the server, both, ann's landed screen and data.</summary>
	static void InBattle(string serverArgs, string[] annFirst, Action<ServerProcess, PlayerProcess, PlayerProcess, string, string> play)
	{
		// The data folder is kept so a test can read ann's saved PlayerPrefs.txt after play.
		string annData = Programs.NewData();
		var annSteps = MatchTests.RankingMatch("ann");
		// The extra steps go in after the first seven steps of ann's match script and before the
		// rest of it. An empty array leaves the script unchanged.
		if (annFirst.Length > 0) annSteps = annSteps.Take(7).Concat(annFirst).Concat(annSteps.Skip(7)).ToArray();
		using (var server = new ServerProcess(serverArgs))
		using (var ann = new PlayerProcess(annData, annSteps))
		using (var bob = new PlayerProcess(Programs.NewData(), MatchTests.RankingMatch("bob"))) {
			// ann's screen after a 12 s wait is the landed screen every test body starts from.
			var landed = ann.Screen("wait 12");
			bob.Screen();
			play(server, ann, bob, landed, annData);
		}
	}

	/// <summary>
	/// Output may end lines with CRLF. Dropping the CR lets expected "\n" sequences match.
	/// </summary>
	static string NoCr(string s) { return s.Replace("\r", ""); }

	[Fact]
	public void TheSkillButtonCastsTheSkinsSkillForBothAndThenCoolsDown()
	{
		InBattle("", new string[0], (server, ann, bob, landed, data) => {
			Assert.Contains("nameLabel: \"" + Harness.Text("skill_name_800002") + "\"", landed);
			// Before the first cast, the cooldown mask is empty.
			Assert.Contains("cdMask [fill 0]\n    unCdMask\n", landed);
			var cast = ann.Screen("click " + Main + "skillBtn", "wait 0.5");
			// Half a second after the cast, cdMask is just under full and unCdMask just above
			// zero, so the cooldown is running.
			Assert.Matches(@"cdMask \[fill 0\.9\d\]\n    unCdMask \[fill 0\.0\d\]", cast);
			Assert.Matches("me_ann\n(      .*\n)*      SkillEffect_800002_EmergentHeal\\(Clone\\)", cast);
			Assert.Contains("nameLabel: \"ann\"\n      hintLabel: \"+300\"", cast);
			var again = ann.Screen("click " + Main + "skillBtn", "wait 2");
			Assert.DoesNotContain("SkillEffect_800002", again);
			// Exactly one load of the skill prefab on each side: the second click, made during
			// cooldown, casts nothing.
			Assert.Single(Regex.Matches(ann.Output, "\nPrefab/Skill/Skill_EmergencyHeal\r?\n"));
			Assert.Single(Regex.Matches(bob.Output, "\nPrefab/Skill/Skill_EmergencyHeal\r?\n"));
		});
	}

	[Fact]
	public void AnUnlockedSkinBringsItsOwnSkillAndCooldown()
	{
		// Drags the skin carousel, unlocks and selects the skin there, and returns to the menu
		// before the match.
		InBattle("", new[] { "click MenuScene/skinBtn", "wait 3", "drag SkinScene/spinPanel -480", "wait 3", "click SkinScene/unlockBtn",
			"wait 2", "click SkinScene/selectBtn", "wait 2", "click SkinScene/backBtn", "wait 2" }, (server, ann, bob, landed, data) => {
			Assert.Contains("nameLabel: \"" + Harness.Text("skill_name_800005") + "\"", landed);
			var cast = ann.Screen("click " + Main + "skillBtn", "wait 0.5");
			Assert.Matches("me_ann\n(      .*\n)*      SkillDash\n", cast);
			// Dash cools down in 45 s (the heal in 60): 7 s on, the mask is down to 0.84 (the heal's would be 0.88)
			Assert.Matches(@"cdMask \[fill 0\.8[0-6]\d*\]", ann.Screen("wait 6.5"));
			Assert.Contains("\nPrefab/Skill/Skill_Dash", bob.Output);
		});
	}

	[Fact]
	public void TheEmotePickedUnderTheFingerShowsOverThePlayerOnBothScreens()
	{
		InBattle("", new string[0], (server, ann, bob, landed, data) => {
			Assert.DoesNotContain("emotionPanel", landed);
			// A press opens the emote panel under the button.
			Assert.Contains("emotionBtn\n    emotionPanel\n    container\n      emotion1", ann.Screen("press " + Main + "emotionBtn"));
			// Sliding onto the third emote and releasing sends it and closes the panel.
			var sent = ann.Screen("slide " + Main + "emotionBtn/container/emotion3", "release", "wait 0.5");
			Assert.DoesNotContain("emotionPanel", sent);
			Assert.Matches("me_ann\n(      .*\n)*      EmotionBubble\n", sent);
			Assert.Matches("player_ann\n(      .*\n)*      EmotionBubble\n", bob.Screen());
			// The third emote loads the matching Emotion_03 effect on bob's side.
			Assert.Contains("Resources/bundles/Effects/Prefabs/Emotion_03", bob.Output);
		});
	}

	[Fact]
	public void TheGuidePanelsChainOnceAndAreRemembered()
	{
		InBattle("", new string[0], (server, ann, bob, landed, data) => {
			Assert.Contains("GuidePanel_GameGoal(Clone)", landed);
			var move = ann.Screen("click UI Root/Camera/GuidePanel_GameGoal(Clone)/okBtn", "wait 0.5");
			Assert.DoesNotContain("GuidePanel_GameGoal", move);
			Assert.Contains("GuidePanel_Move(Clone)", move);
			var attack = ann.Screen("click UI Root/Camera/GuidePanel_Move(Clone)/okBtn", "wait 0.5");
			Assert.Contains("GuidePanel_Attack(Clone)", attack);
			// The third ok ends the chain; no guide panel is left.
			Assert.DoesNotContain("GuidePanel", ann.Screen("click UI Root/Camera/GuidePanel_Attack(Clone)/okBtn", "wait 0.5"));
			// gameGoal, move, attack and the hide point the players landed in: bits 0, 1, 2 and 6
			Assert.Contains("i\tGuideFlag\t71\n", NoCr(File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"))));
		});
	}

	[Fact]
	public void PlayersLandingInAHidePointAreHiddenThereOnBothSides()
	{
		InBattle("", new string[0], (server, ann, bob, landed, data) => {
			foreach (var output in new[] { ann.Output, bob.Output })
				Assert.Contains("blank prefab for Resources/Prefab/UI/GuidePanel_HidePoint", output);
			Assert.Contains("HidePoints\n    HidePoint_1\n", landed);
		});
	}

	[Fact]
	public void TheGasStartsAtItsTurnShowsOnTheMiniMapAndHurtsThoseOutsideTillTheyDie()
	{
		// turns every 20 ms: turn 600 comes 12 s after the start; the gas moves far off, so both players are soon outside
		InBattle("--turn-ms 20 --gas-range 100000 --seed 1", new string[0], (server, ann, bob, landed, data) => {
			Assert.DoesNotContain("GuidePanel_PoisonGas", landed);
			Assert.Contains("    gasSp [hidden]\n", landed);
			// By this point the gas has started; the notice, its guide and the minimap's gas
			// sprite appear.
			var gas = ann.Screen("wait 8");
			Assert.Contains("contentLabel: \"" + Harness.Text("ui_toxicStart") + "\"", gas);
			Assert.Contains("GuidePanel_PoisonGas(Clone)", gas);
			Assert.Contains("    myPin\n    gasSp\n", gas);
			// Twenty more seconds outside the gas are enough for both players to die of it.
			ann.Screen("wait 20");
			Assert.Contains("Resources/Prefab/UI/PlayerKilledPanel", ann.Output);
			Assert.Contains("Resources/Prefab/UI/PlayerKilledPanel", bob.Output);
			// A death from gas reaches the server as a loss ranked 2 with no kills.
			Assert.Matches(@"room LoseGameRequest user \d: rank 2, kill 0", server.Output);
		});
	}

	[Fact]
	public void PushToTalkOpensTheMicInTheMatchsVoiceRoom()
	{
		InBattle("", new[] { "click MenuScene/settingBtn", "wait 2", "click SettingScene/voiceToggle", "click SettingScene/backBtn", "wait 3" },
			(server, ann, bob, landed, data) => {
			// With voice turned on in settings, the battle shows the push-to-talk button.
			Assert.Contains("voiceBtn\n    voiceIcon\n", landed);
			ann.Screen("press " + Main + "voiceBtn", "wait 1", "release");
			var said = NoCr(ann.Output);
			Assert.Contains("GVoiceController=> JoinTeamRoom ret = 0\n", said);
			Assert.Contains("GVoiceController=> OnJoinRoom: code=JoinRoomSuccess, roomName=1, memberId=1\nGVoiceController=> OpenSpeaker ret = 0\n", said);
			// The mic opens on the press and closes on the release, in the order of ann's typed
			// steps.
			Assert.Contains("> press MainScene/voiceBtn\nGVoiceController=> OpenMic ret = 0\n", said);
			Assert.Contains("> release\nGVoiceController=> CloseMic ret = 0\n", said);
			// bob never turned voice on, so his Player makes no voice calls at all.
			Assert.DoesNotContain("GVoiceController", bob.Output);
		});
	}
}
