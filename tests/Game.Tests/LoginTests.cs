/*
 * Drives a Player through the register and login panels against a server process, then checks the
 * hints on screen and the requests the server logged. Register and Login build the typed step
 * lists. Each list ends with a two-second wait and a screen so the result gets printed. The number
 * of "POST game/v1/server" lines in the server output counts the logins that reached the game
 * server. The tests compare that count as accounts are made, refused and logged in again.
 */
using System.Text.RegularExpressions;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// Regex.Escape keeps dots and other pattern characters in the searched text literal, so the
	/// count is of plain occurrences.
	/// </summary>
	static int Count(string output, string what) { return Regex.Matches(output, Regex.Escape(what)).Count; }

	static string[] Register(string account, string pw, string confirm)
	{
		return new[] { "waitfor LoginScene/loginPanel/regBtn", "click LoginScene/loginPanel/regBtn",
			"type LoginScene/regPanel/accountInput " + account, "type LoginScene/regPanel/pwInput " + pw,
			"type LoginScene/regPanel/pwConfirmInput " + confirm, "click LoginScene/regPanel/okBtn", "wait 2", "screen" };
	}

	static string[] Login(string account, string pw)
	{
		return new[] { "waitfor LoginScene/loginPanel/accountInput",
			"type LoginScene/loginPanel/accountInput " + account, "type LoginScene/loginPanel/pwInput " + pw,
			"click LoginScene/loginPanel/loginBtn", "wait 2", "screen" };
	}

	[Fact]
	public void RegisterChecksItsInputsThenStoresTheAccountOnce()
	{
		using (var server = new ServerProcess()) {
			// One Player presses ok three times: with nothing typed, with an account but no
			// password, then with passwords that differ. Each try is followed by a screen showing
			// its own hint.
			var output = Programs.Player(Programs.NewData(), "waitfor LoginScene/loginPanel/regBtn", "click LoginScene/loginPanel/regBtn", "click LoginScene/regPanel/okBtn", "screen",
				"type LoginScene/regPanel/accountInput ann", "click LoginScene/regPanel/okBtn", "screen",
				"type LoginScene/regPanel/pwInput secret", "type LoginScene/regPanel/pwConfirmInput other",
				"click LoginScene/regPanel/okBtn", "screen");
			Assert.Contains("hintLabel: \"" + Harness.Text("ui_error_accountEmpty") + "\"", output);
			Assert.Contains("hintLabel: \"" + Harness.Text("ui_error_passwordEmpty") + "\"", output);
			Assert.Contains("hintLabel: \"" + Harness.Text("ui_error_passwordNotMatch") + "\"", output);
			// None of the three refused forms may send a register request.
			Assert.DoesNotContain("account/v1/register", server.Output);

			output = Programs.Player(Programs.NewData(), Register("ann", "secret", "secret"));
			Assert.Contains("POST account/v1/register", server.Output);
			Assert.Contains("POST game/v1/server", server.Output);

			output = Programs.Player(Programs.NewData(), Register("ann", "other", "other"));
			Assert.Contains(Harness.Text("ui_httpErrorMessage_accountTaken"), output);
			// The second register is refused as taken and must not log in, so the game server was
			// still reached only once.
			Assert.Equal(1, Count(server.Output, "POST game/v1/server"));
		}
	}

	[Fact]
	public void LoginChecksThePasswordAndAGoodOneLogsInByItselfNextTime()
	{
		using (var server = new ServerProcess()) {
			Programs.Player(Programs.NewData(), Register("bea", "pw", "pw"));
			// This data folder is kept for every later start, so the account saved by the good
			// login is still there on the next run.
			var data = Programs.NewData();
			var output = Programs.Player(data, Login("bea", "wrong"));
			Assert.Contains(Harness.Text("ui_httpErrorMessage_wrongPassword"), output);
			Assert.Equal(1, Count(server.Output, "POST game/v1/server"));

			Programs.Player(data, Login("bea", "pw"));
			Assert.Equal(2, Count(server.Output, "POST game/v1/server"));

			// The next start logs in with the saved account, no panel and no typing.
			output = Programs.Player(data, "wait 4");
			Assert.DoesNotContain("Auto Login Failed", output);
			Assert.Equal(3, Count(server.Output, "POST game/v1/server"));
		}
	}

	[Fact]
	public void ServerNoticeIsShownAfterLogin()
	{
		using (var server = new ServerProcess("--notice Maintenance_at_noon")) {
			var output = Programs.Player(Programs.NewData(), Register("cid", "pw", "pw"));
			Assert.Contains("noticeLabel: \"Maintenance_at_noon\"", output);
		}
	}
}
