/*
 * Plays whole matches with one or two Player processes against a server. The server is started
 * with options that shape matching, datagram loss, turn stalls and players leaving. Each test then
 * checks both the server log and the printed screens. RankingMatch builds the steps from a new
 * account to the ranking queue, and Pair runs two such Players side by side. Tests that print
 * several screens split the output on the screen marker. Index 0 of the split is what came before
 * the first screen, and index n is the n-th screen.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// Path of the battle panel instance under the UI root; the game-mode buttons sit below it.
	/// </summary>
	const string Battle = "UI Root/Camera/BattlePanel(Clone)/";

	/// <summary>A new account made through the register panel, then the menu's battle panel and the ranking button.</summary>
	internal static string[] RankingMatch(string account, params string[] then)
	{
		// The one-second wait lets the battle panel appear before its ranking button is clicked;
		// the caller's steps follow that click.
		return Programs.ToMenu(account).Then("click MenuScene/startGameBtn", "wait 1", "click " + Battle + "rankGameBtn").Then(then);
	}

	/// <summary>Two Players at once, each typing its commands; answers both outputs.</summary>
	static string[] Pair(string[] first, string[] second)
	{
		// The meanwhile action runs the second Player from start to quit while the first keeps
		// running, since the first already has its commands typed. The first is only quit
		// afterwards. This captured local carries the second output out of the lambda.
		string other = null;
		var output = Programs.Player(Programs.NewData(), () => other = Programs.Player(Programs.NewData(), second), first);
		return new[] { output, other };
	}

	static string Text(string key) { return Harness.Text(key); }

	[Fact]
	public void TwoRankingPlayersAreMatchedIntoOneRoomAndLandInTheBattle()
	{
		using (var server = new ServerProcess()) {
			var outputs = Pair(RankingMatch("ann", "wait 10", "screen"), RankingMatch("bob", "wait 10", "screen"));
			// The pattern fixes the room, mode, stage and player count but leaves open which user
			// ids and spawn point numbers appear.
			Assert.Matches(@"room 1 made: RANKING, stage 11001, players \[\d@SpawnPoint_\d+,\d@SpawnPoint_\d+\]", server.Output);
			Assert.Matches(@"room ReadyForGameRequest user \d: room 1: 2/2 ready", server.Output);
			Assert.Equal(2, Regex.Matches(server.Output, "StartGameServerPush").Count);
			foreach (var (output, me, other) in new[] { (outputs[0], "ann", "bob"), (outputs[1], "bob", "ann") }) {
				Assert.Contains("[Engine] scene loaded: Stage_11001 (additive)", output);
				// Carriage returns are stripped so the newline-terminated node names match
				// whatever line endings the output uses.
				Assert.Contains("  playerNode\n", output.Replace("\r", ""));
				Assert.Contains("    me_" + me + "\n", output.Replace("\r", ""));
				Assert.Contains("    player_" + other + "\n", output.Replace("\r", ""));
				Assert.Matches("gameCountDownLabel: \"04:[0-5][0-9]\"", output);
			}
		}
	}

	[Fact]
	public void TournamentNeedsTheFeeCancelLeavesTheQueueAndALongWaitFails()
	{
		using (var server = new ServerProcess("--start-level 5 --start-coin 200 --match-wait 3")) {
			var output = Programs.Player(Programs.NewData(), RankingMatch("cid",
				"wait 1", "click MenuScene/avatarNode/matchingPanel/cancelMatchBtn", "wait 1", "screen",
				"click MenuScene/startGameBtn", "wait 1", "click " + Battle + "tournamentGameBtn", "wait 1", "screen",
				"click MenuScene/startGameBtn", "wait 1", "click " + Battle + "rankGameBtn", "wait 5", "screen",
				"click UI Root/Camera/OSD(Clone)/btn1", "wait 1", "screen"));
			// screens[1] follows the cancel, [2] the tournament attempt, [3] the ranking retry
			// after the 3 s match wait, and [4] the screen after the fail notice is dismissed.
			var screens = output.Replace("\r", "").Split(new[] { "--- screen ---" }, System.StringSplitOptions.None);
			Assert.Contains("match queue RANKING: -[1]\n", server.Output.Replace("\r", ""));
			Assert.DoesNotContain("matchingPanel", screens[1]);
			Assert.DoesNotContain("cancelMatchBtn", screens[1]);
			Assert.Contains("NotEnoughMoney(Clone)", screens[2]);
			// Without the fee paid, no tournament queue shows up in the server log.
			Assert.DoesNotContain("TOURNAMENT", server.Output);
			Assert.Contains("match queue RANKING: -[1] (no match in 3 s)", server.Output);
			Assert.Contains("contextLabel: \"" + Text("ui_error_matchFail") + "\"", screens[3]);
			Assert.DoesNotContain("matchingPanel", screens[4]);
			Assert.DoesNotContain("cancelMatchBtn", screens[4]);
		}
	}

	[Fact]
	public void AMatchWhoseRoomServerIsDownEndsAsAFailedOne()
	{
		// With one player per match the room is made right away, but the room server is down, so
		// the match fails after the room exists.
		using (var server = new ServerProcess("--match-size 1 --down room")) {
			var output = Programs.Player(Programs.NewData(), RankingMatch("lea", "wait 5", "screen", "click UI Root/Camera/OSD(Clone)/btn1", "wait 1", "screen"));
			var screens = output.Replace("\r", "").Split(new[] { "--- screen ---" }, System.StringSplitOptions.None);
			Assert.Contains("room 1 made: RANKING", server.Output);
			Assert.Contains("contextLabel: \"" + Text("ui_error_matchFail") + "\"", screens[1]);
			Assert.DoesNotContain("matchingPanel", screens[2]);
		}
	}

	[Fact]
	public void LockStepTurnsFlowToBothPlayersAndLostOnesAreFetchedAgain()
	{
		using (var server = new ServerProcess("--udp-loss 39")) {
			var outputs = Pair(RankingMatch("dan", "wait 20", "screen"), RankingMatch("eve", "wait 20", "screen"));
			// Turn 200 being relayed shows the match went on despite lost datagrams. The fetch
			// request lines and fetchLostTurns in each client log show the lost turns were asked
			// for again.
			Assert.Contains("room 1 turn 200 relayed: 0 commands to [", server.Output);
			Assert.Matches(@"room 1 turn \d+: the datagram to user \d is lost", server.Output);
			Assert.Matches(@"FetchLockstepTurnsRequest user \d: turns \d+\.\.\d+ asked, [1-9]\d* sent", server.Output);
			foreach (var output in outputs) {
				Assert.Contains("LockStepController=> fetchLostTurns", output);
				// A clock below 04:50 shows the match ran for a while with no error dialog.
				Assert.Matches("gameCountDownLabel: \"04:[0-4][0-9]\"", output);
				Assert.DoesNotContain("OSD(Clone)", output);
			}
		}
	}

	[Fact]
	public void WhenTheOtherPlayerLeavesTheLastOneWinsAndTakesTheRewardsToTheMenu()
	{
		using (var server = new ServerProcess("--leave-after 2")) {
			var outputs = Pair(RankingMatch("fay", "wait 20", "screen", "click UI Root/Camera/GameOverPanel(Clone)/okBtn", "wait 4", "screen"),
				RankingMatch("gus", "wait 6"));
			// The groups capture the coin gain, the coin total and the exp gain. The game-over and
			// menu screens must show these same numbers as the server printed them.
			var won = Regex.Match(server.Output, @"room WinGameRequest user \d: rank 1, kill 0: coin \+(\d+) = (\d+), exp \+(\d+) -> lv 1 exp \d+, trophy \+10 = 10");
			Assert.True(won.Success, server.Output);
			Assert.Matches(@"room 1 turn \d+: user \d left, exitGame sent \(rank 2\)", server.Output);
			var screens = outputs[0].Replace("\r", "").Split(new[] { "--- screen ---" }, System.StringSplitOptions.None);
			Assert.Contains("GameOverPanel(Clone)\n      rankLabel: \"1\"", screens[1]);
			Assert.Contains("totalCoinLabel: \"+" + won.Groups[1].Value + "\"", screens[1]);
			Assert.Contains("trophyLabel: \"+10\"", screens[1]);
			Assert.Contains("expLabel: \"EXP +" + won.Groups[3].Value + "\"", screens[1]);
			Assert.Contains("MenuScene", screens[2]);
			Assert.Contains("coinLabel: \"" + won.Groups[2].Value + "\"", screens[2]);
			Assert.Contains("trophyLabel: \"10\"", screens[2]);
		}
	}

	[Fact]
	public void WithoutUdpTheTurnsGoOverTcpAndAShortStallIsRiddenOut()
	{
		using (var server = new ServerProcess("--udp-loss 1 --stall-turn 100 --stall-seconds 6")) {
			var outputs = Pair(RankingMatch("hal", "wait 26", "screen"), RankingMatch("ida", "wait 26", "screen"));
			// Each of the two players switches its turns onto the room TCP channel, and turn 0
			// then goes to both as tcp.
			Assert.Equal(2, Regex.Matches(server.Output, @"SwitchToLockstepRequest user \d: SUCCESS: turns go over the room TCP").Count);
			Assert.Matches(@"room 1 turn 0 relayed: 0 commands to \[\d/tcp,\d/tcp\]", server.Output);
			Assert.Contains("room 1: turns stall at turn 100 for 6 s", server.Output);
			// More than two successful channel registrations are expected, as the clients register
			// again after the stall, which reconnectServer in each log shows.
			Assert.True(Regex.Matches(server.Output, @"RegisterUserIdRoomChannelRequest user \d: SUCCESS").Count > 2, server.Output);
			Assert.Contains("room 1 turn 200 relayed", server.Output);
			foreach (var output in outputs) {
				Assert.Contains("LockStepController=> reconnectServer", output);
				Assert.DoesNotContain("OSD(Clone)", output);
			}
		}
	}

	[Fact]
	public void ALongStallDropsThePlayersBackToTheMenu()
	{
		using (var server = new ServerProcess("--stall-turn 60 --stall-seconds 300")) {
			var outputs = Pair(RankingMatch("jon", "wait 45", "screen", "click UI Root/Camera/OSD(Clone)/btn1", "wait 3", "screen"),
				RankingMatch("kim", "wait 45"));
			var screens = outputs[0].Replace("\r", "").Split(new[] { "--- screen ---" }, System.StringSplitOptions.None);
			// After the long stall the first Player gets the disconnected notice; after its ok it
			// is back at the menu start button.
			Assert.Contains("contextLabel: \"" + Text("ui_error_gameDisconnected") + "\"", screens[1]);
			Assert.Contains("MenuScene\n  startGameBtn", screens[2]);
			Assert.Contains("room 1: turns stall at turn 60 for 300 s", server.Output);
		}
	}
}
