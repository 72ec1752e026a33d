// Test helpers: one engine for the whole run (the engine stand-in is process-wide, so tests run one at a time),
// resources copied from the repository plus the tests' own tables, and a frame pump.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
	public static readonly string Repo = FindRepo();
	public static readonly string Resources = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	static bool ready;

	static string FindRepo()
	{
		var dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>Starts the engine once, with the repository's resources and the given extra files.</summary>
	public static void Init()
	{
		if (ready) return;
		ready = true;
		Copy(Path.Combine(Repo, "Resources"), Resources);
		Directory.CreateDirectory(Path.Combine(Resources, "CommonData"));
		foreach (var table in TestTables.All)
			File.WriteAllText(Path.Combine(Resources, "CommonData", table.Key + ".csv"), table.Value);
		EngineHost.Init(Resources, Path.Combine(Resources, "persistent"));
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		if (!Directory.Exists(from)) return;
		foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
		foreach (var dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
	}

	/// <summary>The text of a key in a language (English by default), as the Player shows it.</summary>
	public static string Text(string key, string language = "English")
	{
		Init();
		Localization.language = language;
		return Localization.Get(key);
	}

	/// <summary>Runs frames until the condition holds; fails after the given seconds of real time.</summary>
	public static void Pump(Func<bool> until, double seconds = 10)
	{
		var end = DateTime.UtcNow.AddSeconds(seconds);
		while (!until()) {
			if (DateTime.UtcNow > end) throw new TimeoutException("condition not met in " + seconds + " s");
			EngineHost.Frame(1f / 30f);
			System.Threading.Thread.Sleep(5);
		}
	}

	/// <summary>The persistent App object as the Player builds it (only the components a test needs).</summary>
	public static GameObject App(params Type[] components)
	{
		Init();
		var app = GameObject.Find("App");
		if (app == null) {
			app = new GameObject("App");
			app.AddComponent(typeof(NotDestroy));
		}
		foreach (var type in components)
			if (app.GetComponent(type) == null) app.AddComponent(type);
		return app;
	}
}
