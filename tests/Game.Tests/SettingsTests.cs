/*
 * Opens the settings scene over the menu and checks each control. The checks read both the printed
 * screens and the PlayerPrefs.txt file in the Player's data folder. Persistence tests run a second
 * Player on the same data folder, where the saved account logs in by itself. NextStartInSettings
 * supplies the steps for that second start. LastScreen picks the final printed screen, so earlier
 * screens in the same output cannot satisfy a check.
 */
using System.IO;
using System.Linq;
using Xunit;

// The settings scene, pushed over the menu by its setting button.
public class SettingsTests
{
	/// <summary>
	/// Prefix of panels created at runtime under the UI root camera, such as the language and
	/// rename panels.
	/// </summary>
	const string Panel = "UI Root/Camera/";

	/// <summary>A new account registered, the menu reached and the settings opened, then the given steps.</summary>
	static string[] InSettings(string account, params string[] steps)
	{
		return Programs.ToMenu(account).Concat(new[] { "click MenuScene/settingBtn", "waitfor SettingScene/soundToggle", "wait 1" })
			.Concat(steps).ToArray();
	}

	/// <summary>The next start: the saved account logs in by itself; the settings opened, then the given steps.</summary>
	static string[] NextStartInSettings(params string[] steps)
	{
		return new[] { "waitfor MenuScene/avatarNode/myItem", "wait 2", "click MenuScene/settingBtn", "waitfor SettingScene/soundToggle",
			"wait 1" }.Concat(steps).ToArray();
	}

	/// <summary>What the last `screen` printed.</summary>
	static string LastScreen(string output)
	{
		output = output.Replace("\r", "");
		// If no screen was printed, LastIndexOf returns -1 and Substring throws.
		return output.Substring(output.LastIndexOf("--- screen ---"));
	}

	/// <summary>
	/// Each pref is one line: a one-letter tag, the key and the value, separated by tabs, as the
	/// assertions below match them.
	/// </summary>
	static string Prefs(string data) { return File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")).Replace("\r", ""); }

	[Fact]
	public void ChosenLanguageRelabelsTheListAndIsKeptNextStart()
	{
		using (new ServerProcess()) {
			var data = Programs.NewData();
			// the fifth row is Spanish (kLangId auto, chn_s, chn_t, en, span, ...)
			var output = Programs.Player(data, InSettings("lea", "click SettingScene/langBtn", "wait 1",
				"click " + Panel + "LangPanel(Clone)/container/itemPrefab(Clone)#5/selectBtn", "wait 1",
				"click SettingScene/langBtn", "wait 1", "screen"));
			Assert.Contains("LangController=> change language to Spanish", output);
			var screen = LastScreen(output);
			// Labels are compared with the texts looked up for Spanish, so the list itself must be
			// relabelled in the chosen language.
			Assert.Contains("nameLabel: \"" + Harness.Text("ui_lang_en", "Spanish") + "\"", screen);
			Assert.Contains("nameLabel: \"" + Harness.Text("ui_lang_span", "Spanish") + "\"\n          selectBtn [on]", screen);
			// Spanish is saved as 4, its zero-based row in the list.
			Assert.Contains("i\tlang\t4", Prefs(data));

			output = Programs.Player(data, NextStartInSettings("click SettingScene/langBtn", "wait 1", "screen"));
			Assert.Contains("cur language is Spanish", output);
			Assert.Contains("nameLabel: \"" + Harness.Text("ui_lang_span", "Spanish") + "\"\n          selectBtn [on]", LastScreen(output));
		}
	}

	[Fact]
	public void TogglesAreSavedAndShownSoNextStart()
	{
		using (new ServerProcess()) {
			var data = Programs.NewData();
			var output = Programs.Player(data, InSettings("tom", "screen", "click SettingScene/soundToggle",
				"click SettingScene/musicToggle", "click SettingScene/joyStickToggle", "click SettingScene/voiceToggle", "screen"));
			// The first screen shows the defaults, sound and music on, joystick and voice off; the
			// four clicks flip each one.
			Assert.Contains("soundToggle [on]\n  musicToggle [on]\n  joyStickToggle [off]\n  voiceToggle [off]", output.Replace("\r", ""));
			Assert.Contains("soundToggle [off]\n  musicToggle [off]\n  joyStickToggle [on]\n  voiceToggle [on]", LastScreen(output));
			var prefs = Prefs(data);
			// Each flipped toggle is saved as 0 or 1 under its own key, and the trailing newline
			// pins the whole value.
			foreach (var saved in new[] { "soundEnable\t0", "musicEnable\t0", "joyStick\t1", "voiceEnable\t1" })
				Assert.Contains("i\t" + saved + "\n", prefs);

			output = Programs.Player(data, NextStartInSettings("screen"));
			Assert.Contains("soundToggle [off]\n  musicToggle [off]\n  joyStickToggle [on]\n  voiceToggle [on]", LastScreen(output));
		}
	}

	[Fact]
	public void ProfileShowsTheNameAndRenameChecksTheLengthThenTheServerStoresIt()
	{
		using (var server = new ServerProcess()) {
			var rename = Panel + "RenamePanel(Clone)/";
			// The seventeen-letter name is refused by the client with the too-long hint. A name
			// with a space is then accepted and stored by the server.
			var output = Programs.Player(Programs.NewData(), InSettings("ray", "screen",
				"click SettingScene/renameBtn", "wait 1", "type " + rename + "nameInput abcdefghijklmnopq",
				"click " + rename + "okBtn", "wait 1", "screen",
				"type " + rename + "nameInput Ray Renamed", "click " + rename + "okBtn", "wait 2", "screen"));
			Assert.Contains("nameLabel: \"ray\"\n  lvLabel: \"1\"\n  avatarSp\n  expBar [bar 0]", output.Replace("\r", ""));
			Assert.Contains("[input \"abcdefghijklmnopq\"]", output);
			Assert.Contains("contextLabel: \"" + Harness.Text("ui_error_nicknameTooLong") + "\"", output);
			// The quote after the long name matches how the server logs a stored nickname, as in
			// SUCCESS 'Ray Renamed', so its absence shows the long name was not stored.
			Assert.DoesNotContain("abcdefghijklmnopq'", server.Output);
			Assert.Contains("ChangeNicknameRequest user", server.Output);
			Assert.Contains("SUCCESS 'Ray Renamed'", server.Output);
			var screen = LastScreen(output);
			Assert.Contains("  nameLabel: \"Ray Renamed\"", screen);
			Assert.DoesNotContain("RenamePanel", screen);
		}
	}

	[Fact]
	public void RateOpensTheReviewAddress()
	{
		using (new ServerProcess()) {
			var output = Programs.Player(Programs.NewData(), InSettings("rae", "click SettingScene/rateBtn"));
			Assert.Contains("Application.OpenURL: https://www.taptap.com/app/APP_ID/review", output);
		}
	}

	[Fact]
	public void BackPopsTheSettingsOffTheMenu()
	{
		using (new ServerProcess()) {
			var output = Programs.Player(Programs.NewData(), InSettings("bax", "click SettingScene/backBtn", "wait 2", "screen"));
			var screen = LastScreen(output);
			Assert.Contains("MenuScene\n  startGameBtn", screen);
			Assert.DoesNotContain("SettingScene", screen);
		}
	}

	[Fact]
	public void LogoutDisconnectsClearsTheAccountAndTheNextStartAsksForIt()
	{
		using (var server = new ServerProcess()) {
			var data = Programs.NewData();
			var output = Programs.Player(data, InSettings("lou", "click SettingScene/logoutBtn", "wait 4", "screen"));
			// The game socket channel logs before the login scene is loaded, so the disconnect
			// comes first.
			Assert.Matches("SocketChannel_game=> [^\n]*\n(.*\n)*\\[Engine\\] scene loaded: LoginScene", output.Replace("\r", ""));
			Assert.Contains("LoginScene\n  loginPanel", LastScreen(output));
			// Logout leaves the account pref in place with no value.
			Assert.Contains("s\taccount\t\n", Prefs(data));

			output = Programs.Player(data, "wait 4", "screen");
			Assert.Contains("Auto Login Failed", output);
			Assert.Contains("LoginScene\n  loginPanel", LastScreen(output));
			// The failed auto login sends no login request at all.
			Assert.DoesNotContain("account/v1/login", server.Output);
		}
	}
}
