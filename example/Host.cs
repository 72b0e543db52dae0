/*
 * Builds the game's scene in code and then drives it from typed commands. Load makes five inactive
 * roots, hangs every script and child object under them and fills each script field, then
 * activates Managers, the camera and Title in that order and runs one frame, so Awake and OnEnable
 * see a fully wired scene and Start follows. Gameplay, GameplayUI and Popups stay inactive here;
 * the title and popup scripts are handed references to them. Execute splits a line into words and
 * turns it into SendMessage calls, mouse positions and clock advances, and Show prints what is
 * active on screen.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the game's scripts: loads the scene they expect, built in code with
/// blank placeholder art, and turns typed commands into taps, swipes, trigger contacts and time.
/// </summary>
public static class Host
{
	/// <summary>
	/// Builds the scene with every inspector field set before its object first becomes active,
	/// wakes it as the engine would, and runs the first frame.
	/// </summary>
	public static void Load()
	{
		// Each root starts inactive (see Make), so no script added below wakes until its root is
		// switched on at the end of Load.
		var managers = Make("Managers", null);
		var title = Make("Title", null);
		var gameplay = Make("Gameplay", null);
		var gameplayUI = Make("GameplayUI", null);
		var popups = Make("Popups", null);

		var game = managers.AddComponent<GameManager>();
		var audio = managers.AddComponent<AudioManager>();
		var ads = managers.AddComponent<AdsManager>();
		game.showToast = managers.AddComponent<ShowToast>();
		// Each sound gets its own child object under Managers, named after the sound, so a played
		// sound can be told apart by that name.
		AudioSource Source(string name) => Make(name, managers).AddComponent<AudioSource>();
		audio.swipeAS = Source("Swipe");
		audio.uiAS = Source("UITap");
		audio.levelCompletedAS = Source("LevelCompleted");
		audio.respawnAS = Source("Respawn");
		audio.CounDownAS = Source("CountDown");
		audio.bottlebreak = Source("BottleBreak");
		audio.bottleSideHitAS = Source("BottleSideHit");
		audio.slideAS = Source("Slide");
		audio.musicAudioSource = Source("Music");
		audio.racingMusic = new AudioClip { name = "RacingMusic" };
		audio.TitleMusic = new AudioClip { name = "TitleMusic" };
		ads.adUnitId = "sample-interstitial-unit";
		ads.TestDevicID = "sample-test-device";
		ads.gameTitle = "Bottle Toss";
		ads.socialMessage = "I am knocking bottles down. Can you beat my score?";

		var camera = Make("Main Camera", null);
		// Camera.main is looked up by the MainCamera tag, so without this tag scripts asking for
		// the main camera get null.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);

		var titleHandler = title.AddComponent<TitleHandler>();
		titleHandler.popUp = MakeImage("NewGamePopup", title, "new_game_popup").gameObject;
		titleHandler.highScore = Make("HighScore", title).AddComponent<Text>();
		// Each button's sprite is its name in lower case, so "NewGame" shows the sprite "newgame".
		titleHandler.allBtns = new[] { "Continue", "NewGame", "Leaderboards", "MoreGames", "PrivacyPolicy" }
			.Select(n => MakeImage(n, title, n.ToLowerInvariant()).gameObject).ToArray();
		foreach (var animated in titleHandler.allBtns.Append(titleHandler.popUp))
			animated.AddComponent<Animator>();
		titleHandler.gameplay = gameplay;
		titleHandler.gameplayUI = gameplayUI;

		var spawner = gameplay.AddComponent<BottlesSpawner>();
		spawner.respawnParticles = Make("RespawnParticles", gameplay);
		// Six points at x = i - 2.5, so from -2.5 to 2.5 one unit apart, all at z = 10; nine
		// bottles are made below for these six points.
		spawner.spawnPoints = Enumerable.Range(0, 6).Select(i => Make("SpawnPoint" + i, gameplay).transform).ToArray();
		for (int i = 0; i < spawner.spawnPoints.Length; i++)
			spawner.spawnPoints[i].position = new Vector3(i - 2.5f, 0, 10);
		spawner.bonusrespawnInterval = 1;
		spawner.bottleSpawnInterval = 0.1f;
		spawner.allBottles = Enumerable.Range(0, 9).Select(i => MakeBottle("Bottle" + i, gameplay)).ToArray();
		var thrower = Make("Thrower", gameplay).AddComponent<StoneThrower>();
		thrower.transform.position = new Vector3(0, -3, 0);
		thrower.throwSpeed = 500;
		// The prefab is a root, so it stays inactive: its own Stone script never wakes, and
		// searches for active "Stone" objects find only the copies.
		thrower.stonePrefab = Make("Stone", null);
		thrower.stonePrefab.tag = "Stone";
		thrower.stonePrefab.AddComponent<Stone>();
		thrower.stonePrefab.AddComponent<Rigidbody>();
		thrower.stonePrefab.AddComponent<Collider>();
		// Each edge is tagged with its own name and lives under Gameplay, so it is active only
		// while Gameplay is.
		foreach (var tag in new[] { "Wall", "Bottom" })
		{
			var edge = Make(tag, gameplay);
			edge.tag = tag;
			edge.AddComponent<Collider>();
		}

		var handler = gameplayUI.AddComponent<GameplayHandler>();
		handler.currentLevel = Make("Level", gameplayUI).AddComponent<Text>();
		handler.scoretxt = Make("Score", gameplayUI).AddComponent<Text>();
		handler.targettxt = Make("Target", gameplayUI).AddComponent<Text>();
		handler.feedback = MakeImage("Feedback", gameplayUI, null);
		handler.timerBar = MakeImage("TimerBar", gameplayUI, null);
		handler.timesUp = MakeImage("TimesUp", gameplayUI, "times_up").gameObject;
		handler.bonusLevel = MakeImage("BonusLevel", gameplayUI, "bonus_level").gameObject;
		handler.good = new Sprite { name = "good" };
		handler.perfect = new Sprite { name = "perfect" };
		handler.gamePopups = popups.AddComponent<Popups>();
		game.gameplayHandler = handler;
		game.bottleSpawner = spawner;
		// These need the rect flag, since the cast to RectTransform fails on a plain Transform.
		game.bottlePoints = Enumerable.Range(0, 6).Select(i => (RectTransform)Make("BottlePoint" + i, gameplayUI, true).transform).ToArray();
		game.numbers = Enumerable.Range(0, 10).Select(n => new Sprite { name = n.ToString() }).ToArray();
		game.fistDigit = MakeImage("FirstDigit", gameplayUI, null);
		game.secondDigit = MakeImage("SecondDigit", gameplayUI, null);
		game.thirdDigit = MakeImage("ThirdDigit", gameplayUI, null);
		// The three digit images start hidden.
		foreach (var digit in new[] { game.fistDigit, game.secondDigit, game.thirdDigit })
			digit.gameObject.SetActive(false);

		handler.gamePopups.levelCleared = MakeLevelPopup("LevelCleared", popups);
		handler.gamePopups.levelFailed = MakeLevelPopup("LevelFailed", popups);
		handler.gamePopups.titleUI = title;
		handler.gamePopups.gameplay = gameplay;
		handler.gamePopups.gameplayUI = gameplayUI;

		// Managers goes first, so its scripts run Awake and OnEnable before TitleHandler's; the
		// frame after these calls runs Start on every script switched on here.
		managers.SetActive(true);
		camera.SetActive(true);
		title.SetActive(true);
		EngineLoop.Frame();
	}

	/// <summary>A root is made inactive, so that no script wakes before the scene is set up.</summary>
	static GameObject Make(string name, GameObject parent, bool rect = false)
	{
		// The RectTransform is added in the constructor, before any parent is set, because adding
		// a Transform subtype replaces the object's transform.
		var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Only roots are deactivated; a child keeps its own flag switched on and follows its root
		// through activeInHierarchy.
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.parent = parent.transform;
		return go;
	}

	static Image MakeImage(string name, GameObject parent, string sprite)
	{
		// Images always get a RectTransform, which their rectTransform property casts to.
		var image = Make(name, parent, true).AddComponent<Image>();
		// A null sprite name leaves the image without a sprite, which Show prints as "-".
		image.sprite = sprite == null ? null : new Sprite { name = sprite };
		return image;
	}

	static GameObject MakeBottle(string name, GameObject parent)
	{
		var go = Make(name, parent);
		go.AddComponent<Animator>();
		var bottle = go.AddComponent<Bottle>();
		bottle.particles = Make("Particles", go);
		bottle.brokenParticles = Make("BrokenParticles", go);
		bottle.brokenParticles.AddComponent<ParticleSystem>();
		bottle.normalState = Make("Normal", go);
		bottle.brokenState = Make("Broken", go);
		string[] sides = { "Left", "Right", "Center" };
		for (int i = 0; i < sides.Length; i++)
		{
			var side = Make(sides[i], go);
			side.AddComponent<Collider>();
			var part = side.AddComponent<BottleCollider>();
			part.myBottle = bottle;
			// The side at index i gets the COLLIDETYPE value numbered i: Left 0, Right 1, Center
			// 2.
			part.colliderType = (COLLIDETYPE)i;
		}
		return go;
	}

	static GameObject MakeLevelPopup(string name, GameObject parent)
	{
		var go = Make(name, parent);
		go.AddComponent<Animator>();
		go.AddComponent<LevelPopup>().detailsTxt = Make("Details", go).AddComponent<Text>();
		return go;
	}

	/// <summary>Runs one typed command; see the README.</summary>
	public static void Execute(string line)
	{
		// Empty entries are dropped, so repeated spaces are harmless and a blank line gives no
		// words and reaches the null case.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture, so "0.5" parses the same on every locale.
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		try
		{
			switch (words.FirstOrDefault())
			{
				case null:
					break;
				case "tap":
					var target = GameObject.Find(words[1]);
					string method = words[2];
					// The optional fourth word must be an integer: "tap Continue M 3" calls M(3)
					// on the active object whose path ends in "Continue"; without it the method
					// gets no value.
					object value = words.Length > 3 ? int.Parse(words[3], CultureInfo.InvariantCulture) : null;
					if (target == null)
						Console.WriteLine("no active object " + words[1]);
					else
						target.SendMessage(method, value);
					break;
				case "swipe":
					// All five numbers are parsed before any input is sent, so a bad argument
					// fails without leaving a half-made press.
					var from = new Vector3(Number(1), Number(2), 0);
					var to = new Vector3(Number(3), Number(4), 0);
					float held = Number(5);
					var thrower = GameObject.Find("Thrower");
					if (thrower == null)
					{
						Console.WriteLine("no thrower on screen");
						break;
					}
					// The position is set before each message, so a script reading
					// Input.mousePosition in its handler sees the start, then the end point.
					Input.mousePosition = from;
					thrower.SendMessage("OnMouseDown");
					// Game time passes while the press is held: 0.2 seconds at a frame length of
					// 0.02 runs ten frames.
					EngineLoop.Run(held);
					Input.mousePosition = to;
					thrower.SendMessage("OnMouseUp");
					break;
				case "touch":
					var other = GameObject.Find(words[1]);
					// The last stone found is taken, which in this object list is the most
					// recently made one.
					var stone = GameObject.FindGameObjectsWithTag("Stone").LastOrDefault();
					if (other == null || stone == null)
					{
						Console.WriteLine(stone == null ? "no live stone" : "no active object " + words[1]);
						break;
					}
					// Both sides get OnTriggerEnter with the other's collider; DontRequireReceiver
					// keeps an object without that handler from logging an error.
					other.SendMessage("OnTriggerEnter", stone.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
					stone.SendMessage("OnTriggerEnter", other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
					break;
				case "wait":
					EngineLoop.Run(Number(1));
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// A missing word or an unparsable number prints this line and the loop moves on; other
			// exceptions are not caught here.
			Console.WriteLine("missing or bad argument: " + line);
		}
	}

	/// <summary>Prints what the screen holds.</summary>
	static void Show()
	{
		// Only components on objects active in the hierarchy are listed; line breaks in a text are
		// shown as " | " to keep it on one line.
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
			Console.WriteLine("text " + text.gameObject.Path() + ": " + text.text?.Replace("\n", " | "));
		foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>())
			Console.WriteLine("image " + image.gameObject.Path() + ": " + (image.sprite ? image.sprite.name : "-")
				+ " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (var bottle in UnityEngine.Object.FindObjectsOfType<Bottle>())
			Console.WriteLine("bottle " + bottle.gameObject.name + " slot " + bottle.slotIndex + (bottle.isShot ? " broken" : " whole"));
		foreach (var stone in GameObject.FindGameObjectsWithTag("Stone"))
			Console.WriteLine("stone " + stone.GetComponent<Stone>().stoneID + " velocity " + stone.GetComponent<Rigidbody>().velocity);
		Console.WriteLine("music volume " + AudioManager.getInstance.musicAudioSource.volume.ToString("0.00", CultureInfo.InvariantCulture));
	}
}
