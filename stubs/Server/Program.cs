// Stand-in for the game's servers: starts the HTTP, game TCP, room TCP and lock-step UDP fronts on 127.0.0.1 and
// keeps their state in memory. The data tables are read through the game's own CSVManager classes.
using System;
using System.IO;
using System.Threading;

static class Program
{
	const string Usage = "options: --ip 127.0.0.N --http-port N --game-port N --room-port N --udp-port N --match-size N --match-wait S --team-size N "
		+ "--stage ID --spawn-points N --supply-boxes N --box-props ID[xN],.. --gas-range N --rune-slots N --turn-ms N --max-turns N "
		+ "--start-level N --start-coin N --leave-after S --udp-loss N --stall-turn N --stall-seconds S "
		+ "--resources DIR --seed N --log-commands --version V --notice TEXT --down game,room";

	static int Main(string[] args)
	{
		var settings = new Settings();
		settings.resources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		for (int i = 0; i < args.Length; i++) {
			string option = args[i];
			if (option == "--log-commands") { settings.logCommands = true; continue; }
			if (option == "--help" || i + 1 >= args.Length) { Console.Error.WriteLine(Usage); return option == "--help" ? 0 : 2; }
			string v = args[++i];
			switch (option) {
			case "--ip": settings.ip = v; break;
			case "--http-port": settings.httpPort = int.Parse(v); break;
			case "--game-port": settings.gamePort = int.Parse(v); break;
			case "--room-port": settings.roomPort = int.Parse(v); break;
			case "--udp-port": settings.udpPort = int.Parse(v); break;
			case "--match-size": settings.matchSize = Math.Max(1, int.Parse(v)); break;
			case "--match-wait": settings.matchWait = int.Parse(v); break;
			case "--start-level": settings.startLevel = Math.Max(1, int.Parse(v)); break;
			case "--start-coin": settings.startCoin = int.Parse(v); break;
			case "--leave-after": settings.leaveAfter = int.Parse(v); break;
			case "--udp-loss": settings.udpLoss = int.Parse(v); break;
			case "--stall-turn": settings.stallTurn = int.Parse(v); break;
			case "--stall-seconds": settings.stallSeconds = int.Parse(v); break;
			case "--team-size": settings.teamSize = Math.Max(2, int.Parse(v)); break;
			case "--stage": settings.stageId = int.Parse(v); break;
			case "--spawn-points": settings.spawnPoints = int.Parse(v); break;
			case "--supply-boxes": settings.supplyBoxes = int.Parse(v); break;
			case "--box-props": settings.boxProps = v.Split(','); break;
			case "--gas-range": settings.gasRange = int.Parse(v); break;
			case "--rune-slots": settings.runeSlots = int.Parse(v); break;
			case "--turn-ms": settings.turnMs = Math.Max(1, int.Parse(v)); break;
			case "--max-turns": settings.maxTurns = int.Parse(v); break;
			case "--resources": settings.resources = v; break;
			case "--seed": settings.seed = int.Parse(v); break;
			case "--version": settings.version = v; break;
			case "--notice": settings.notice = v; break;
			case "--down": settings.down = v.Split(','); break;
			default: Console.Error.WriteLine("unknown option " + option + "\n" + Usage); return 2;
			}
		}

		// The game's table classes load through Resources.Load, which the engine stand-in serves from this folder.
		UnityEngine.EngineHost.Init(settings.resources, Path.Combine(Path.GetTempPath(), "game-server-" + System.Diagnostics.Process.GetCurrentProcess().Id));
		Console.WriteLine("resources {0}; {1}", Path.GetFullPath(settings.resources), Tables.Summary());

		var random = settings.seed != 0 ? new Random(settings.seed) : new Random();
		var store = new Store(settings);
		var matcher = new Matcher(settings, store, random);
		var game = new GameFront(settings, store, random) { matcher = matcher };
		var room = new RoomFront(settings, store, matcher);
		var lockstep = new LockstepUdp(settings, store, matcher);
		room.lockstep = lockstep;
		new HttpFront(settings, store).Start();
		if (Array.IndexOf(settings.down, "game") < 0) game.Start();
		if (Array.IndexOf(settings.down, "room") < 0) room.Start();
		lockstep.Start();
		Console.WriteLine("server ready on {5}: http {0}, game {1}, room {2}, udp {3}; match size {4}",
			settings.httpPort, settings.gamePort, settings.roomPort, settings.udpPort, settings.matchSize, settings.ip);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}

/// <summary>The server's settings, from its command line.</summary>
public class Settings
{
	public string ip = "127.0.0.1";      // the loopback address every front binds and hands out
	public int httpPort = 29090;
	public int gamePort = 29100;
	public int roomPort = 29200;
	public int udpPort = 29300;
	public int matchSize = 2;            // players in a room
	public int matchWait;                // seconds a group may wait in the queue before MatchFailure; 0 = no limit
	public int startLevel = 1, startCoin = 1000;   // the profile of a new user
	public int leaveAfter = 15;          // seconds a player may be off the room channel before leaving the game
	public int udpLoss;                  // every Nth datagram the server sends is lost (1 = UDP is blocked); 0 = none
	public int stallTurn, stallSeconds;  // the turn loop of every room stops this long at that turn; 0 = never
	public int teamSize = 4;             // most members of a team
	public int stageId = 11001;          // the stage (scene Stage_<id>) of every room
	public int spawnPoints = 10;         // SpawnPoint_1..N of a stage
	public int supplyBoxes = 30;         // SupplyBox_1..N of a stage
	public string[] boxProps = new string[0];   // what boxes 1, 2.. hold ("propId" or "propIdxcount"); the rest are drawn
	public int gasRange = 50;            // the gas starts at x, z within +-gasRange
	public int runeSlots = 6;
	public int turnMs = 50;              // the client's LockStepController.turnInterval
	public int maxTurns = 8000;          // a room stops after this many turns (300 s of play is 6000)
	public string resources;
	public int seed;                     // 0 = a new seed each run
	public bool logCommands;             // also print each turn that carries commands
	public string version = "1.0.0";
	public string downloadUrl = "http://127.0.0.1/download";
	public string notice = "";
	public string[] down = new string[0];   // fronts not started ("game", "room"), as when that server is down
}
