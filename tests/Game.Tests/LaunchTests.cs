/*
 * Starts a real server and a Player with a fresh data folder, then reads the Player's printed
 * output. From that output the tests check the version exchange, the first login screens, the
 * update notice when the server's version is newer, and the retry notice while the server is down.
 */
using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchChecksTheVersionAndFadesIntoTheLoginScene()
	{
		using (new ServerProcess()) {
			var output = Programs.Player(Programs.NewData(), "waitfor LoginScene/loginPanel", "screen", "click LoginScene/loginPanel/regBtn", "screen");
			Assert.Contains("localVer = 1.0.0, serverVer = 1.0.0", output);
			// A fresh start shows the login panel alone; its register button swaps it for the register panel.
			var screens = output.Replace("\r", "").Split(new[] { "--- screen ---" }, System.StringSplitOptions.None);
			Assert.Contains("LoginScene\n  loginPanel", screens[1]);
			Assert.DoesNotContain("regPanel", screens[1]);
			Assert.DoesNotContain("serverPanel", screens[1]);
			Assert.Contains("LoginScene\n  regPanel", screens[2]);
			Assert.DoesNotContain("loginPanel", screens[2]);
		}
	}

	/// <summary>Versions compare by their numbers: 1.10.0 is newer than 1.9.0 (the Player's --version follows its data folder).</summary>
	[Fact]
	public void NewerServerVersionStopsAtTheUpdateNotice()
	{
		// Versions compare as numbers. As text, "1.9.0" would sort after "1.10.0", and the two
		// checks below would swap.
		using (new ServerProcess("--version 1.10.0")) {
			// The quotes close the data folder argument and open a new one, so --version is passed
			// to the Player right after it.
			var output = Programs.Player(Programs.NewData() + "\" --version \"1.9.0", "wait 4", "screen");
			Assert.Contains(Harness.Text("ui_versionUpdate"), output);
			Assert.DoesNotContain("scene loaded: LoginScene", output);
		}
		using (new ServerProcess("--version 1.9.0")) {
			var output = Programs.Player(Programs.NewData() + "\" --version \"1.10.0", "wait 4", "screen");
			Assert.DoesNotContain(Harness.Text("ui_versionUpdate"), output);
			Assert.Contains("scene loaded: LoginScene", output);
		}
	}
}

public class LaunchRetryTests
{
	[Fact]
	public void ServerDownShowsTheRetryNoticeAndRetryGoesOnOnceItIsUp()
	{
		ServerProcess server = null;
		try {
			// No server is running at first; the callback starts one after 3 s. The screen at 2 s
			// shows the network error, and the click on the notice's button at 5 s retries against
			// the server that is now up.
			var output = Programs.Player(Programs.NewData(),
				() => { System.Threading.Thread.Sleep(3000); server = new ServerProcess(); },
				"wait 2", "screen", "wait 3", "click UI Root/Camera/OSD(Clone)/btn1", "wait 4", "screen");
			Assert.Contains(Harness.Text("ui_httpErrorMessage_networkError"), output);
			Assert.Contains("scene loaded: LoginScene", output);
		} finally {
			// The server exists only if the delayed callback ran.
			if (server != null) server.Dispose();
		}
	}
}
