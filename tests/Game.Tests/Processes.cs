// Test helpers that run the programs as a user does: the server stand-in and Players, as Mono processes.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

sealed class ServerProcess : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();

	public ServerProcess(string args = "")
	{
		process = Programs.Start("Server.exe", "--ip " + Programs.Ip + " " + args, output);
		var end = DateTime.UtcNow.AddSeconds(20);
		while (!Output.Contains("server ready")) {
			if (DateTime.UtcNow > end || process.HasExited) throw new Exception("server did not start:\n" + Output);
			Thread.Sleep(50);
		}
	}

	public string Output { get { lock (output) return output.ToString(); } }

	public void Dispose()
	{
		if (!process.HasExited) process.Kill();
		process.WaitForExit();
	}
}

static class Programs
{
	public static string Bin = AppDomain.CurrentDomain.BaseDirectory;
	// The loopback address of the test servers; GAME_TEST_IP gives another, so two test runs can share a machine.
	public static string Ip = Environment.GetEnvironmentVariable("GAME_TEST_IP") ?? "127.0.0.1";

	public static Process Start(string exe, string args, StringBuilder output)
	{
		var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + args) {
			UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = Bin,
		};
		var process = new Process { StartInfo = info };
		DataReceivedEventHandler add = (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.OutputDataReceived += add;
		process.ErrorDataReceived += add;
		process.Start();
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		return process;
	}

	/// <summary>The typed steps that register a new account and wait for the menu.</summary>
	public static string[] ToMenu(string account)
	{
		return new[] { "waitfor LoginScene/loginPanel/regBtn", "click LoginScene/loginPanel/regBtn", "type LoginScene/regPanel/accountInput " + account,
			"type LoginScene/regPanel/pwInput pw", "type LoginScene/regPanel/pwConfirmInput pw", "click LoginScene/regPanel/okBtn",
			"waitfor MenuScene/avatarNode/myItem", "wait 2" };
	}

	public static string[] Then(this string[] steps, params string[] more)
	{
		var all = new string[steps.Length + more.Length];
		steps.CopyTo(all, 0);
		more.CopyTo(all, steps.Length);
		return all;
	}

	/// <summary>A fresh data folder for a Player (its PlayerPrefs and saved files).</summary>
	public static string NewData()
	{
		var dir = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Runs a Player with the typed commands until it quits; answers all it printed.</summary>
	public static string Player(string data, params string[] commands) { return Player(data, null, commands); }

	/// <summary>The same, running the given action once the Player has started.</summary>
	public static string Player(string data, Action meanwhile, params string[] commands)
	{
		using (var player = new PlayerProcess(data, commands)) {
			if (meanwhile != null) meanwhile();
			return player.Quit();
		}
	}
}

/// <summary>A Player that stays up while the test types into it (and into another Player).</summary>
sealed class PlayerProcess : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();

	public PlayerProcess(string data, params string[] commands)
	{
		process = Programs.Start("Player.exe", "--host http://" + Programs.Ip + " --data \"" + data + "\"", output);
		Type(commands);
	}

	public string Output { get { lock (output) return output.ToString(); } }

	public void Type(params string[] commands)
	{
		if (process.HasExited) throw new InvalidOperationException("the player has quit:\n" + Output);
		foreach (var command in commands) process.StandardInput.WriteLine(command);
	}

	/// <summary>Types the commands and a screen; answers that screen once it is printed.</summary>
	public string Screen(params string[] commands)
	{
		int shown = Output.Split(new[] { "--- screen ---" }, StringSplitOptions.None).Length;
		Type(commands);
		Type("screen");
		var end = DateTime.UtcNow.AddSeconds(90);
		string[] screens;
		while ((screens = Output.Split(new[] { "--- screen ---" }, StringSplitOptions.None)).Length <= shown
			|| !screens[shown].Contains("--------------")) {
			if (DateTime.UtcNow > end || process.HasExited) throw new TimeoutException("no screen:\n" + Output);
			Thread.Sleep(100);
		}
		return screens[shown].Replace("\r", "");
	}

	/// <summary>Quits the Player; answers all it printed.</summary>
	public string Quit()
	{
		Type("quit");
		if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException("player did not quit:\n" + Output); }
		process.WaitForExit();
		return Output;
	}

	public void Dispose()
	{
		if (process.HasExited) return;
		try { Type("quit"); } catch (IOException) { }
		if (!process.WaitForExit(20000)) process.Kill();
	}
}
