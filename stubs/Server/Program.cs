// Stand-in for the game's servers: starts the HTTP front on 127.0.0.1 and keeps its state in memory.
using System;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		var settings = new Settings();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			string v = args[i + 1];
			switch (args[i]) {
			case "--http-port": settings.httpPort = int.Parse(v); break;
			case "--game-port": settings.gamePort = int.Parse(v); break;
			case "--version": settings.version = v; break;
			case "--notice": settings.notice = v; break;
			default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		var store = new Store();
		new HttpFront(settings, store).Start();
		Console.WriteLine("server ready: http {0}, game {1}", settings.httpPort, settings.gamePort);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}

/// <summary>The server's settings, from its command line.</summary>
public class Settings
{
	public int httpPort = 29090;
	public int gamePort = 29100;
	public string version = "1.0.0";
	public string downloadUrl = "http://127.0.0.1/download";
	public string notice = "";
}
