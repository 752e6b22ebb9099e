/*
 * Builds each scene in a callback that SceneManager runs at every load, so every object is created
 * anew each time the scene loads. The helpers Obj, Label and Btn create and parent objects, and
 * each builder then assigns the new components to the scripts' public fields. Objects created
 * inactive stay dormant until a script turns them on. Objects passed to Engine.Prefab leave the
 * scene and serve only as templates. BladeNames feeds both the Main and Shop scenes, so the arrays
 * built from it share its order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The five scenes in build order, made in code as Unity would load them: the game's scripts on
/// objects named as the scripts look them up, their fields wired as the inspector would, and every
/// handler on a Button named after it. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Order matters here. Blade.blades in Main, and shop.blades and the blade buttons in Shop, are
	/// all built from this array, so the same index names the same blade in every one of them.
	/// </summary>
	public static readonly string[] BladeNames = { "BasicWhiteBlade", "EchoBlade", "VersatileBlade", "SnakeBlade", "FieryBlade",
		"WaterBlade", "LeafBlade", "AdaptiveBlade", "GlimmerBlade", "ElementalBlade" };

	/// <summary>
	/// The order of these calls sets the build indexes, from Preloader at 0 to Credits at 4.
	/// Program.Start loads index 0, and LoadScene(int) reads these indexes.
	/// </summary>
	public static void Register()
	{
		SceneManager.AddScene("Preloader", BuildPreloader);
		SceneManager.AddScene("Menu", BuildMenu);
		SceneManager.AddScene("Main", BuildMain);
		SceneManager.AddScene("Shop", BuildShop);
		SceneManager.AddScene("Credits", BuildCredits);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var obj = new GameObject(name);
		if (parent != null)
			obj.transform.SetParent(parent.transform);
		obj.SetActive(active);
		return obj;
	}

	static Text Label(string name, GameObject parent = null, string text = "", bool active = true)
	{
		// Text defaults to empty, and Program.Show skips empty texts, so a label stays out of the
		// printout until a script writes to it.
		var label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A Button with its Image; the action is added as the inspector's On Click would.</summary>
	static Button Btn(string name, GameObject parent, UnityAction action)
	{
		var obj = Obj(name, parent);
		// The Image goes on first so that every button has one. Show reads its alpha to mark
		// dimmed buttons, and the music and sound toggles are wired to it. A null action leaves
		// the button with no listener.
		obj.AddComponent<Image>();
		var button = obj.AddComponent<Button>();
		if (action != null)
			button.onClick.AddListener(action);
		return button;
	}

	static void MainCamera()
	{
		var camera = Obj("Main Camera");
		// The MainCamera tag is the one Camera.main finds in Unity. Placed at z = -10, the camera
		// looks along +z toward the z = 0 plane, where the spawn points lie.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
	}

	/// <summary>Particles that take a random colour from red through yellow to blue.</summary>
	static GameObject Effect(string name, GameObject parent = null)
	{
		var obj = Obj(name, parent);
		var color = obj.AddComponent<RandomColor>();
		// The launcher array holds only the particle system on the same object. When the object is
		// cloned, the array is remapped to the clone's own system.
		color.particleLauncher = new[] { obj.AddComponent<ParticleSystem>() };
		color.particleColorGradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 0, 0), 0),
			new GradientColorKey(new Color(1, 1, 0), 0.5f), new GradientColorKey(new Color(0, 0.5f, 1), 1) } };
		return obj;
	}

	static Sound Sound(string name, bool loop)
	{
		// Looping music gets a 120 s clip with no variance. One-shot effects get a 0.5 s clip with
		// volume variance 0.2 and pitch variance 0.1.
		return new Sound { name = name, clip = new AudioClip(name, loop ? 120f : 0.5f), loop = loop, volumeVariance = loop ? 0f : 0.2f, pitchVariance = loop ? 0f : 0.1f };
	}

	static void BuildPreloader()
	{
		// Logo carries the CanvasGroup whose alpha Show prints. This scene builds no camera, so
		// Show stops after the audio line.
		Obj("Logo").AddComponent<CanvasGroup>();
		Obj("Preloader").AddComponent<Preloader>();
		Obj("SaveManager").AddComponent<SaveManager>();
		var audio = Obj("AudioManager").AddComponent<AudioManager>();
		audio.mixerGroup = new AudioMixerGroup { name = "Master" };
		audio.sounds = new[] { "mainmenutheme", "Level1", "Level2", "Level3" }.Select(n => Sound(n, true))
			.Concat(new[] { "slice1", "slice2", "frenzy1", "frenzy2", "combo", "pause_on", "pause_off", "powerUpOver", "slowmotion", "bladeBuy", "bladeSelect" }
			.Select(n => Sound(n, false))).ToArray();
		Obj("AchievementService").AddComponent<AchievementService>();
	}

	static void BuildMenu()
	{
		MainCamera();
		var menu = Obj("MenuScene").AddComponent<MenuScene>();
		// Each pop-up starts inactive and holds its message and a ClosePopUp button wired to the
		// same handler.
		menu.popUp_exitGame = PopUp("ExitPrompt", "Press back again to leave the game", menu);
		menu.popUp_leaderboardsError = PopUp("LeaderboardsError", "Sign in to Google Play to see the leaderboards", menu);
		menu.popUp_achievementsError = PopUp("AchievementsError", "Sign in to Google Play to see the achievements", menu);
		Btn("OnPlayClick", null, menu.OnPlayClick);
		Btn("OnShopClick", null, menu.OnShopClick);
		Btn("OnAboutClick", null, menu.OnAboutClick);
		Btn("BackToMainMenu", null, menu.BackToMainMenu);
		var settings = Obj("SettingsPanel");
		settings.transform.position = new Vector3(10, 0, 0);
		// LookAtMenu takes a Transform, so a lambda passes the settings panel, which sits 10 units
		// to the right of the origin.
		Btn("LookAtMenu", null, () => menu.LookAtMenu(settings.transform));
		Btn("GoToFaceBookPage", null, menu.GoToFaceBookPage);
		Btn("GoToLinkedIn", null, menu.GoToLinkedIn);
		Btn("AchievementButton", null, menu.AchievementButton);
		Btn("LeaderboardsButton", null, menu.LeaderboardsButton);
		menu.musicOnImage = Btn("MusicOn", null, menu.MusicOn).GetComponent<Image>();
		menu.soundOnImage = Btn("SoundEffectsOn", null, menu.SoundEffectsOn).GetComponent<Image>();
		Label("HighScore").gameObject.AddComponent<HighScoreScript>();
		Obj("FollowMouse").AddComponent<FollowMouse>();
	}

	static GameObject PopUp(string name, string message, MenuScene menu)
	{
		var popUp = Obj(name, null, false);
		Label("Message", popUp, message);
		Btn("ClosePopUp", popUp, menu.ClosePopUp);
		return popUp;
	}

	static void BuildMain()
	{
		MainCamera();
		// The power-up and both effects become prefabs before any orb refers to them, so they
		// never run in the scene and are only held by each Fruit.
		var powerUp = Engine.Prefab(Obj("PowerUps"));
		powerUp.AddComponent<PowerUps>();
		var sliced = Engine.Prefab(Effect("SlicedOrb"));
		var sliceEffect = Engine.Prefab(Effect("SliceEffect"));
		// Each orb is a tagged body with a collider of radius 0.5, a Fruit wired to the shared
		// prefabs, and a Glow child with the given colour. The whole tree becomes a prefab at the
		// end.
		GameObject Orb(string name, Color color)
		{
			var orb = Obj(name);
			orb.tag = "Orb";
			orb.AddComponent<Rigidbody2D>();
			orb.AddComponent<CircleCollider2D>().radius = 0.5f;
			var fruit = orb.AddComponent<Fruit>();
			fruit.fruitSlicedPrefab = sliced;
			fruit.powerUp = powerUp;
			fruit.sliceEffects = new[] { sliceEffect };
			Effect("Glow", orb).GetComponent<RandomColor>().random = color;
			return Engine.Prefab(orb);
		}
		// Strawberry and Blueberry get Color.clear as their glow colour. WhiteOrb is kept out of
		// the orbs array and goes to each spawner through its own field.
		var orbs = new[] { Orb("Strawberry", Color.clear), Orb("Blueberry", Color.clear) };
		var whiteOrb = Orb("WhiteOrb", Color.white);

		// Below the screen, whose bottom edge is at y = -5.
		FruitSpawner Spawner(string name, params float[] xs)
		{
			// Spawners start inactive, and the same objects are handed to GameStart and GameOver.
			// The spawn points are created as children first and then placed in the loop, in the
			// order of xs: FruitSpawner_1 gets x = -5, 0, 5 and FruitSpawner_2 gets x = -3, 3.
			var spawner = Obj(name, null, false).AddComponent<FruitSpawner>();
			spawner.whiteOrb = whiteOrb;
			spawner.orbs = orbs;
			spawner.spawnPoints = xs.Select(x => Obj("SpawnPoint", spawner.gameObject).transform).ToArray();
			for (int i = 0; i < xs.Length; i++)
				spawner.spawnPoints[i].position = new Vector3(xs[i], -6, 0);
			return spawner;
		}
		var spawner1 = Spawner("FruitSpawner_1", -5, 0, 5);
		var spawner2 = Spawner("FruitSpawner_2", -3, 3);

		// LogicManager is created inactive so that its OnEnable, which reads the round length from
		// the save state, and its countdown in Update both wait until something enables it. The
		// canvas and TimeText are its children and go inactive with it.
		var logic = Obj("LogicManager", null, false).AddComponent<LogicManager>();
		var canvas = Obj("Canvas", logic.gameObject);
		Label("PowerUpText", canvas);
		logic.timeText = Label("TimeText", canvas);

		var blade = Obj("Blade");
		blade.tag = "Blade";
		// Zero gravity keeps the blade from falling under physics. The collider starts disabled,
		// so the blade touches nothing until something enables it. Against an orb of radius 0.5,
		// it counts as touching when the centres are closer than 0.8.
		blade.AddComponent<Rigidbody2D>().gravityScale = 0;
		var collider = blade.AddComponent<CircleCollider2D>();
		collider.radius = 0.3f;
		collider.enabled = false;
		var bladeScript = blade.AddComponent<Blade>();
		bladeScript.comboText = Label("ComboText", null, "", false).gameObject;
		bladeScript.criticalText = Label("CriticalText", null, "", false).gameObject;
		bladeScript.blades = BladeNames.Select(n => Obj(n, blade, false)).ToArray();

		var gameStart = Label("GameStart").gameObject.AddComponent<GameStart>();
		gameStart.logicManager = logic.gameObject;
		gameStart.fruitSpawner_1 = spawner1.gameObject;
		gameStart.fruitSpawner_2 = spawner2.gameObject;
		Label("Score").gameObject.AddComponent<ScoreScript>();

		var pause = Obj("PauseCanvas").AddComponent<PauseScript>();
		// The pause button sits on the canvas itself, while the menu and its five buttons start
		// hidden.
		pause.pauseButton = Btn("PressPause", pause.gameObject, pause.PressPause).gameObject;
		pause.pauseMenuUI = Obj("PauseMenu", pause.gameObject, false);
		Btn("ResumeGame", pause.pauseMenuUI, pause.ResumeGame);
		Btn("GoToMenu", pause.pauseMenuUI, pause.GoToMenu);
		Btn("QuitGame", pause.pauseMenuUI, pause.QuitGame);
		pause.musicOnImage = Btn("MusicOn", pause.pauseMenuUI, pause.MusicOn).GetComponent<Image>();
		pause.soundOnImage = Btn("SoundEffectsOn", pause.pauseMenuUI, pause.SoundEffectsOn).GetComponent<Image>();

		// The panel starts inactive. LogicManager.Update turns it on once its time runs out, after
		// storing the high score.
		var panel = Obj("GameOver", null, false);
		var gameOver = panel.AddComponent<GameOver>();
		logic.gameOver = panel;
		gameOver.score = Label("ScoreText", panel);
		gameOver.highScore = Label("HighScoreText", panel);
		// The order is red, blue, yellow, the same as the shop's colorCurrency.
		gameOver.colorCurrency = new[] { Label("RedColorText", panel), Label("BlueColorText", panel), Label("YellowColorText", panel) };
		gameOver.tipsAndTricksText = Label("TipText", panel);
		gameOver.AdBonusText = Label("AdBonusText", panel);
		gameOver.watchAdButton = Btn("WatchAd", panel, gameOver.WatchAd).GetComponent<Image>();
		gameOver.goToShopButton = Btn("GoToShop", panel, gameOver.GoToShop).gameObject;
		Btn("GoToMenu", panel, gameOver.GoToMenu);
		Btn("Replay", panel, gameOver.Replay);
		gameOver.logicManager = logic.gameObject;
		gameOver.fruitSpawner_1 = spawner1.gameObject;
		gameOver.fruitSpawner_2 = spawner2.gameObject;
		gameOver.pauseCanvas = pause.gameObject;
		gameOver.powerUp = powerUp;
		var confetti = Engine.Prefab(Obj("Confetti"));
		confetti.AddComponent<ParticleControll>();
		Obj("Sparks", confetti).AddComponent<ParticleSystem>();
		gameOver.confeti = confetti;
	}

	static void BuildShop()
	{
		MainCamera();
		var container = Obj("BladesContainer");
		var shop = container.AddComponent<ShopInteraction>();
		// Here the blades are active children, unlike the inactive ones in Main. The buttons named
		// after them get no action.
		shop.blades = BladeNames.Select(n => Obj(n, container)).ToArray();
		shop.bladeInfoText = Label("BladeInfoText");
		shop.bladeBuySelectActiveText = Label("BuySelectText", Btn("SwitchBladeState", null, shop.SwitchBladeState).gameObject);
		var buttons = Obj("BladeButtons");
		foreach (var name in BladeNames)
			Btn(name, buttons, null);
		shop.buttons = buttons.transform;
		shop.buttonText = new Text[0];
		shop.colorCurrency = new[] { Label("TextRedColor"), Label("TextBlueColor"), Label("TextYellowColor") };
		shop.watchAnAdPopUp = Obj("WatchAnAdPopUp", null, false);
		shop.popUp = Label("PopUpText", shop.watchAnAdPopUp, "Not enough colour. Watch an ad for 35 of each?");
		Btn("WatchAd", shop.watchAnAdPopUp, shop.WatchAd);
		Btn("ClosePopUp", shop.watchAnAdPopUp, shop.ClosePopUp);
		shop.testingForCanvasPosition = Obj("BladeParticles");
		Btn("OnBackClick", null, shop.OnBackClick);
		Obj("FollowObject").AddComponent<FollowObject>();
	}

	static void BuildCredits()
	{
		// Credits builds no camera, so Show ends after the buttons and audio lines.
		var credits = Obj("Credits").AddComponent<Credits>();
		Label("CreditsText", credits.gameObject, "Design, code and sound: the developers");
		Btn("BackToMainMenu", null, credits.BackToMainMenu);
	}
}
