// The start program: stands in for the Unity player. It builds the launch scene (the persistent App
// object and LaunchSceneController), runs the frame loop, and plays the user from typed commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	const float FrameTime = 1f / 30f;
	static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
	static GameObject held;    // the object the finger is pressed on (press ... release)

	static int Main(string[] args)
	{
		string exeDir = AppDomain.CurrentDomain.BaseDirectory;
		string resources = Path.Combine(exeDir, "Resources");
		string data = Path.Combine(exeDir, "PlayerData");
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
			case "--host": HttpController.host = args[i + 1]; break;
			case "--data": data = args[i + 1]; break;
			case "--resources": resources = args[i + 1]; break;
			case "--version": EngineHost.AppVersion = args[i + 1]; break;
			default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine("Error: " + e.ExceptionObject);
		EngineHost.Init(resources, Path.GetFullPath(data));
		// A battle's players and its gas come from Prefab/Player and Prefab/PoisonGas at run time; nothing wires one.
		EngineHost.SpawnedTypes.Add(typeof(Player));
		EngineHost.SpawnedTypes.Add(typeof(PoisonGas));
		EditorBuilt();
		// The settings scene's toggles call the controller's handlers from their onChange lists, set in the editor.
		EngineHost.Built["SettingScene"] = scene => {
			var s = EngineHost.ComponentOf<SettingSceneController>(scene);
			EventDelegate.Add(s.soundToggle.onChange, s.onSoundToggleChange);
			EventDelegate.Add(s.musicToggle.onChange, s.onMusicToggleChange);
			EventDelegate.Add(s.joyStickToggle.onChange, s.onJoyStickToggleChange);
			EventDelegate.Add(s.voiceToggle.onChange, s.onVoiceToggleChange);
		};
		Launch();

		var reader = new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true };
		reader.Start();

		float waitLeft = 0;
		while (!EngineHost.QuitRequested) {
			var started = DateTime.UtcNow;
			EngineHost.Frame(FrameTime);
			if (waitFor != null) {
				if (TryFind(waitFor) != null || (waitLeft -= FrameTime) <= 0) { waitFor = null; waitLeft = 0; }
			}
			else if (waitLeft > 0) waitLeft -= FrameTime;
			else if (commands.TryTake(out string cmd)) waitLeft = Run(cmd);
			else if (commands.IsCompleted) break;
			var left = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - started);
			if (left > TimeSpan.Zero) Thread.Sleep(left);
		}
		EngineHost.Quit();
		EngineHost.Frame(FrameTime);
		Console.WriteLine("player quit");
		return 0;
	}

	/// <summary>The launch scene: the App object with the app-wide components, then the launch controller.</summary>
	static void Launch()
	{
		SceneManager.LoadScene("LaunchScene");
		var app = new GameObject("App");
		foreach (var type in new[] {
			typeof(NotDestroy), typeof(AppDelegate), typeof(Director), typeof(HttpController), typeof(UserData),
			typeof(PlayerCache), typeof(AudioPlayer), typeof(LangController), typeof(Guider), typeof(AdsController),
			typeof(IapController), typeof(ShareController), typeof(GVoiceController), typeof(TextureLoader),
			typeof(CoroutineHelper), typeof(BundleLoader), typeof(ImageLoader) })
			EngineHost.AddComponentWired(app, type);
	}

	/// <summary>What the editor built into the scenes beyond blank objects: the item templates (hidden) with their item
	/// component, the rune slots, the skin carousel's camera.</summary>
	static void EditorBuilt()
	{
		Template("ShopSceneTreasurePanel.itemPrefab", typeof(ShopSceneTreasureItem));
		Template("TreasureSceneController.itemPrefab", typeof(RuneItem_TreasureReward));
		Template("RuneSceneEquippingPanel.equipItemPrefab", typeof(RuneItem_Equipping));
		Template("RuneSceneEquippingPanel.changeItemPrefab", typeof(RuneItem_Change));
		Template("RuneSceneStoragePanel.itemPrefab", typeof(RuneItem_Storage));
		Template("SkinSceneController.itemPrefab", typeof(SkinItem));
		EngineHost.Built["RuneSceneEquippingPanel.selectedItem"] = UnityEngine.Object.DestroyImmediate;    // run-time state, empty in the editor
		EngineHost.Built["RuneSceneStoragePanel.selectedItem"] = UnityEngine.Object.DestroyImmediate;
		EngineHost.Built["RuneSceneEquippingPanel.slotNode"] = node => {
			for (int i = 1; i <= 6; i++) new GameObject("slot" + i).transform.SetParent(node.transform, false);
		};
		// The battle's inventory slots, and what the stage holds: its supply boxes (SupplyBox_1..30 in a row eastwards,
		// three apart, solid) and the trigger a dropped supply is picked up through.
		Slots("InventoryPanel.consumableNode", 3, typeof(ConsumableItem));
		Slots("InventoryPanel.armorNode", 4, typeof(ArmorItem));
		Slots("InventoryPanel.weaponNode", 3, typeof(WeaponItem));
		EngineHost.Built["Stage_11001"] = stage => {
			for (int i = 1; i <= 30; i++) {
				var box = new GameObject("SupplyBox_" + i) { tag = "SupplyBox" };
				box.AddComponent<BoxCollider>();
				box.transform.SetParent(stage.transform, false);
				box.transform.position = new Vector3(3 * i, 0, 0);
			}
		};
		// A bullet's trigger is its head, a quarter unit wide and a unit ahead of where it is fired from (clear of the
		// shooter's move helper, in whatever direction it flies).
		EngineHost.Built["bundles/Bullet/Prefabs/"] = bullet => {
			var head = bullet.AddComponent<BoxCollider>();
			head.isTrigger = true;
			head.center = new Vector3(0, 0, 1);
			head.size = new Vector3(0.25f, 0.25f, 0.25f);
		};
		EngineHost.Built["Prefab/Supply"] = supply => {
			supply.layer = LayerMask.NameToLayer("Ignore Raycast");    // walked into, not around
			supply.AddComponent<BoxCollider>().isTrigger = true;
		};
		// The login panels are hidden until the login scene shows one; the menu's matching panel, which holds its cancel
		// button, is hidden until a match starts, a kick button until refreshed, the battle's third-person camera until
		// the vision toggle turns it on.
		foreach (var hidden in new[] { "LoginSceneController.loginPanel", "LoginSceneController.regPanel",
			"LoginSceneController.serverPanel", "AvatarNode.matchingPanel", "AvatarNodePlayerItem.kickBtn",
			"MainSceneController.thirdPersonCamera" })
			EngineHost.Built[hidden] = go => go.SetActive(false);
		EngineHost.Built["AvatarNode.cancelMatchBtn"] = btn => btn.transform.SetParent(btn.transform.parent.Find("matchingPanel"), false);
		// The not-enough-money hints are disabled until the window enables the one for the money that is short.
		foreach (var hint in new[] { "coinHintLabel", "crystalHintLabel", "diamondHintLabel" })
			EngineHost.Built["NotEnoughMoney." + hint] = go => go.GetComponent<UILabel>().enabled = false;
		// The battle: the guide panels carry GuidePanel with their id; the minimap's gas icon starts hidden; the skill
		// button starts ready (its cooldown mask empty); the emote panel shows only while pressed, its grid holds the
		// emotes; the scene has the push-to-talk button; the stage has a hide point around the spawn points (the origin).
		foreach (Guider.kGuideId id in Enum.GetValues(typeof(Guider.kGuideId))) {
			var guideId = id;
			string name = id.ToString();
			EngineHost.Built["GuidePanel_" + char.ToUpper(name[0]) + name.Substring(1)] = go =>
				((GuidePanel)EngineHost.AddComponentWired(go, typeof(GuidePanel))).guideId = guideId;
		}
		EngineHost.Built["MiniMap.gasSp"] = go => go.GetComponent<UISprite>().enabled = false;    // shown when the gas begins
		EngineHost.Built["SkillBtn.cdMask"] = go => go.GetComponent<UISprite>().fillAmount = 0;
		EngineHost.Built["EmotionBtn.emotionPanel"] = go => go.SetActive(false);
		EngineHost.Built["EmotionBtn.container"] = grid => {
			for (int i = 1; i <= 8; i++) new GameObject("emotion" + i).transform.SetParent(grid.transform, false);
		};
		// MainScene's vision toggle starts off (the god-vision camera in use) and its fire-lock toggle on (firing free);
		// their onChange lists call the controller's handlers.
		EngineHost.Built["MainScene"] = scene => {
			var voice = new GameObject("voiceBtn");
			voice.transform.SetParent(scene.transform, false);
			EngineHost.AddComponentWired(voice, typeof(VoiceBtn));
			var main = EngineHost.ComponentOf<MainSceneController>(scene);
			EventDelegate.Add(Toggle(scene, "visionToggle", false).onChange, main.onVisionChange);
			EventDelegate.Add(Toggle(scene, "fireLockToggle", true).onChange, main.onFireLockChange);
		};
		var supplyBoxes = EngineHost.Built["Stage_11001"];
		EngineHost.Built["Stage_11001"] = stage => {
			supplyBoxes(stage);
			var hide = new GameObject("HidePoint_1");
			hide.transform.SetParent(new GameObject("HidePoints").transform, false);
			hide.transform.parent.SetParent(stage.transform, false);
			var box = hide.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(10, 4, 10);
		};
		// Players and their weapons are on the Player layer, which the move sweeps pass through. A weapon model carries
		// its trigger, reaching from half a unit to one and a half ahead of the hand: a melee swing hits what it enters.
		EngineHost.Built["Prefab/Player"] = player => player.layer = LayerMask.NameToLayer("Player");
		EngineHost.Built["bundles/Weapon/Prefabs/"] = weapon => {
			weapon.layer = LayerMask.NameToLayer("Player");
			var trigger = weapon.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.center = new Vector3(0, 0, 1);
		};
		EngineHost.Built["SkinEnvironment"] = env => {
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.transform.SetParent(env.transform, false);
		};
	}

	static void Slots(string field, int count, Type item)
	{
		EngineHost.Built[field] = node => {
			for (int i = 1; i <= count; i++) {
				var slot = new GameObject("slot" + i);
				slot.transform.SetParent(node.transform, false);
				var added = EngineHost.AddComponentWired(slot, item) as ConsumableItem;
				if (added != null) added.cdMask.fillAmount = 0;    // no cool-down until used
			}
		};
	}

	static UIToggle Toggle(GameObject scene, string name, bool value)
	{
		var go = new GameObject(name);
		go.transform.SetParent(scene.transform, false);
		var toggle = go.AddComponent<UIToggle>();
		toggle.value = value;
		return toggle;
	}

	static void Template(string field, Type item)
	{
		EngineHost.Built[field] = go => { go.SetActive(false); EngineHost.AddComponentWired(go, item); };
	}

	/// <summary>Runs one typed command; answers how many seconds to wait before the next.</summary>
	static string waitFor;

	static float Run(string line)
	{
		// A path is the rest of the line, except for type, whose text follows the path after a space.
		var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#")) return 0;
		Console.WriteLine("> " + line.Trim());
		try {
			switch (parts[0]) {
			case "click": UICamera.SimulateClick(Find(parts[1])); return 0;
			case "drag": {    // the path, then the distance sideways and, when given, upwards
				var inv = System.Globalization.CultureInfo.InvariantCulture;
				int cut = parts[1].LastIndexOf(' ');
				float dx = float.Parse(parts[1].Substring(cut + 1), inv), dy = 0;
				string path = parts[1].Substring(0, cut);
				if (TryFind(path) == null) {
					dy = dx;
					cut = path.LastIndexOf(' ');
					dx = float.Parse(path.Substring(cut + 1), inv);
					path = path.Substring(0, cut);
				}
				UICamera.SimulateDrag(Find(path), new Vector2(dx, dy));
				return 0;
			}
			case "pos": {    // where an object stands in the world, and where it faces
				var t = Find(parts[1]).transform;
				var player = EngineHost.ComponentOf<Player>(t.gameObject);
				Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "pos {0}: {1:0.00} {2:0.00} {3:0.00} facing {4:0.00} {5:0.00} {6:0.00}{7}",
					parts[1], t.position.x, t.position.y, t.position.z, t.forward.x, t.forward.y, t.forward.z, player != null ? " hp " + player.hp : ""));
				return 0;
			}
			case "press": held = Find(parts[1]); UICamera.SimulatePress(held, true); return 0;
			case "slide": UICamera.SimulateDrag(held, Vector2.zero, Find(parts[1])); return 0;    // the held finger onto PATH
			case "release": UICamera.SimulatePress(parts.Length > 1 ? Find(parts[1]) : held, false); held = null; return 0;
			case "type": TypeInto(line.Trim().Substring(5)); return 0;
			case "key": Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), parts[1])); return 0;
			case "wait": return float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
			case "waitfor": waitFor = parts[1]; return 30;    // until the object shows, 30 s at most
			case "pause": EngineHost.Pause(true); return 0;
			case "resume": EngineHost.Pause(false); return 0;
			case "screen": Console.Write(Screen()); return 0;
			case "quit": Application.Quit(); return 0;
			default: Console.WriteLine("unknown command: " + parts[0]); return 0;
			}
		} catch (Exception e) {
			Console.WriteLine("command failed: " + e.Message);
			return 0;
		}
	}

	/// <summary>Types into the input at the path; the text follows it after a space (a path may hold spaces: `UI Root/…`).</summary>
	static void TypeInto(string pathAndText)
	{
		for (int i = pathAndText.IndexOf(' '); ; i = pathAndText.IndexOf(' ', i + 1)) {
			string path = i < 0 ? pathAndText : pathAndText.Substring(0, i);
			if (i >= 0 && TryFind(path) == null) continue;
			Find(path).GetComponent<UIInput>().value = i < 0 ? "" : pathAndText.Substring(i + 1);
			return;
		}
	}

	static GameObject TryFind(string path)
	{
		try { return Find(path); } catch (ArgumentException) { return null; }
	}

	/// <summary>The object at a path of names; where siblings share a name, the last active one (the topmost), or the N-th.</summary>
	static GameObject Find(string path, bool required = true)
	{
		var names = path.Trim('/').Split('/');
		Transform found = null;
		foreach (var root in EngineHost.RootObjects())
			if (root.name == names[0] && root.activeSelf) found = root.transform;
		for (int i = 1; i < names.Length && found != null; i++) {
			// `name#N`: the N-th active sibling of that name (rows of a list), counted from 1
			int hash = names[i].LastIndexOf('#'), nth = 0;
			string name = hash > 0 && int.TryParse(names[i].Substring(hash + 1), out nth) ? names[i].Substring(0, hash) : names[i];
			Transform next = null;
			foreach (Transform child in found)
				if (child.name == name && child.gameObject.activeSelf) {
					next = child;
					if (--nth == 0) break;
				}
			found = nth > 0 ? null : next;
		}
		if (found == null && required) throw new ArgumentException("no object at " + path);
		return found == null ? null : found.gameObject;
	}

	/// <summary>What the screen shows: the active objects, indented, with their label texts.</summary>
	static string Screen()
	{
		var sb = new StringBuilder("--- screen ---\n");
		foreach (var root in EngineHost.RootObjects().Where(r => r.activeSelf && r.name != "App"))
			Print(root.transform, 0, sb);
		sb.Append("--------------\n");
		return sb.ToString();
	}

	static void Print(Transform t, int depth, StringBuilder sb)
	{
		sb.Append(' ', depth * 2).Append(t.name);
		var label = EngineHost.ComponentOf<UILabel>(t.gameObject);
		if (label != null && label.enabled) sb.Append(": \"").Append(label.text).Append('"');
		var input = EngineHost.ComponentOf<UIInput>(t.gameObject);
		if (input != null) sb.Append(" [input \"").Append(input.value).Append("\"]");
		var toggle = EngineHost.ComponentOf<UIToggle>(t.gameObject);
		if (toggle != null) sb.Append(toggle.value ? " [on]" : " [off]");
		var sprite = EngineHost.ComponentOf<UISprite>(t.gameObject);
		if (sprite != null && !sprite.enabled) sb.Append(" [hidden]");
		if (sprite != null && sprite.fillAmount < 1) sb.Append(" [fill ").Append(sprite.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
		var bar = EngineHost.ComponentOf<UIProgressBar>(t.gameObject);
		if (bar != null) sb.Append(" [bar ").Append(bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
		sb.Append('\n');
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Print(child, depth + 1, sb);
	}
}
