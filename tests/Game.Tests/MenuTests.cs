/*
 * Checks the menu after login against a server process. It covers the stored profile shown there,
 * recovery when the server goes away while the Player stays up, and the quit dialog on Escape.
 */
using Xunit;

public class MenuTests
{
	[Fact]
	public void LoginLoadsTheStoredProfileIntoTheMenu()
	{
		using (var server = new ServerProcess()) {
			var output = Programs.Player(Programs.NewData(), Programs.ToMenu("dan").Then("screen"));
			Assert.Contains("coinLabel: \"1000\"", output);
			Assert.Contains("nameLabel: \"dan\"", output);
			Assert.Contains("FetchUserProfileRequest user 1", server.Output);
			Assert.Contains("FetchTeamInfoRequest user 1: leader 0, members []", server.Output);
		}
	}

	[Fact]
	public void ResumeReconnectsADroppedGameSocketAndRetriesAFailedConnect()
	{
		// Declared outside a using so the test can dispose it mid-run and put a new server in its
		// place; finally disposes whichever server is current then.
		ServerProcess server = new ServerProcess();
		try {
			using (var player = new PlayerProcess(Programs.NewData(), Programs.ToMenu("eve"))) {
				player.Screen();
				server.Dispose();
				// Requests to the gone server fail, so the socket is seen dropped; resuming reconnects, which fails too.
				var screen = player.Screen("click MenuScene/leaderBorardBtn", "wait 1", "click MenuScene/leaderBorardBtn", "wait 1",
					"pause", "wait 1", "resume", "waitfor UI Root/Camera/OSD(Clone)/btn1", "wait 1");
				Assert.Contains("OnApplicationPause=> resetSocket", player.Output);
				Assert.Contains("contextLabel: \"" + Harness.Text("ui_error_socketConnectFailed") + "\"", screen);
				// The new server is up before ok is clicked, so the retried connect can reach it.
				server = new ServerProcess();
				player.Screen("click UI Root/Camera/OSD(Clone)/btn1", "wait 3");
			}
			// The new server does not know the user, so the bind that follows the reconnect is refused.
			Assert.Contains("RegisterUserIdRequest user 1: USER_NOT_FOUND", server.Output);
		} finally {
			server.Dispose();
		}
	}

	[Fact]
	public void EscapeAsksFirstAndOkQuitsAndDisconnects()
	{
		using (new ServerProcess()) {
			var output = Programs.Player(Programs.NewData(), Programs.ToMenu("fay").Then(
				"key Escape", "wait 1", "screen", "click UI Root/Camera/OSD(Clone)/btn1", "wait 1", "screen"));
			Assert.Contains("contextLabel: \"" + Harness.Text("ui_quit") + "\"", output);
			Assert.Contains("app will quit", output);
			// Two parts after the split mean just one screen was printed: the app quit on ok
			// before the second screen command ran.
			Assert.Equal(2, output.Split(new[] { "--- screen ---" }, System.StringSplitOptions.None).Length);
		}
	}
}
