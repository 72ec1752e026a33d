using System.Threading;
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
		ServerProcess server = new ServerProcess();
		try {
			var output = Programs.Player(Programs.NewData(), () => {
				Thread.Sleep(14000);
				server.Dispose();
				Thread.Sleep(10000);
				server = new ServerProcess();
			}, Programs.ToMenu("eve").Then("wait 4", "click MenuScene/leaderBorardBtn", "wait 1", "click MenuScene/leaderBorardBtn",
				"wait 1", "pause", "wait 1", "resume", "wait 2", "screen", "wait 10", "click UI Root/Camera/OSD(Clone)/btn1", "wait 3"));
			Assert.Contains("OnApplicationPause=> resetSocket", output);
			Assert.Contains("contextLabel: \"" + Harness.Text("ui_error_socketConnectFailed") + "\"", output);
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
			Assert.Equal(2, output.Split(new[] { "--- screen ---" }, System.StringSplitOptions.None).Length);
		}
	}
}
