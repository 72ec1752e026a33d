using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The battle's buttons and what happens on its own (skills, emotions, hide points, gas, guides, voice), played
/// by two Players in one match.</summary>
public class BattleActionTests
{
	const string Main = "MainScene/";

	/// <summary>Two Players (ann first, bob) in a ranking match, landed; play gets both, ann's landed screen and data.</summary>
	static void InBattle(string serverArgs, string[] annFirst, Action<PlayerProcess, PlayerProcess, string, string> play)
	{
		string annData = Programs.NewData();
		var annSteps = MatchTests.RankingMatch("ann");
		if (annFirst.Length > 0) annSteps = annSteps.Take(6).Concat(annFirst).Concat(annSteps.Skip(6)).ToArray();
		using (var server = new ServerProcess(serverArgs))
		using (var ann = new PlayerProcess(annData, annSteps))
		using (var bob = new PlayerProcess(Programs.NewData(), MatchTests.RankingMatch("bob"))) {
			var landed = ann.Screen("wait 12");
			bob.Screen();
			play(ann, bob, landed, annData);
		}
	}

	static string NoCr(string s) { return s.Replace("\r", ""); }

	[Fact]
	public void TheSkillButtonCastsTheSkinsSkillForBothAndThenCoolsDown()
	{
		InBattle("", new string[0], (ann, bob, landed, data) => {
			Assert.Contains("nameLabel: \"" + Harness.Text("skill_name_800002") + "\"", landed);
			Assert.Contains("cdMask [fill 0]\n    unCdMask\n", landed);
			var cast = ann.Screen("click " + Main + "skillBtn", "wait 0.5");
			Assert.Matches(@"cdMask \[fill 0\.9\d\]\n    unCdMask \[fill 0\.0\d\]", cast);
			Assert.Matches("me_ann\n(      .*\n)*      SkillEffect_800002_EmergentHeal\\(Clone\\)", cast);
			Assert.Contains("nameLabel: \"ann\"\n      hintLabel: \"+300\"", cast);
			var again = ann.Screen("click " + Main + "skillBtn", "wait 2");
			Assert.DoesNotContain("SkillEffect_800002", again);
			Assert.Single(Regex.Matches(ann.Output, "\nPrefab/Skill/Skill_EmergencyHeal\r?\n"));
			Assert.Single(Regex.Matches(bob.Output, "\nPrefab/Skill/Skill_EmergencyHeal\r?\n"));
		});
	}
}
