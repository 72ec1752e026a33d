using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchChecksTheVersionAndFadesIntoTheLoginScene()
	{
		using (new ServerProcess()) {
			var output = Programs.Player(Programs.NewData(), "waitfor LoginScene/loginPanel", "screen");
			Assert.Contains("localVer = 1.0.0, serverVer = 1.0.0", output);
			Assert.Contains("LoginScene\n  loginPanel", output.Replace("\r", ""));
		}
	}

	[Fact]
	public void NewerServerVersionStopsAtTheUpdateNotice()
	{
		using (new ServerProcess("--version 9.0.0")) {
			var output = Programs.Player(Programs.NewData(), "wait 4", "screen");
			Assert.Contains(Harness.Text("ui_versionUpdate"), output);
			Assert.DoesNotContain("scene loaded: LoginScene", output);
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
			var output = Programs.Player(Programs.NewData(),
				() => { System.Threading.Thread.Sleep(3000); server = new ServerProcess(); },
				"wait 2", "screen", "wait 3", "click UI Root/Camera/OSD(Clone)/btn1", "wait 4", "screen");
			Assert.Contains(Harness.Text("ui_httpErrorMessage_networkError"), output);
			Assert.Contains("scene loaded: LoginScene", output);
		} finally {
			if (server != null) server.Dispose();
		}
	}
}
