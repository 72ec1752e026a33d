using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class MenuSocialTests
{
	const string Sign = "UI Root/Camera/SignPanel(Clone)";
	const string Friends = "UI Root/Camera/FriendPanel(Clone)";
	const string FriendItem = Friends + "/scrollView/container/itemPrefab(Clone)";
	const string Invitation = "UI Root/Camera/TeamInvitation(Clone)";

	/// <summary>Searches a nickname in the open friend panel (which adds that player), then closes the notice.</summary>
	static string[] AddFriend(string nickname)
	{
		return new[] { "click " + Friends + "/addFriendBtn", "type " + Friends + "/searchPanel/input " + nickname,
			"click " + Friends + "/searchPanel/okBtn", "wait 2" };
	}

	/// <summary>The printed subtree of the first object of that name on the screen ("" when absent).</summary>
	static string Node(string screen, string name)
	{
		var lines = screen.Split('\n');
		int i = Array.FindIndex(lines, l => l.Trim() == name || l.TrimStart().StartsWith(name + ":"));
		if (i < 0) return "";
		Func<string, int> indent = l => l.Length - l.TrimStart().Length;
		var sb = new StringBuilder(lines[i]).Append('\n');
		for (int j = i + 1; j < lines.Length && lines[j].Length > 0 && indent(lines[j]) > indent(lines[i]); j++) sb.Append(lines[j]).Append('\n');
		return sb.ToString();
	}

	static string Name(string nickname) { return "nameLabel: \"" + nickname + "\""; }

	[Fact]
	public void DailySignGrantsTodaysAwardOnceADay()
	{
		using (var server = new ServerProcess()) {
			var data = Programs.NewData();
			using (var player = new PlayerProcess(data, Programs.ToMenu("sia"))) {
				var screen = player.Screen("click MenuScene/signBtn", "wait 2");
				var panel = Node(screen, "SignPanel(Clone)");
				Assert.Contains("dayLabel: \"" + string.Format(Harness.Text("ui_signIn_Day"), 7) + "\"", panel);
				Assert.Contains("signBtn", panel);
				Assert.Contains("coinLabel: \"1000\"", screen);

				// Day 1 gives 100 coins; the button turns into the signed hint and day 1 is marked.
				screen = player.Screen("click " + Sign + "/signBtn", "wait 2");
				panel = Node(screen, "SignPanel(Clone)");
				Assert.Contains("coinLabel: \"1100\"", screen);
				Assert.Contains("signedHint", panel);
				Assert.DoesNotContain("signBtn", panel);
				Assert.Single(Regex.Matches(panel, "signedNode"));
			}
			// Back the same day (logged in by itself): signed already, nothing more to take.
			using (var player = new PlayerProcess(data, "wait 8")) {
				var screen = player.Screen("click MenuScene/signBtn", "wait 2");
				var panel = Node(screen, "SignPanel(Clone)");
				Assert.Contains("signedHint", panel);
				Assert.DoesNotContain("signBtn", panel);
				Assert.Contains("coinLabel: \"1100\"", screen);
			}
			Assert.Contains("SignRequest user 1: day 1: +100", server.Output);
			Assert.Contains("signed today True, days 1", server.Output);
		}
	}

	[Fact]
	public void FriendsAreAddedBySearchListedAndDeleted()
	{
		using (var server = new ServerProcess()) {
			Programs.Player(Programs.NewData(), Programs.ToMenu("fox"));
			using (var player = new PlayerProcess(Programs.NewData(), Programs.ToMenu("gil"))) {
				var screen = player.Screen("click MenuScene/friendBtn", "wait 2");
				Assert.Contains("emptyHint", Node(screen, "FriendPanel(Clone)"));

				screen = player.Screen(AddFriend("nobody"));
				Assert.Contains(Harness.Text("ui_socketErrorMessage_PLAYER_NOT_FOUND"), screen);
				Assert.Equal("", Node(screen, "itemPrefab(Clone)"));

				screen = player.Screen(new[] { "click UI Root/Camera/OSD(Clone)/btn1" }.Concat(AddFriend("fox")).ToArray());
				Assert.Contains("contextLabel: \"" + Harness.Text("ui_addFriendSuccess") + "\"", screen);
				Assert.DoesNotContain("emptyHint", screen);

				// Opened again, the list comes from the server, with the friend's online state (offline: no team button).
				screen = player.Screen("click UI Root/Camera/OSD(Clone)/btn1", "click " + Friends + "/backBtn", "wait 2",
					"click MenuScene/friendBtn", "wait 2");
				var item = Node(screen, "itemPrefab(Clone)");
				Assert.Contains(Name("fox"), item);
				Assert.DoesNotContain("teamBtn", item);

				screen = player.Screen("click " + FriendItem + "/delBtn", "wait 2");
				Assert.Equal("", Node(screen, "itemPrefab(Clone)"));
				Assert.Contains("emptyHint", Node(screen, "FriendPanel(Clone)"));
			}
			Assert.Contains("RemoveUserFriendRequest user 2: friend 1 SUCCESS", server.Output);
		}
	}

	[Fact]
	public void LeaderBoardRanksUsersWithOnesOwnRank()
	{
		using (new ServerProcess()) {
			Programs.Player(Programs.NewData(), Programs.ToMenu("ada"));
			using (var player = new PlayerProcess(Programs.NewData(), Programs.ToMenu("ben"))) {
				var screen = player.Screen("click MenuScene/leaderBorardBtn", "wait 3");
				var board = Node(screen, "LeaderBoard(Clone)");
				// Equal trophies: the older user ranks first.
				Assert.Matches("nameLabel: \"ada\"\\s+trophyLabel: \"0\"\\s+rankLabel: \"1\"[\\s\\S]*nameLabel: \"ben\"\\s+trophyLabel: \"0\"\\s+rankLabel: \"2\"", board);
				Assert.Contains("myNameLabel: \"ben\"", board);
				Assert.Contains("myRankLabel: \"2\"", board);
			}
		}
	}

	[Fact]
	public void TeamsFormByInvitationAndBreakByKickOrQuit()
	{
		using (var server = new ServerProcess()) {
			Programs.Player(Programs.NewData(), Programs.ToMenu("old"));
			using (var leader = new PlayerProcess(Programs.NewData(), Programs.ToMenu("lea")))
			using (var member = new PlayerProcess(Programs.NewData(), "wait 12")) {
				// lea is user 2 and max user 3: max registers once lea is in the menu.
				leader.Screen();
				member.Type(Programs.ToMenu("max").Skip(1).ToArray());
				member.Screen();
				leader.Type(new[] { "click MenuScene/friendBtn", "wait 2" }.Concat(AddFriend("old")).ToArray());
				leader.Type(new[] { "click UI Root/Camera/OSD(Clone)/btn1" }.Concat(AddFriend("max")).ToArray());
				// The list puts online friends first; only they can be invited.
				var screen = leader.Screen("click UI Root/Camera/OSD(Clone)/btn1", "click " + Friends + "/backBtn", "wait 2",
					"click MenuScene/friendBtn", "wait 2");
				var list = Node(screen, "container");
				Assert.Matches("nameLabel: \"max\"[\\s\\S]*teamBtn[\\s\\S]*nameLabel: \"old\"", list);
				Assert.Single(Regex.Matches(list, "teamBtn"));

				// (Rows share a name and a path names the last one: old goes, max is left to invite.)
				leader.Type("click " + FriendItem + "/delBtn", "wait 1", "click " + FriendItem + "/teamBtn");
				screen = member.Screen("wait 2");
				Assert.Contains(Name("lea"), Node(screen, "TeamInvitation(Clone)"));

				// Accepted: both see the team; the member loses the menu buttons and gets the quit button.
				screen = member.Screen("click " + Invitation + "/acceptBtn", "wait 2");
				Assert.Contains(Name("lea"), Node(screen, "teamContainer"));
				Assert.Contains("quitTeamBtn", screen);
				Assert.DoesNotContain("friendBtn", screen);
				screen = leader.Screen();
				var mate = Node(screen, "teamContainer");
				Assert.Contains(Name("max"), mate);
				Assert.Contains("kickBtn", mate);

				// The leader kicks: the team ends on both sides.
				screen = leader.Screen("click MenuScene/avatarNode/teamContainer/teammateItemPrefab(Clone)/kickBtn", "wait 2");
				Assert.DoesNotContain(Name("max"), Node(screen, "teamContainer"));
				screen = member.Screen("wait 1");
				Assert.DoesNotContain(Name("lea"), Node(screen, "teamContainer"));
				Assert.Contains("friendBtn", screen);

				// Invited again, the member joins, then quits: the leader sees the team end.
				leader.Type("click " + FriendItem + "/teamBtn");
				screen = member.Screen("wait 2", "click " + Invitation + "/acceptBtn", "wait 2");
				Assert.Contains(Name("lea"), Node(screen, "teamContainer"));
				screen = member.Screen("click MenuScene/avatarNode/quitTeamBtn", "wait 2");
				Assert.DoesNotContain(Name("lea"), Node(screen, "teamContainer"));
				screen = leader.Screen("wait 1");
				Assert.DoesNotContain(Name("max"), Node(screen, "teamContainer"));

				// An invitation left unanswered closes itself after 10 s.
				leader.Type("click " + FriendItem + "/teamBtn");
				Assert.Contains("TeamInvitation(Clone)", member.Screen("wait 2"));
				Assert.DoesNotContain("TeamInvitation(Clone)", member.Screen("wait 10"));
			}
			Assert.Equal(2, Regex.Matches(server.Output, "AcceptInvitationRequest user 3: inviter 2 SUCCESS").Count);
			Assert.Contains("KickTeamMemberRequest user 2: member 3 SUCCESS", server.Output);
			Assert.Contains("QuitTeamRequest user 3: SUCCESS", server.Output);
		}
	}
}
