// The example host does the engine's part: it builds each scene's objects (no art), runs frames
// at a fixed frame time and takes one typed command a line, as a player's clicks, keys and drives.
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every new Host calls Engine.Reset, which wipes the shared objects, prefs, time scale, quit flag
/// and ad state, so a second Host replaces the first one's world rather than running beside it.
/// </summary>
public class Host
{
	public Host()
	{
		Engine.Reset();
		// Build indices are 0 MainMenu, 1 LevelSelection, 2 BusSelection, 3 to 12 Level1 to
		// Level10, and 13 Environment Selection, so Level3 loads as Application.loadedLevel 5.
		// BusSelection is listed, but Build gives it only the shared click sound.
		Engine.BuildOrder = new[] { "MainMenu", "LevelSelection", "BusSelection" }
			.Concat(Enumerable.Range(1, 10).Select(n => "Level" + n)).Append("Environment Selection").ToArray();
		Engine.BuildScene = Build;
	}

	public static void Main()
	{
		var host = new Host();
		host.Run("load MainMenu");
		string line;
		while (!Engine.Quitted && (line = Console.ReadLine()) != null) host.Run(line);
	}

	/// <summary>Carries out one command; each but wait, pref and show takes one frame.</summary>
	public void Run(string line)
	{
		// Repeated spaces give no empty words. An empty line leaves words empty, so FirstOrDefault
		// is null and the default branch reports it.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.FirstOrDefault())
			{
				// The remaining words are joined again, so a scene name with a space, as in "load
				// Environment Selection", survives the split.
				case "load": Application.LoadLevel(string.Join(" ", words.Skip(1))); break;
				case "click": Click(Named(words[1]), words[2], words.ElementAtOrDefault(3)); break;
				case "key": Engine.KeyDown = Enum.Parse<KeyCode>(words[1]); break;
				case "enter":
				case "exit":
					// The driven bus is the first active object tagged Player. Outside a level
					// there is none, so First throws and the catch below reports it.
					var bus = Engine.Objects.First(o => o.activeInHierarchy && o.tag == "Player").GetComponent<Collider>();
					Engine.Trigger(Named(words[1]), bus, words[0] == "enter");
					break;
				case "wait":
					// Seconds become frames of FrameTime each, rounded, so "wait 1.4" at 0.02 runs
					// 70 frames. Frames are not scaled by Time.timeScale, so a wait still runs
					// while timeScale is 0, though scripts then see a deltaTime of 0.
					for (int i = (int)Math.Round(float.Parse(words[1]) / Engine.FrameTime); i > 0; i--) Engine.Step();
					return;
				case "pref": PlayerPrefs.SetInt(words[1], int.Parse(words[2])); return;
				case "show":
					Console.WriteLine(Application.loadedLevelName + ", time scale " + Time.timeScale);
					foreach (var o in words.Length > 1 ? new[] { Named(words[1]) } : Engine.Objects.Where(o => o.activeInHierarchy).ToArray())
						Console.WriteLine(Describe(o));
					return;
				default: Console.WriteLine("unknown command: " + line); return;
			}
			// The frame runs after the command, so that frame's Update sees the click, key or
			// trigger. KeyDown is cleared afterward, so Input.GetKeyDown reports the key for
			// exactly one frame.
			Engine.Step();
			Engine.KeyDown = KeyCode.None;
		}
		catch (Exception e)
		{
			// Exceptions from scripts called through reflection arrive wrapped, so the inner
			// exception carries the script's own message. The tests treat any "cannot do" line as
			// a failure.
			Console.WriteLine("cannot do '" + line + "': " + (e.InnerException ?? e).Message);
		}
	}

	static GameObject Named(string name) =>
		Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

	/// <summary>A button press: the public method of the object's script, with an int or an object's Transform.</summary>
	static void Click(GameObject target, string methodName, string argument)
	{
		if (!target.activeInHierarchy) throw new ArgumentException(target.name + " is inactive");
		// Takes the first script on the object that has a public method of that name. GetMethod
		// with only a name throws when that name is overloaded.
		var (script, method) = target.GetComponents<MonoBehaviour>().Select(b => (b, b.GetType().GetMethod(methodName)))
			.FirstOrDefault(m => m.Item2 != null);
		if (method == null) throw new ArgumentException("no method " + methodName + " on " + target.name);
		// Each int parameter gets the argument parsed as an int, and every other parameter gets
		// the Transform of the object the argument names, so "click MenuCamera setMount Mount2"
		// passes Mount2's transform. A method with no parameters gets an empty array and ignores
		// the argument.
		object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(int)
			? (object)int.Parse(argument) : Named(argument).transform).ToArray();
		method.Invoke(script, args);
	}

	static string Describe(GameObject o)
	{
		string line = o.name + (o.activeInHierarchy ? "" : " (inactive)");
		if (o.transform.position.x != 0 || o.transform.position.y != 0 || o.transform.position.z != 0)
			line += " at " + o.transform.position + " " + o.transform.rotation;
		foreach (var c in o.GetComponents<Component>())
		{
			// The specific cases come before the Behaviour case, so a disabled Image prints "image
			// off" rather than "Image disabled". Other disabled scripts print their type name.
			line += c switch
			{
				Text t => " text \"" + t.text + "\"",
				Image i => $" image {(i.enabled ? "on" : "off")} fill {i.fillAmount:0.00}",
				Animator a => string.Concat(a.bools.Select(b => " " + b.Key + "=" + b.Value)),
				AudioSource s => s.isPlaying ? " playing" : "",
				Rigidbody r => (r.isKinematic ? " kinematic" : "") + " constraints " + r.constraints,
				Behaviour b when !b.enabled => " " + b.GetType().Name + " disabled",
				_ => "",
			};
		}
		return line;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name);
		o.SetActive(active);
		o.transform.SetParent(parent?.transform);
		return o;
	}
	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
		Make(name, parent, active).AddComponent<T>();
	/// <summary>
	/// Only the Image component is disabled while its object stays active, so Describe prints
	/// "image off" and a script can show it later by enabling it.
	/// </summary>
	static Image HiddenImage(string name)
	{
		var image = Add<Image>(name);
		image.enabled = false;
		return image;
	}

	/// <summary>Builds the objects that the scene's scripts are handed, look up or find by name.</summary>
	static void Build(string scene)
	{
		Add<AudioSource>("buttonclick");
		// "LevelSelection" also starts with "Level", so it must be tested before the StartsWith
		// branch that builds a gameplay level.
		if (scene == "MainMenu")
		{
			var menu = Add<MainMenuScriptNew>("MainMenu");
			menu.MainMenuButtons = Make("MainMenuButtons");
			menu.rateAnimBack = Add<Animator>("RateUsDialog");
			menu.RateUsDialog = menu.rateAnimBack.gameObject;
			menu.exitAnim = Add<Animator>("ExitDialog");
			menu.ExitDialog = menu.exitAnim.gameObject;
			var slideshow = Add<MainMenuAnimationScript>("Slideshow");
			slideshow.img1 = Make("img1", active: false);
			slideshow.img2 = Make("img2", active: false);
			slideshow.img3 = Make("img3", active: false);
			slideshow.img4 = Make("img4", active: false);
			Add<MenuCamControl>("MenuCamera").currentMount = Make("Mount1").transform;
			Make("Mount2").transform.position = new Vector3(0, 4, -8);
		}
		else if (scene == "LevelSelection")
		{
			var selection = Add<LevelSelectionScript>("LevelSelection");
			selection.levels = Enumerable.Range(1, 10).Select(n => Add<Button>("LevelButton" + n).gameObject).ToArray();
			selection.locks = Enumerable.Range(1, 10).Select(n => Make("Lock" + n)).ToArray();
			Add<LevelSelectionScriptScroll>("LevelSelectionScroll");
			HiddenImage("Loading");
			Add<GoogleMobileAdsDemoScript>("Ads");
		}
		else if (scene == "Environment Selection") Add<EnvironmentHandler>("EnvironmentSelection");
		else if (scene.StartsWith("Level")) BuildLevel();
	}

	static void BuildLevel()
	{
		var game = Add<GameplayScript>("Gameplay");
		game.GameButtons = Enumerable.Range(0, 13).Select(i => Make("GameButton" + i)).ToArray();
		game.failanim = new[] { Add<Animator>("FailAnimation").gameObject };
		game.companim = new[] { Add<Animator>("CompleteAnimation").gameObject };
		game.coinText = Add<Text>("CoinText");
		game.TimeText = Add<Text>("TimeText");
		game.LevelTime = 120;
		game.GameCompleteDialog = Add<GameCompleteScript>("GameCompleteDialog", active: false).gameObject;
		game.GameFailDialog = Add<GameFailScript>("GameFailDialog", active: false).gameObject;
		// FailCoinText is a child of the inactive fail dialog, so it stays inactive in the
		// hierarchy until the dialog is shown.
		game.GameFailDialog.GetComponent<GameFailScript>().coinText = Add<Text>("FailCoinText", game.GameFailDialog);
		game.gameComplete = HiddenImage("CompleteImage");
		game.gameFail = HiddenImage("FailImage");
		game.plzWait = HiddenImage("WaitImage");
		Make("Audio");
		Add<AudioSource>("BGSound").Play();
		Add<AudioSource>("LevelFailSound");
		Add<AudioSource>("LevelCompleteSound");
		Add<GoogleMobileAdsDemoScript>("Ads");
		var objective = Add<ObjectiveDialogScript>("Objective");
		objective.objectiveClose = Add<Animator>("ObjectiveDialog");
		objective.ObjectiveDialog = objective.objectiveClose.gameObject;
		Add<ColliderHandler>("Obstacle");
		Add<CompleteScript2>("Finish");

		var spot = Add<FinalPositionScript>("ParkingSpot");
		spot.transform.position = new Vector3(30, 0, 50);
		spot.transform.rotation = new Quaternion(0, 0.7071068f, 0, 0.7071068f);
		Make("Marker", spot.gameObject);
		spot.Characters = Make("Characters", spot.gameObject, false);
		for (int i = 1; i <= 3; i++)
		{
			var passenger = Add<SWS.splineMove>("Passenger" + i, spot.Characters);
			passenger.enabled = false;
			passenger.gameObject.AddComponent<Animator>();
		}
		spot.busanim = new[] { Add<Animator>("BusDoors").gameObject };
		spot.MainCamera = Make("MainCamera");
		spot.ParkingCamera = Make("ParkingCamera", active: false);
		spot.parkingImage = Add<Image>("ParkingBar", active: false);
		spot.parkingImage.fillAmount = 0;

		var failZone = Add<GameFailedScript2>("FailZone");
		failZone.watchVideo = Make("WatchVideo");
		failZone.loadingBar = Add<Image>("LoadingBar", failZone.watchVideo);
		failZone.speed = 20;

		// Both buses stand in the level; the one saved as SelectedBus is the one driven.
		int selected = PlayerPrefs.GetInt("SelectedBus", 1);
		// Bus1 and Bus2 are both built, and only the selected one is active. If SelectedBus is
		// neither 1 nor 2, no bus is active and the enter and exit commands fail.
		var buses = Enumerable.Range(1, 2).Select(n => Add<VehicleController>("Bus" + n, active: n == selected)).ToArray();
		foreach (var bus in buses)
		{
			bus.gameObject.tag = "Player";
			bus.gameObject.AddComponent<Rigidbody>();
			bus.gameObject.AddComponent<Collider>();
			bus.transform.position = new Vector3(0, 1, 0);
		}
		spot.Buses = buses.Select(b => b.gameObject).ToArray();
		Add<VehicleManager>("VehicleManager").vehicles = buses;
	}
}
